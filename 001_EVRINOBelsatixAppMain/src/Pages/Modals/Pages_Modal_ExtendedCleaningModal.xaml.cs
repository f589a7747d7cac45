/*
 * Confirmation dialog listing up to seven optional items, each a text block. The caller shows or
 * hides each block through a write-only boolean property, then listens for Ev_Ok or Ev_Cancel. The
 * buttons only raise these events with the dialog as sender. Hiding the dialog and acting on the
 * choice fall to the subscriber.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals;

/// <summary>
/// Interaction logic for Pages_Modal_ExtendedCleaningModal.xaml
/// </summary>
public partial class Pages_Modal_ExtendedCleaningModal : UserControl
{
    // Props
    public bool Prop_FilesDublicate_Visibility
    {
        // The property is setter-only with no getter, so callers must track the chosen state
        // themselves.
        set
        {
            // Collapsed, unlike Hidden, removes the line from layout, so the remaining visible
            // items close up with no gaps. The same pattern holds for all seven properties.
            if (value == true)
                TextBlock_FilesDublicates.Visibility = Visibility.Visible;
            else
                TextBlock_FilesDublicates.Visibility = Visibility.Collapsed;
        }
    }

    public bool Prop_FilesGarbage_Visibility
    {
        set
        {
            if (value == true)
                TextBlock_FilesGarbage.Visibility = Visibility.Visible;
            else
                TextBlock_FilesGarbage.Visibility = Visibility.Collapsed;
        }
    }

    public bool Prop_RegistryErrors_Visibility
    {
        set
        {
            if (value == true)
                TextBlock_RegistryErrors.Visibility = Visibility.Visible;
            else
                TextBlock_RegistryErrors.Visibility = Visibility.Collapsed;
        }
    }

    public bool Prop_FilesLarge_Visibility
    {
        set
        {
            if (value == true)
                TextBlock_FilesLarge.Visibility = Visibility.Visible;
            else
                TextBlock_FilesLarge.Visibility = Visibility.Collapsed;
        }
    }

    public bool Prop_SoftAutorun_Visibility
    {
        set
        {
            if (value == true)
                TextBlock_SoftAutorun.Visibility = Visibility.Visible;
            else
                TextBlock_SoftAutorun.Visibility = Visibility.Collapsed;
        }
    }

    public bool Prop_SoftServices_Visibility
    {
        set
        {
            if (value == true)
                TextBlock_SoftServices.Visibility = Visibility.Visible;
            else
                TextBlock_SoftServices.Visibility = Visibility.Collapsed;
        }
    }

    public bool Prop_Browsers_Visibility
    {
        set
        {
            if (value == true)
                TextBlock_Browsers.Visibility = Visibility.Visible;
            else
                TextBlock_Browsers.Visibility = Visibility.Collapsed;
        }
    }

    // Events
    public event RoutedEventHandler Ev_Cancel;
    public event RoutedEventHandler Ev_Ok;

    // Constructors
    public Pages_Modal_ExtendedCleaningModal()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Wired from XAML. The sender here is the button, but the dialog itself is forwarded.
    /// </summary>
    private void Button_Ok_Click(object sender, RoutedEventArgs e)
    {
        Ev_Ok?.Invoke(this, e);
    }

    private void Button_Cancel_Click(object sender, RoutedEventArgs e)
    {
        Ev_Cancel?.Invoke(this, e);
    }
}
