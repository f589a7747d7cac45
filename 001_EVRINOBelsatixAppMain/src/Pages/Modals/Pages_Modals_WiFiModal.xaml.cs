/*
 * Shows a network name, its password and a QR code built from both. The Close button only raises
 * EV_Close_Click.
 */
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Pages.Modals;

/// <summary>
/// Interaction logic for Pages_Modals_WiFiModal.xaml
/// </summary>
public partial class Pages_Modals_WiFiModal : UserControl
{
	public Pages_Modals_WiFiModal()
	{
		InitializeComponent();
	}

    private void Button_Close_Ev_Button_Click(object sender, RoutedEventArgs e)
    {
        EV_Close_Click?.Invoke(this, e);
    }

    public (string, string) Prop_Password
    {
        set
        {
            // If either part is null, empty or whitespace, both fields and the QR image are
            // cleared together, so a half-filled pair is never shown. For example, ("Home", " ")
            // blanks all three.
            if (string.IsNullOrWhiteSpace(value.Item1) || string.IsNullOrWhiteSpace(value.Item2))
            {
                ListItem_SSID.Prop_Spec = "";
                ListItem_Pass.Prop_Spec = "";
				Image_QrCode.Source = null;
            }
            else
            {
                ListItem_SSID.Prop_Spec = value.Item1;
                ListItem_Pass.Prop_Spec = value.Item2;
				Image_QrCode.Source = Helpers.H_QrCode.GetQrCode(value.Item1, value.Item2, "WPA");
            }
        }
    }

    public event RoutedEventHandler EV_Close_Click;
}
