/*
 * Shows one step of a diagnostic run as a WPF user control, made of a header, a footer, a line of
 * current text, a result panel, a loading indicator and a coloured status circle. All of its
 * properties are write-only setters that push values straight into the named XAML elements.
 * Changing the text slides the previous line out and the new one in over half a second. Changing
 * the state cross-fades between five stacked ellipses. The four shared DoubleAnimation instances
 * are reused on every call rather than created per change.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic;

/// <summary>
/// Interaction logic for Component_Diagnostic_DiagnosticSection.xaml
/// </summary>
public partial class Component_Diagnostic_DiagnosticSection : UserControl
{
    /// <summary>
    /// Set by Prop_ShowWaiting but not read anywhere in this class.
    /// </summary>
    private bool _flag_ShowWaiting;

    /// <summary>
    /// Last text set through Prop_Text or Prop_TextNA, kept so the next Prop_Text call can move it
    /// into the outgoing line; it is null until the first set.
    /// </summary>
    private string _prop_Text;

    #region Animations
    // StackPanel_Type
    private readonly DoubleAnimation Animation_StackPanel_Height_Out = new()
    {
        From = 24,
        To = 0,
        Duration = TimeSpan.FromSeconds(0.5),
        FillBehavior = FillBehavior.HoldEnd,
    };

    /// <summary>
    /// Each height animation has explicit From and To values, so every run restarts from 24 or 0
    /// whatever height the panel currently has. HoldEnd keeps the final height after the run.
    /// </summary>
    private readonly DoubleAnimation Animation_StackPanel_Height_In = new()
    {
        From = 0,
        To = 24,
        Duration = TimeSpan.FromSeconds(0.5),
        FillBehavior = FillBehavior.HoldEnd,
    };

    // Ellipse
    private readonly DoubleAnimation Animation_Ellipse_Opacity_Out = new()
    {
        From = 1,
        To = 0,
        Duration = TimeSpan.FromSeconds(0.5),
        FillBehavior = FillBehavior.HoldEnd,
        BeginTime = TimeSpan.FromSeconds(0.5),
    };

    /// <summary>
    /// Fades in with no delay, while the fade-out above waits 0.5 s. When Change_Ellipse_Color
    /// switches colour, the new circle is fully visible by the time the old ones start fading.
    /// </summary>
    private readonly DoubleAnimation Animation_Ellipse_Opacity_In = new()
    {
        From = 0,
        To = 1,
        Duration = TimeSpan.FromSeconds(0.5),
        FillBehavior = FillBehavior.HoldEnd,
    };

    #endregion

    #region Свойства
    /// <summary>
    /// Свойство установки image у компонента
    /// </summary>
    public ImageSource Prop_Image
    {
        set
        {
            this.Image_Main.Source = value;
        }
    }

    /// <summary>
    /// Свойство установки высоты image у компонента
    /// </summary>
    public double Prop_HeightImage
    {
        set
        {
            this.Image_Main.Height = value;
        }
    }

    /// <summary>
    /// Свойства установки текста header компонента
    /// </summary>
    public string Prop_Header
    {
        set
        {
            this.TextBlock_Header.Text = value;
            // Only the exact empty string collapses the header; null goes to the else branch and
            // leaves it visible.
            if (value == "")
            {
                // Смещение текста есть, но элемент уже не рисуется, что бы убрать пробелы на ровном месте
                this.TextBlock_Header.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.TextBlock_Header.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// Свойство установки текста footer компонента
    /// </summary>
    public string Prop_Footer
    {
        set
        {
            this.TextBlock_Footer.Text = value;
        }
    }

    /// <summary>
    /// Свойство установки текста компонента
    /// </summary>
    public string Prop_Text
    {
        set
        {
            // The order matters: the old value must be copied into the previous line before
            // _prop_Text is overwritten. For example, setting "A" and then "B" leaves PrevText "A"
            // sliding out while NowText "B" slides in.
            this.TextBlock_PrevText.Text = this._prop_Text;
            this._prop_Text = value;
            this.TextBlock_NowText.Text = value;

            Animation_StackPanel_NewText();
        }
    }

    /// <summary>
    /// Свойство показа завершённого состояния
    /// </summary>
    public bool Prop_ShowEndText
    {
        // true slides the current-text panel down to 0 and the end-text panel up to 24; false
        // reverses both.
        set
        {
            Animation_StackPanel_EndTextDiagnostic(value);
        }
    }

    /// <summary>
    /// Свойства установки статуса
    /// </summary>
    public EDiagnosticState Prop_State
    {
        set
        {
            // Maps each diagnostic state to one circle colour, for example Warn to yellow. Any
            // value outside the five listed states pops up a message box and leaves the circle
            // unchanged.
            switch (value)
            {
                case EDiagnosticState.Default:
                    Change_Ellipse_Color(EColor_Round.Blue);
                    break;

                case EDiagnosticState.Good:
                    Change_Ellipse_Color(EColor_Round.Green);
                    break;

                case EDiagnosticState.Warn:
                    Change_Ellipse_Color(EColor_Round.Yellow);
                    break;

                case EDiagnosticState.Err:
                    Change_Ellipse_Color(EColor_Round.Red);
                    break;

                case EDiagnosticState.Disabled:
                    Change_Ellipse_Color(EColor_Round.Gray);
                    break;

                default:
                    System.Windows.MessageBox.Show("Ошибка");
                    break;
            }
        }
    }

    /// <summary>
    /// Свойство установки текста статуса
    /// </summary>
    public string Prop_Result
    {
        set
        {
            // An empty string counts as a result here: it shows the result panel with blank text
            // and hides the footer. Only null brings the footer back.
            if (value != null)
            {
                this.StackPanel_Result.Visibility = System.Windows.Visibility.Visible;
                this.TextBlock_Footer.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.StackPanel_Result.Visibility = System.Windows.Visibility.Collapsed;
                this.TextBlock_Footer.Visibility = System.Windows.Visibility.Visible;
            }

            this.TextBlock_Result.Text = value;
        }
    }

    public bool Prop_HideWait
    {
        set
        {
            // Hidden rather than Collapsed, so the loading indicator keeps its layout space and
            // surrounding elements do not shift when it appears or disappears.
            if (value == true)
            {
                this.LoadAnimation.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.LoadAnimation.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// Свойство показа ожидания
    /// </summary>
    public bool Prop_ShowWaiting
    {
        set
        {
            // Visibility is set through Prop_HideWait and opacity is set directly, so both must
            // agree for the indicator to show. Passing true gives Visible with opacity 1, and
            // false gives Hidden with opacity 0.
            this._flag_ShowWaiting = value;

            if (value == true)
            {
                this.Prop_HideWait = false;
                this.LoadAnimation.Opacity = 1;
            }
            else
            {
                this.Prop_HideWait = true;
                this.LoadAnimation.Opacity = 0;
            }
        }
    }

    /// <summary>
    /// Свойства установки текста Mane компонента
    /// </summary>
    /// <remarks>Конфликтует со свойством Text</remarks>
    public string Prop_TextNA
    {
        set
        {
            // Replaces the current text with no slide and without touching the previous line. The
            // next Prop_Text call will therefore slide this value out as the old text.
            this._prop_Text = value;
            this.TextBlock_NowText.Text = value;
        }
    }
    #endregion

    #region Public methods
    public Component_Diagnostic_DiagnosticSection()
    {
        InitializeComponent();
    }

    #endregion

    #region Private methods
    /// <summary>
    /// Анимация смена события в компоненте диагностики
    /// </summary>
    private void Animation_StackPanel_NewText()
    {
        // Heights are set as local values first; the animations then take over PrevText from 24 to
        // 0 and NowText from 0 to 24 over 0.5 s.
        this.StackPanel_EndText.Height = 0;
        this.StackPanel_PrevText.Height = 24;
        this.StackPanel_NowText.Height = 0;

        this.StackPanel_PrevText.BeginAnimation(HeightProperty, this.Animation_StackPanel_Height_Out);
        this.StackPanel_NowText.BeginAnimation(HeightProperty, this.Animation_StackPanel_Height_In);
    }

    /// <summary>
    /// Анимация на показ текста о завершении а диагностики
    /// </summary>
    private void Animation_StackPanel_EndTextDiagnostic(bool show)
    {
        // The same two shared height animations are used in both directions; only which panel gets
        // which one changes.
        if (show == true)
        {
            this.StackPanel_NowText.BeginAnimation(HeightProperty, this.Animation_StackPanel_Height_Out);
            this.StackPanel_EndText.BeginAnimation(HeightProperty, this.Animation_StackPanel_Height_In);
        }
        else
        {
            this.StackPanel_NowText.BeginAnimation(HeightProperty, this.Animation_StackPanel_Height_In);
            this.StackPanel_EndText.BeginAnimation(HeightProperty, this.Animation_StackPanel_Height_Out);
        }
    }

    /// <summary>
    /// Изменение кружочка состояния диагностического компонента
    /// </summary>
    /// <param name="color">Какой цвет установить</param>
    private void Change_Ellipse_Color(EColor_Round color)
    {
        // Starts the delayed fade-out on all five circles, including the target, so whichever was
        // visible fades away after 0.5 s.
        this.Ellipse_Blue.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_Out);
        this.Ellipse_Green.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_Out);
        this.Ellipse_Yellow.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_Out);
        this.Ellipse_Red.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_Out);
        this.Ellipse_Gray.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_Out);

        // Resets every circle to z-index 0, so only the one raised below sits on top during the
        // cross-fade.
        Panel.SetZIndex(this.Ellipse_Blue, 0);
        Panel.SetZIndex(this.Ellipse_Green, 0);
        Panel.SetZIndex(this.Ellipse_Yellow, 0);
        Panel.SetZIndex(this.Ellipse_Red, 0);
        Panel.SetZIndex(this.Ellipse_Gray, 0);

        // The chosen circle is raised to z-index 1, and its fade-out is replaced by the immediate
        // fade-in, because BeginAnimation on the same property replaces the running animation. For
        // example, going from Blue to Green, Green fades in on top over 0.5 s, then Blue fades out
        // underneath from 0.5 s to 1 s.
        switch (color)
        {
            case EColor_Round.Blue:
                Panel.SetZIndex(this.Ellipse_Blue, 1);
                this.Ellipse_Blue.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_In);
                break;

            case EColor_Round.Green:
                Panel.SetZIndex(this.Ellipse_Green, 1);
                this.Ellipse_Green.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_In);
                break;

            case EColor_Round.Yellow:
                Panel.SetZIndex(this.Ellipse_Yellow, 1);
                this.Ellipse_Yellow.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_In);
                break;

            case EColor_Round.Red:
                Panel.SetZIndex(this.Ellipse_Red, 1);
                this.Ellipse_Red.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_In);
                break;

            case EColor_Round.Gray:
                Panel.SetZIndex(this.Ellipse_Gray, 1);
                this.Ellipse_Gray.BeginAnimation(OpacityProperty, this.Animation_Ellipse_Opacity_In);
                break;
        }
    }
    #endregion
}
