/*
 * Shows a login button styled for one of four providers and passes its clicks on to the host.
 * Setting Prop_LogInWay writes the provider's label and makes only that provider's image visible.
 * The property has no getter, so the host must keep track of which way it set. Clicks leave
 * through Ev_Button_Click with this control as sender.
 */
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile
{
    /// <summary>
    /// Interaction logic for Component_Profile_LogInBanners.xaml
    /// </summary>
    public partial class Component_Profile_LogInBanners : UserControl
    {
        public event RoutedEventHandler? Ev_Button_Click;



        public ELogInWay Prop_LogInWay
        {
            set
            {
                // Each of the four cases sets all four images, so switching between known
                // providers on the same control never leaves two logos visible.
                switch (value)
                {
                    case ELogInWay.Google:
                    {
                        TextBlock_Main.Text = "Google";
                        Image_Google.Visibility = Visibility.Visible;
                        Image_Apple.Visibility = Visibility.Collapsed;
                        Image_Yandex.Visibility = Visibility.Collapsed;
                        Image_Vkontakte.Visibility = Visibility.Collapsed;
                    } break;
                    case ELogInWay.Apple:
                    {
                        TextBlock_Main.Text = "Apple";
                        Image_Google.Visibility = Visibility.Collapsed;
                        Image_Apple.Visibility = Visibility.Visible;
                        Image_Yandex.Visibility = Visibility.Collapsed;
                        Image_Vkontakte.Visibility = Visibility.Collapsed;
                    } break;
                    case ELogInWay.Yandex:
                    {
                        TextBlock_Main.Text = "Яндекс";
                        Image_Google.Visibility = Visibility.Collapsed;
                        Image_Apple.Visibility = Visibility.Collapsed;
                        Image_Yandex.Visibility = Visibility.Visible;
                        Image_Vkontakte.Visibility = Visibility.Collapsed;
                    } break;
                    case ELogInWay.Vkontakte:
                    {
                        TextBlock_Main.Text = "VK";
                        Image_Google.Visibility = Visibility.Collapsed;
                        Image_Apple.Visibility = Visibility.Collapsed;
                        Image_Yandex.Visibility = Visibility.Collapsed;
                        Image_Vkontakte.Visibility = Visibility.Visible;
                    } break;
                    default:
                    {
                        // A value outside the four cases shows a message box and leaves the label
                        // and images as they were.
                        MessageBox.Show("Ошибка");
                    } break;
                }
            }
        }

        public Component_Profile_LogInBanners()
        {
            InitializeComponent();
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised again with this control as sender, so a host with several
            // banners can tell which one was clicked.
            Ev_Button_Click?.Invoke(this, e);
        }
    }
}
