/*
 * Dialog that shows a password text and offers OK and Cancel. Prop_Text reads and writes the text
 * block directly, with no backing field. Each button only raises its event.
 */
using System.Windows;
using System.Windows.Controls;


namespace EVRINO.Belsatix.App.Main.Pages.Modals;

/// <summary>
/// Interaction logic for Pages_Modal_EnteringPass.xaml
/// </summary>
public partial class Pages_Modal_EnteringPass : UserControl
{
    public Pages_Modal_EnteringPass()
    {
        InitializeComponent();
    }

    // Props
    public string Prop_Text
    {
        get
        {
            return TextBlock_Pass.Text;
        }
        set
        {
            TextBlock_Pass.Text = value;
        }
    }

    // Events
    public event RoutedEventHandler Ev_Ok;
    public event RoutedEventHandler Ev_Cancel;

    // Event_Ok_Click()
    private void Button_Ok_Ev_Button_Click(object sender, RoutedEventArgs e)
    {
        // The dialog, not the clicked button, is passed as sender, so handlers can tell which
        // dialog answered.
        Ev_Ok?.Invoke(this, e);
    }

    // Event_Cancel_Click()
    private void Button_Cancel_Ev_Button_Click(object sender, RoutedEventArgs e)
    {
        Ev_Cancel?.Invoke(this, e);
    }
}
