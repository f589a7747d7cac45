/*
 * Takes a numeric code of up to four digits: the text of TextBox_Code is mirrored one character
 * per box into TextBlock_Win1 to Win4. The box borders are coloured to mark the filled boxes and
 * the next box to fill. Typed text and Ctrl+V pastes are filtered through IsTextAllowed, and a
 * refused paste opens a modal on the main window. Act_Error turns all borders orange, waits two
 * seconds, then clears the code and refocuses the input.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile;

public partial class Component_Profile_Code : UserControl
{
    public string Prop_Text 
    {
        get => TextBox_Code.Text;
        // Assigning TextBox_Code.Text raises TextChanged when the value differs, which redoes the
        // boxes and colours the borders. The copy below also fills the boxes when the value equals
        // the current text. Characters past the fourth appear in no box.
        set
        {
            TextBox_Code.Text = value;

            char[] _Symbols = TextBox_Code.Text.ToCharArray();

            if (_Symbols.Length >0)
                TextBlock_Win1.Text = _Symbols.Length >0 ? _Symbols[0].ToString() : "";
            else
                TextBlock_Win1.Text = "";

            if (_Symbols.Length > 1)
                TextBlock_Win2.Text = _Symbols[1].ToString();
            else
                TextBlock_Win2.Text = "";

            if (_Symbols.Length > 2)
                TextBlock_Win3.Text = _Symbols[2].ToString();
            else
                TextBlock_Win3.Text = "";

            if (_Symbols.Length > 3)
                TextBlock_Win4.Text = _Symbols[3].ToString();
            else
                TextBlock_Win4.Text = "";
        }
    } 
    /// <summary>
    /// Prefers the window hosting this control, cast to MainWindow. If that gives null, for example
    /// while the control is not in a window, it takes the first open MainWindow, and it is null if
    /// there is none.
    /// </summary>
    private MainWindow? _mainWindow => (System.Windows.Window.GetWindow(this) as MainWindow) ??
                System.Windows.Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
    public Component_Profile_Code()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// Runs on every text change, including programmatic ones from Prop_Text and Act_Error.
    /// </summary>
    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        char[] _Symbols = TextBox_Code.Text.ToCharArray();

        if (_Symbols.Length > 0)
            TextBlock_Win1.Text = _Symbols.Length >0 ? _Symbols[0].ToString() : "";
        else
            TextBlock_Win1.Text = "";

        if (_Symbols.Length > 1)
            TextBlock_Win2.Text = _Symbols[1].ToString();
        else
            TextBlock_Win2.Text = "";

        if (_Symbols.Length > 2)
            TextBlock_Win3.Text = _Symbols[2].ToString();
        else
            TextBlock_Win3.Text = "";

        if (_Symbols.Length > 3)
            TextBlock_Win4.Text = _Symbols[3].ToString();
        else
            TextBlock_Win4.Text = "";

        // Borders follow the length: filled boxes turquoise, the next box green, the rest the
        // background brush. For example, "27" gives Win1 and Win2 turquoise, Win3 green and Win4
        // background; at 4 all are turquoise. A length above 4 matches no case and leaves the
        // previous colours in place.
        switch (_Symbols.Length)
        {
            case 0:

                // FindResource searches the element tree and then the application resources, and
                // it throws if a key is missing, so every brush key used here must exist there.
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                break;
            case 1:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                break;

            case 2:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                break;

            case 3:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");

                break;
            case 4:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                break;
        }

    }

    /// <summary>
    /// Restores the length-based colouring that LostFocus cleared, using the same mapping as
    /// TextChanged.
    /// </summary>
    private void TextBox_Code_GotFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        char[] _Symbols = TextBox_Code.Text.ToCharArray();

        switch (_Symbols.Length)
        {
            case 0:

                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                break;
            case 1:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                break;

            case 2:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
                break;

            case 3:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BrandGreen_Brush");
                break;
            case 4:
                Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BrandTurquoise_Brush");
                break;
        }
    }

    private void TextBox_Code_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
        Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
        Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
        Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
        Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
    }

    /// <summary>
    /// Setting Handled drops the typed text before it reaches the TextBox.
    /// </summary>
    private void TextBox_Code_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            e.Handled = !IsTextAllowed(textBox.Text,e.Text);
        }
    }

    private void TextBox_Code_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            // Only the Ctrl+V shortcut is checked here, and Keyboard.Modifiers must equal Control
            // exactly, so Ctrl+Shift+V is not matched.
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Clipboard.GetText returns an empty string when the clipboard holds no text, and
                // an empty string fails the digit check below.
                var _Paste = System.Windows.Clipboard.GetText();
                // A refused paste is blocked, and the modal opens whether the clipboard text is
                // too long or contains a non-digit. Clicking the modal's button closes the dialog
                // through the same main window.
                if (!IsTextAllowed(textBox.Text, _Paste))
                {
                    e.Handled = true;
                    var _Modal = new Pages.Modals.Pages_Modal_StandartModal
                    {
                        Prop_Title = "Ошибка",
                        Prop_Content = "Введенный код превышает ограничение в 4 символа!",
                        Prop_ButtonText = "Закрыть"
                    };
                    _Modal.Ev_Click += (s, a) =>
                    {
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(_Modal, false);
                }
            }
        }
    }

    /// <summary>
    /// Accepts input only if it is one or more ASCII digits and the combined length stays within 4.
    /// The whole current text is counted and any selection is ignored. With "12" present, "345"
    /// gives 5 and is refused, and typing over a selection in a full box is refused too. Empty
    /// input fails the pattern.
    /// </summary>
    private static bool IsTextAllowed(string currentText, string inputText)
    {
        if (!Regex.IsMatch(inputText, @"^[0-9]+$"))
            return false;
        return currentText.Length + inputText.Length <= 4;
    }
    public void Act_Focuse()
    {
        this.TextBox_Code.Focus();
    }

    /// <summary>
    /// Declared async void, so callers cannot await it; the UI stays responsive during the
    /// two-second wait. A second call made during the wait runs its own independent delay and
    /// reset.
    /// </summary>
    public async void Act_Error() 
    {
        Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
        Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
        Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
        Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BrandOrange_Brush");
        await System.Threading.Tasks.Task.Delay(2000);
        Border_Win1.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
        Border_Win2.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
        Border_Win3.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
        Border_Win4.BorderBrush = (SolidColorBrush)FindResource("BackgroundMain_Brush");
        this.TextBlock_Win1.Text = "";
        this.TextBlock_Win2.Text = "";
        this.TextBlock_Win3.Text = "";
        this.TextBlock_Win4.Text = "";
        // Clearing a non-empty text raises TextChanged, which colours Win1 green. If the box was
        // not focused, focusing it does the same through GotFocus, so Win1 usually ends green
        // rather than with the background brush set above.
        this.TextBox_Code.Text = "";
        this.TextBox_Code.Focus();
    }

}
