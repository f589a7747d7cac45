using System.Windows.Controls;
using System.Windows;


namespace EVRINO.Belsatix.App.Main.Pages.Modals;

/// <summary>
/// Interaction logic for Pages_Modal_ConnectingToVPN.xaml
/// </summary>
public partial class Pages_Modal_ConnectingToVPN : UserControl
{
	/// <summary>
	/// This control has no events of its own; the button in its XAML has no click handler.
	/// </summary>
	public Pages_Modal_ConnectingToVPN()
	{
		InitializeComponent();
	}
}
