/*
 * Shows a router's web page in the embedded Browser control and forwards the go-back button click
 * to subscribers of Ev_GoBack.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.BelsaTix.Infos.OsParams.Definitions;
using EVRINO.Belsatix.App.Main.Helpers;

namespace EVRINO.Belsatix.App.Main.Pages;

/// <summary>
/// Логика взаимодействия для Page_Browsers_RouterParams.xaml
/// </summary>
public partial class Page_Browsers_RouterParams : UserControl
{
    public string Prop_Url { set { this.Browser.Source = new(($"http://{value}")); } }
    public Page_Browsers_RouterParams()
    {
        this.InitializeComponent();
    }

    public event RoutedEventHandler Ev_GoBack;
    private void GoBack_Button_Click(object sender, RoutedEventArgs e) => this.Ev_GoBack?.Invoke(this, e);
}
