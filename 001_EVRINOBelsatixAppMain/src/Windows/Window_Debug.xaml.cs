/*
 * Code-behind for a debug window: the close button closes it, a left-button press drags it, the Do
 * button forwards its click to subscribers of Ev_Button_DO_Click, and the mouse wheel scrolls
 * ScrollViewer_Main.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EVRINO.Belsatix.App.Main.Common;

namespace EVRINO.Belsatix.App.Main.Windows
{
    public partial class Window_Debug : System.Windows.Window
    {
        public Window_Debug()
        {
            InitializeComponent();
        }

        public event EventHandler? Ev_Button_DO_Click;

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void MainWindow_DragMove(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void Button_Do_Click(object sender, RoutedEventArgs e)
        {
            Ev_Button_DO_Click?.Invoke(this, e);
        }
        /// <summary>
        /// With Shift held, the wheel delta goes to the horizontal offset and Handled stops the
        /// viewer's own vertical scroll. Subtracting Delta means a wheel-up of 120 moves the offset
        /// back by 120.
        /// </summary>
        private void MyScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                e.Handled = true;
                ScrollViewer_Main.ScrollToHorizontalOffset(ScrollViewer_Main.HorizontalOffset - e.Delta);
            }
            else
            {
                ScrollViewer_Main.ScrollToVerticalOffset(ScrollViewer_Main.VerticalOffset - e.Delta);
            }
        }
    }
}
