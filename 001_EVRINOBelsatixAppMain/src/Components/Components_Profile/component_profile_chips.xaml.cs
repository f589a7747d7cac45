/*
 * Fills a profile chip with an image and a text, and lets its exit button be shown or hidden.
 * Clicking that button shrinks Button_Main's width to zero over 0.2 seconds and then collapses it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile;

public partial class Component_Profile_Chips : UserControl
{
    public bool Prop_BittonVisibility
    {
        set
        {
            // Each branch replaces the whole margin, so any margin given to TextBlock_Main in
            // markup is lost the first time this property is set.
            if (value)
            {
                this.Button_Exit.Visibility = System.Windows.Visibility.Visible;
                TextBlock_Main.Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                this.Button_Exit.Visibility = System.Windows.Visibility.Collapsed;
                TextBlock_Main.Margin = new Thickness(0, 0, 16, 0);
            }
        }
    }
    public string Prop_Text
    {
        set
        {
            this.TextBlock_Main.Text = value;
        }
    }
    public ImageSource Prop_Image
    {
        set
        {
            this.Image_Main.Source = value;
        }
    }

    public Component_Profile_Chips()
    {
        InitializeComponent();
    }

    private void Component_Common_TransparentIconButton_Ev_Button_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        // HoldEnd keeps the animated width at 0 after completion and overrides any local Width
        // until the animation is removed, so making Button_Main visible again would still show it
        // at zero width.
        var _Animation = new System.Windows.Media.Animation.DoubleAnimation
        {
            From = Button_Main.ActualWidth,
            To = 0,
            Duration = System.TimeSpan.FromSeconds(0.2),
            FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd
        };

        _Animation.Completed += (s, a) =>
        {
            Button_Main.Visibility = Visibility.Collapsed;
        };

        Button_Main.BeginAnimation(UserControl.WidthProperty, _Animation);
    }
}
