/*
 * Shows the five most recent text lines, plus a button whose click only raises Ev_Cancel and
 * leaves closing to the subscriber. Each write to Prop_Text pushes the earlier lines down one slot
 * and drops the oldest. It then starts a half-second height animation that slides the new line in
 * while the previous one slides out. The animations are built once in the constructor and reused
 * on every update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace EVRINO.Belsatix.App.Main.Pages.Modals;

/// <summary>
/// Interaction logic for Pages_Modal_CheckListModal.xaml
/// </summary>
public partial class Pages_Modal_CheckListModal : UserControl
{
    // Props
    private string _prop_Text;

    /// <summary>
    /// Writes are only valid after InitializeComponent, because the setter touches the named text
    /// blocks. The getter returns only the latest value, not the history.
    /// </summary>
    public string Prop_Text
    {
        get
        {
            return _prop_Text;
        }
        set
        {
            // The shift runs from the bottom up, so each line is copied before it is overwritten.
            // For example, lines A,B,C,D,E with value F become F,A,B,C,D, and E is lost.
            TextBlock_Line4.Text = TextBlock_Line3.Text;
            TextBlock_Line3.Text = TextBlock_Line2.Text;
            TextBlock_Line2.Text = TextBlock_Line1.Text;
            TextBlock_Line1.Text = TextBlock_Line0.Text; 
            TextBlock_Line0.Text = value;

            _prop_Text = value;

            // Выполняем анимацию нового поля.
            Animation_StackPanel_NewText();
        }
    }

    // Events
    public event RoutedEventHandler Ev_Cancel;

    // Constructors
    public Pages_Modal_CheckListModal()
    {
        // Keeps the getter from returning null before the first write.
        _prop_Text = string.Empty;

        // Define Animations
        Animation_StackPanel_Height_Out = new DoubleAnimation()
        {
            From = 24ul,
            To = 0ul,
            Duration = new Duration(TimeSpan.FromSeconds(0.5)),
            FillBehavior = FillBehavior.Stop
        };

        Animation_StackPanel_Height_In = new DoubleAnimation()
        {
            From = 0ul,
            To = 24ul,
            Duration = new Duration(TimeSpan.FromSeconds(0.5)),
            FillBehavior = FillBehavior.Stop
        };

        Animation_Ellipse_Opacity_Out = new DoubleAnimation()
        {
            From = 1ul,
            To = 0ul,
            Duration = new Duration(TimeSpan.FromSeconds(0.5)),
            BeginTime = TimeSpan.FromSeconds(0.5),
            FillBehavior = FillBehavior.Stop
        };

        Animation_Ellipse_Opacity_In = new DoubleAnimation()
        {
            From = 0ul,
            To = 1ul,
            Duration = new Duration(TimeSpan.FromSeconds(0.5)),
            FillBehavior = FillBehavior.Stop
        };

        InitializeComponent();
    }

    // Animations
    private void Animation_StackPanel_NewText()
    {
        // Because of FillBehavior.Stop, each panel drops back to this local value when its
        // animation ends. Both panels therefore settle at 24, not at 0 or at a leftover height.
        StackPanel_NowText.Height = 24;
        StackPanel_PrevText.Height = 24;

        StackPanel_NowText.BeginAnimation(FrameworkElement.HeightProperty, Animation_StackPanel_Height_In);
        StackPanel_PrevText.BeginAnimation(FrameworkElement.HeightProperty, Animation_StackPanel_Height_Out);
    }

    // Animations
    private DoubleAnimation Animation_StackPanel_Height_Out;
    private DoubleAnimation Animation_StackPanel_Height_In;
    private DoubleAnimation Animation_Ellipse_Opacity_Out;
    private DoubleAnimation Animation_Ellipse_Opacity_In;

    // Event_Button_Cancel_Click()
    private void Button_Main_Ev_Button_Click(object sender, RoutedEventArgs e)
    {
        Ev_Cancel?.Invoke(this, e);
    }
}
