/*
 * Implements a menu button that displays an image, optional text and an optional subtract image,
 * and switches between an active look and an inactive look. The setter-only properties push their
 * values straight into named XAML elements, and several of them also adjust margins so the layout
 * stays consistent. Button_DoActive and Button_DoDisactive only swap the opacity of two stacked
 * grids. A click is re-raised as Ev_Click_Button with this control as the sender, so a handler can
 * read Prop_ButtonName to tell which page the button stands for.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_MainWindow;
public partial class Component_MainWindow_MenuButton : UserControl
{
    #region // Default
    public Component_MainWindow_MenuButton()
    {
        InitializeComponent();
    }
    #endregion

    #region // Props
        /// <summary>
        /// Stores the page identifier in the public field _Prop_ButtonName; the control itself
        /// never reads it, so it only means something to the code that handles Ev_Click_Button.
        /// </summary>
        public E_Pages                          Prop_ButtonName                 { get => _Prop_ButtonName;  set => _Prop_ButtonName    = value;                    }
        /// <summary>
        /// Write-only; the getter is absent, so callers cannot query the current subtract state.
        /// </summary>
        public EVisibility                      Prop_Subtract                   { set                      
                                                                                    { 
                                                                                        // Only Collapsed and Visible change anything;
                                                                                        // _NotSet, which is the default(EVisibility), leaves
                                                                                        // both the image and the text margin as they are.
                                                                                        switch (value)
                                                                                        {
                                                                                            case EVisibility.Collapsed:
                                                                                                Image_Subtract.Visibility = Visibility.Collapsed;
                                                                                                // With the subtract image hidden, the text gets a
                                                                                                // 12-unit right margin, where the visible case below
                                                                                                // uses 0; the vertical 15.5 padding is the same in
                                                                                                // both cases.
                                                                                                Button_Text.Margin = new Thickness(0, 15.5, 12, 15.5);
                                                                                                break;
                                                                                            case EVisibility.Visible:
                                                                                                Image_Subtract.Visibility = Visibility.Visible;
                                                                                                Button_Text.Margin = new Thickness(0, 15.5, 0, 15.5);
                                                                                                break;

                                                                                        }
                                                                                    }
                                                                                }
        public string                           Prop_Text                       { set                      
                                                                                    { 
                                                                                        Button_Text.Text = value;
                                                                                        // Null, empty or whitespace text hides the label and
                                                                                        // gives the inactive image an even 15.5 margin on
                                                                                        // every side; for example, "" collapses Button_Text
                                                                                        // and centres the icon.
                                                                                        if (string.IsNullOrWhiteSpace(value))   
                                                                                        {
                                                                                            Button_Text.Visibility   = Visibility.Collapsed;
                                                                                            Button_Image_NoActive.Margin = new Thickness(15.5, 15.5, 15.5, 15.5);
                                                                                        }
                                                                                        else                                    
                                                                                        {
                                                                                            Button_Text.Visibility = Visibility.Visible;
                                                                                            // With text present, the inactive image gets 12 on
                                                                                            // the left and 8 on the right, which separates it
                                                                                            // from the label.
                                                                                            Button_Image_NoActive.Margin = new Thickness(12, 15.5, 8, 15.5);
                                                                                        }
                                                                                    } 
                                                                                }
        public ImageSource                      Prop_Image_NoActive             { set => Button_Image_NoActive.Source   = value;                                    }
        public ImageSource                      Prop_Image_Animate              { set => Button_Image_Animate.Source    = value;                                    }
        public ImageSource                      Prop_Image_Active               { set => Button_Image_Active.Source     = value;                                    }
    #endregion

    #region // Methods
        /// <summary>
        /// Opacity 0 does not remove a grid from layout or hit testing, so both grids keep their
        /// size and position; only which one is seen changes.
        /// </summary>
        public void Button_DoDisactive()        { Grid_Active.Opacity   = 0;  Grid_NoActive.Opacity   = 1; }
        public void Button_DoActive()           { Grid_Active.Opacity   = 1;  Grid_NoActive.Opacity   = 0; }
    #endregion

    #region // Events
        public event RoutedEventHandler         Ev_Click_Button;
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes the original RoutedEventArgs through but replaces the sender with this
            // control, not the inner Button.
            Ev_Click_Button?.Invoke(this, e);
        }
    #endregion

    #region // Local Props
        /// <summary>
        /// Defaults to _NotSet until a caller assigns Prop_ButtonName.
        /// </summary>
        public      E_Pages _Prop_ButtonName = E_Pages._NotSet;
    #endregion

    #region // Enums
        public enum EVisibility
        {
            /// <summary>
            /// Zero is reserved for _NotSet, so an unassigned value falls through the setter's
            /// switch without changing anything.
            /// </summary>
            _NotSet = 0,
            Collapsed,
            Visible,
        }
    #endregion
}
