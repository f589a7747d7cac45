/*
 * Colours a round ellipse to show a network state, sets its diameter and sets its tooltip.
 * Prop_State keeps the last state and picks a brush by resource key. Prop_Size sets height and
 * width to the same value, so the shape stays a circle, for example 12 gives 12×12.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_MainWindow;
public partial class Component_MainWindow_NetworkIndicator : UserControl
{
    public      ENetworkIndicatorState  _prop_State;

    public Component_MainWindow_NetworkIndicator()
    {
        InitializeComponent();
    }


    /// <summary>
    /// Stores the value before applying the colour, so the getter returns the new state even when
    /// the switch reaches its default branch.
    /// </summary>
    public ENetworkIndicatorState Prop_State 
    { 
        get { return _prop_State;} 
        set 
        {
            _prop_State = value;
            switch (value)
            {
                case ENetworkIndicatorState.OK:
                    // FindResource throws if the key cannot be resolved from this element's
                    // resource scope upward.
                    Ellipse_Main.Fill     = (SolidColorBrush)FindResource("BrandGreen_Brush");
                    break; 
                case ENetworkIndicatorState.Warn:
                    Ellipse_Main.Fill     = (SolidColorBrush)FindResource("BrandYelow_Brush");
                    break;
                case ENetworkIndicatorState.Err:
                    Ellipse_Main.Fill     = (SolidColorBrush)FindResource("BrandOrange_Brush");
                    break;
                case ENetworkIndicatorState.Disabled:
                    Ellipse_Main.Fill     = (SolidColorBrush)FindResource("LabelDisabled_Brush");
                    break;
                default:
                    // A state value not listed above shows a blocking message box and leaves the
                    // previous fill unchanged.
                    MessageBox.Show("Ошибка");
                    break;
            }
        }
    }
    public double Prop_Size 
    {
        set
        {
            Ellipse_Main.Height     = value;
            Ellipse_Main.Width      = value;
        }
    }
    public string Prop_Hint 
    { 
        set
        {
            Ellipse_Main.ToolTip    = value;
        }
    }
}
