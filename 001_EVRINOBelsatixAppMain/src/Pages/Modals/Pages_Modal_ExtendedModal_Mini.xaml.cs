/*
 * Offers the same write-only title, body and caption properties and Ok/Cancel events as the full
 * extended dialog, in its own layout. Here both events pass the dialog itself as sender, not the
 * clicked button.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals;

/// <summary>
/// Interaction logic for Pages_Modal_ExtendedModal_Mini.xaml
/// </summary>
public partial class Pages_Modal_ExtendedModal_Mini : UserControl
{
    // Props
    public string Prop_TitleText
    {
        // The setters write straight to the named controls, which exist only after the constructor
        // has run InitializeComponent.
        set
        {
            TextBlock_Title.Text = value;
        }
    }

    public string Prop_ContentText
    {
        set
        {
            TextBlock_Content.Text = value;
        }
    }

    public string Prop_OkText
    {
        set
        {
            Button_Ok.Prop_Text = value;
        }
    }

    public string Prop_CancelText
    {
        set
        {
            Button_Cancel.Prop_Text = value;
        }
    }

    // Events
    public event RoutedEventHandler Ev_Cancel;
    public event RoutedEventHandler Ev_Ok;

    // Constructors
    public Pages_Modal_ExtendedModal_Mini()
    {
        InitializeComponent();
    }

    private void Button_Ok_Click(object sender, RoutedEventArgs e)
    {
        Ev_Ok?.Invoke(this, e);
    }

    private void Button_Cancel_Click(object sender, RoutedEventArgs e)
    {
        Ev_Cancel?.Invoke(this, e);
    }
}
