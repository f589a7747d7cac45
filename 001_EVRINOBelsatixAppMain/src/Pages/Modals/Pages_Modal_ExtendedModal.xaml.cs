/*
 * General two-button dialog. Its title, body and button captions are set through write-only
 * properties, and Ok and Cancel clicks are passed on as events.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals;

/// <summary>
/// Interaction logic for Pages_Modal_ExtendedModal.xaml
/// </summary>
public partial class Pages_Modal_ExtendedModal : UserControl
{
    public Pages_Modal_ExtendedModal()
	{
		InitializeComponent();
	}

    // Props
    public string Prop_TitleText
    {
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

    /// <summary>
    /// The caption goes to the custom button's Prop_Text property rather than to a Content
    /// property.
    /// </summary>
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

    private void Button_Ok_Click(object sender, RoutedEventArgs e)
    {
        // Unlike the other dialogs, this passes the clicked button as sender rather than the
        // dialog.
        Ev_Ok?.Invoke(sender, e);
    }
    private void Button_Cancel_Click(object sender, RoutedEventArgs e)
    {
        Ev_Cancel?.Invoke(sender, e);
    }
}
