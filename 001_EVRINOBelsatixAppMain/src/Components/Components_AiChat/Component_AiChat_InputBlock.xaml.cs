/*
 * Implements a chat message input: a text box with a placeholder, a send button, an attachment
 * button with a count badge, and a busy overlay. Typing is capped at Prop_MaxCountSymbols, with a
 * modal shown when the text runs over. Ctrl+V can add a clipboard image or copied files as base64
 * attachments, up to five and within a total size limit. Attachments live in Prop_AddAttachments,
 * and assigning that property updates Prop_AttachCount, which swaps the attach icon and resets the
 * running file-size total at zero. The control neither sends nor picks files itself: it raises
 * events for the host and opens its modals through the MainWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;

namespace EVRINO.Belsatix.App.Main.Components.Components_AiChat
{
    public partial class Component_AiChat_InputBlock : UserControl
    {
        #region
        /// <summary>
        /// Resolves the hosting MainWindow on each access, first through the window that contains
        /// this control and otherwise through the first MainWindow open in the application; every
        /// modal in this control is opened and closed through it.
        /// </summary>
        private MainWindow _mainWindow
        {
            get
            {
                // Пробуем через родителя
                if (Window.GetWindow(this) is MainWindow window)
                    return window;

                // Или через Application
                return Application.Current.Windows
                    .OfType<MainWindow>()
                    .FirstOrDefault();
            }
        }
        #endregion
        /// <summary>
        /// Raised by the send button only after the text has been trimmed to Prop_MaxCountSymbols.
        /// </summary>
        public event RoutedEventHandler? Ev_Button_Click;
        /// <summary>
        /// The attach button raises Ev_Button_Attach when nothing is attached and
        /// Ev_Button_Attach_Clear when something is; Ev_Button_Attach_CtrlV follows a clipboard
        /// paste.
        /// </summary>
        public event RoutedEventHandler Ev_Button_Attach;
        public event RoutedEventHandler Ev_Button_Attach_CtrlV;
        public event RoutedEventHandler Ev_Button_Attach_Clear;

        /// <summary>
        /// Applies both while typing and at send time; the default allows 2000 characters.
        /// </summary>
        public int Prop_MaxCountSymbols { get; set; } = 2000;
        /// <summary>
        /// Off by default, so clipboard images are ignored unless the host turns this on; pasted
        /// files do not depend on it.
        /// </summary>
        public bool Prop_AllowCtrlV_Images { get; set; } = false;

        private List<Model_Ai_Attachment> _prop_Attachments = new List<Model_Ai_Attachment>();
        public List<Model_Ai_Attachment> Prop_AddAttachments
        {
            get { return _prop_Attachments; }
            // Copies the new list's count into Prop_AttachCount before storing it, so a whole list
            // must be assigned to refresh the badge, and a null list throws on the Count read.
            set
            {
                this.Prop_AttachCount = value.Count;
                _prop_Attachments = value;
            }
        }

        /// <summary>
        /// Running byte total of files pasted from the clipboard; pasted images never add to it.
        /// </summary>
        private long files_Size = 0L;

        private int _prop_AttachCount = 0;
        public int Prop_AttachCount
        {
            get { return _prop_AttachCount; }
            // Keeps the badge, icon and size total in step with the count: above zero the button
            // shows a close icon because a click then clears, and at zero the badge hides and
            // files_Size goes back to 0.
            set
            {
                TextBlock_AttchCount.Text = value.ToString();
                this._prop_AttachCount = value;
                if (_prop_AttachCount > 0)
                {
                    ButtonAttach.Prop_Image = (ImageSource)this.FindResource("SVGs_Icons_LabelDisabled_close");
                    TextBlock_AttchCount.Visibility = Visibility.Visible;
                }
                else
                {
                    ButtonAttach.Prop_Image = (ImageSource)this.FindResource("SVGs_Icons_LabelDisabled_attach_outline");
                    TextBlock_AttchCount.Visibility = Visibility.Collapsed;
                    files_Size = 0L;
                }

            }
        }
        public bool Prop_InProcess
        {
            // Write-only: true shows the disabling overlay and the three dots, false hides them.
            set
            {
                if (value)
                {
                    Border_Diasbled.Visibility = Visibility.Visible;

                    Ellipse_Point1.Visibility = Visibility.Visible;
                    Ellipse_Point2.Visibility = Visibility.Visible;
                    Ellipse_Point3.Visibility = Visibility.Visible;
                }
                else
                {
                    Border_Diasbled.Visibility = Visibility.Collapsed;

                    Ellipse_Point1.Visibility = Visibility.Collapsed;
                    Ellipse_Point2.Visibility = Visibility.Collapsed;
                    Ellipse_Point3.Visibility = Visibility.Collapsed;
                }
            }
        }

        public Models.Models_Enums.EVisibility Prop_AttachVisibility
        {
            set
            {
                // Hide and Show map to collapsed and visible; any other value leaves the button as
                // it was and shows an error message box.
                switch (value)
                {
                    case Models.Models_Enums.EVisibility.Hide:
                        ButtonAttach.Visibility = Visibility.Collapsed;
                        break;
                    case Models.Models_Enums.EVisibility.Show:
                        ButtonAttach.Visibility = Visibility.Visible;
                        break;
                    default:
                        MessageBox.Show("Ошибка");
                        break;
                }
            }
        }
        public string Prop_Text
        {
            // Returns the box content unchanged, so while the placeholder is shown it returns the
            // placeholder string.
            get { return this.TextBlock_Main.Text; }
            set { this.TextBlock_Main.Text = value; }
        }

        public Component_AiChat_InputBlock()
        {
            InitializeComponent();
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // Together with UserControl_LostFocus this acts as a placeholder: the hint is cleared
            // on focus only if it is still exactly the hint, and put back on leave only if the box
            // is empty.
            if (TextBlock_Main.Text == "Напишите сообщение...")
            {
                TextBlock_Main.Text = "";
            }
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (TextBlock_Main.Text == "")
            {
                TextBlock_Main.Text = "Напишите сообщение...";
            }
        }

        private void Button_Send_Click(object sender, RoutedEventArgs e)
        {
            // Enforces the limit again at send time, since text set through Prop_Text never passes
            // the key handler.
            if (TextBlock_Main.Text.Length > Prop_MaxCountSymbols)
            {
                TextBlock_Main.Text = TextBlock_Main.Text.Substring(0, Prop_MaxCountSymbols);
            }
            Grid_Main.MaxHeight = 52;
            Ev_Button_Click?.Invoke(this, e);
        }

        private void ButtonAttach_Button_Click(object sender, RoutedEventArgs e)
        {
            // The same button attaches or clears depending on whether anything is attached,
            // matching the icon chosen in Prop_AttachCount.
            if (Prop_AttachCount > 0)
            {
                Ev_Button_Attach_Clear?.Invoke(this, e);
            }
            else
            {
                Ev_Button_Attach?.Invoke(this, e);
            }
        }

        private void Grid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click anywhere on the grid puts the caret in the text box.
            this.TextBlock_Main.Focus();
        }

        private async void UserControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.TextBlock_Main.IsFocused == false)
            {
                // The short delay lets the triggering mouse-down finish before focus is requested.
                await Task.Delay(10);
                this.TextBlock_Main.Focus();
            }
        }

        private void TextBlock_Main_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The check runs before the key reaches the box and fires only once the text already
            // exceeds the limit; with the default 2000, a letter typed at 2001 characters opens
            // the modal, cuts the text back to 2000 and swallows the key.
            if (this.CheckLimitSymbols(Prop_MaxCountSymbols))
            {
                // Deletion and navigation keys, and typing over a selection, stay allowed so the
                // user can shorten the text.
                if (IsControlKey(e.Key) == false && IsSelectionActive() == false)
                {
                    Pages_Modal_StandartModal Confirm = new Pages_Modal_StandartModal();
                    Confirm.Prop_Title = "Ошибка";
                    Confirm.Prop_Content = $"Вы достигли предельно допустимого ограничения вводимых символов - {this.Prop_MaxCountSymbols}";
                    Confirm.Prop_ButtonText = "Закрыть";
                    Confirm.Ev_Click += (d, g) => { _mainWindow.Dialog_Close(); };
                    _mainWindow.ModalDialog_Open(Confirm);
                    TextBlock_Main.Text = TextBlock_Main.Text.Substring(0, Prop_MaxCountSymbols);
                    e.Handled = true;
                    return;
                }
            }

            // проверяем что нажата только Ctrl и клавиша V (английская)
            if (e.Key == Key.V &&
                (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Images are taken only when Prop_AllowCtrlV_Images is on; when neither branch
                // applies, e.Handled stays false and the key goes on to the text box.
                if (Clipboard.ContainsImage() == true && Prop_AllowCtrlV_Images == true)
                {
                    BitmapSource imageSource = Clipboard.GetImage();
                    if (imageSource != null)
                    {
                        // Working on a copy means the stored list changes only through the
                        // assignment further down.
                        List<Model_Ai_Attachment> listAttach = Prop_AddAttachments?.ToList() ?? new List<Model_Ai_Attachment>();
                        // Five is the cap: with five already attached, one more image exceeds it
                        // and the paste stops with the limit modal.
                        if (listAttach.Count + 1 > 5)
                        {
                            ShowLimitModal();
                            return;
                        }
                        // Clipboard images are recompressed and stored as base64 with Flag_IsImage
                        // set; names are stamped to the second, so two pastes in the same second
                        // share a name.
                        byte[] imageBytes = H_ImageWorks.CompressImage(imageSource, 80);
                        string base64 = Convert.ToBase64String(imageBytes);

                        listAttach.Add(new Model_Ai_Attachment()
                        {
                            FileContent = base64,
                            FileName = $"clipboard_image_{DateTime.Now:yyyyMMddHHmmss}.jpg",
                            Flag_IsImage = true,
                        });
                        // Assigning the new list runs the setter, which refreshes the badge before
                        // subscribers are told.
                        Prop_AddAttachments = listAttach;
                        Ev_Button_Attach_CtrlV?.Invoke(this, e);
                        e.Handled = true;
                    }
                }
                else if (Clipboard.ContainsFileDropList() == true)
                {
                    // Проверяем, есть ли файлы в буфере обмена
                    List<string> files = Clipboard.GetFileDropList().OfType<string>().ToList();
                    if (files.Count == 0)
                    {
                        return;
                    }
                    List<Model_Ai_Attachment> listAttach = Prop_AddAttachments?.ToList() ?? new List<Model_Ai_Attachment>();
                    // Copied files count against the cap together: with three attached, pasting
                    // three files is refused as a whole rather than added in part.
                    if (listAttach.Count + files.Count > 5)
                    {
                        ShowLimitModal();
                        return;
                    }

                    // files_Size is a running total kept across pastes and reset only when the
                    // attachment count drops to zero. A file is added only while the total stays
                    // under 5 MB, so with 3 MB already pasted, a 2.5 MB file makes 5.5 MB and is
                    // rejected, and its size is taken back out of the total.
                    foreach (string file in files)
                    {
                        long file_Size;
                        try
                        {
                            // Files whose size cannot be read are skipped and add nothing to the
                            // total.
                            file_Size = new FileInfo(file).Length;
                        }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                        {
                            continue;
                        }
                        files_Size += file_Size;

                        if (files_Size < AppConsts.Max_Sum_Limit_Attach)
                        {
                            byte[] fileBytes;
                            try
                            {
                                fileBytes = File.ReadAllBytes(file);
                            }
                            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                            {
                                // A file that fails to read has its size taken out again, so the
                                // total counts only files actually attached.
                                files_Size -= file_Size;
                                continue;
                            }
                            Model_Ai_Attachment attach = new Model_Ai_Attachment()
                            {
                                FileContent = Convert.ToBase64String(fileBytes),
                                FileName = Path.GetFileName(file),
                                Flag_IsImage = false,
                            };
                            listAttach.Add(attach);
                        }
                        else
                        {
                            files_Size -= file_Size;
                            // Each oversized file opens its own modal, and the loop goes on to the
                            // next file, which may still fit.
                            Pages.Modals.Pages_Modal_StandartModal modal = new Pages.Modals.Pages_Modal_StandartModal()
                            {
                                Prop_Title = "Вы превысили максимальный суммарный размер вложений.",
                                Prop_Content = "Максимальный размер вложений 5 МБ.",
                                Prop_ButtonText = "Закрыть",
                            };
                            modal.Ev_Click += (s, i) => { _mainWindow.Dialog_Close(); };
                            _mainWindow.ModalDialog_Open(modal);
                        }
                    }

                    // Even when every file was skipped, the list is reassigned and
                    // Ev_Button_Attach_CtrlV is raised, so subscribers may receive an unchanged
                    // list.
                    Prop_AddAttachments = listAttach;
                    Ev_Button_Attach_CtrlV?.Invoke(this, e);
                    e.Handled = true;
                }
            }
        }

        private void ShowLimitModal()
        {
            // Offers close or clear; clear assigns an empty list, which sets the count to zero and
            // through that also resets files_Size.
            Pages_Modal_ExtendedModal confirmModal = new Pages_Modal_ExtendedModal();
            confirmModal.Prop_TitleText = "Максимум 5 вложений";
            confirmModal.Prop_ContentText = "Удалите существующие файлы для добавления новых";
            confirmModal.Prop_CancelText = "Закрыть";
            confirmModal.Prop_OkText = "Очистить";

            confirmModal.Ev_Cancel += (s, e) => _mainWindow.Dialog_Close();
            confirmModal.Ev_Ok += (s, e) =>
            {
                _mainWindow.Dialog_Close();
                Prop_AddAttachments = new List<Model_Ai_Attachment>();
            };

            _mainWindow.ModalDialog_Open(confirmModal);
        }

        private bool CheckLimitSymbols(int MaxCount)
        {
            // True only when the text is longer than MaxCount, so text of exactly MaxCount passes.
            if(this.TextBlock_Main.Text.Length > MaxCount)
            {
                return true;
            }
            return false;
        }

        private bool IsControlKey(Key key)
        {
            // Keys let through when over the limit: Backspace, Delete, the four arrows and Tab.
            return key == Key.Back ||
                   key == Key.Delete ||
                   key == Key.Left ||
                   key == Key.Right ||
                   key == Key.Up ||            // ← стрелка вверх
                   key == Key.Down ||          // ← стрелка вниз
                   key == Key.Tab;
        }

        private bool IsSelectionActive()
        {
            // Проверяем, есть ли выделенный текст в TextBox
            if (Keyboard.FocusedElement is TextBox textBox)
            {
                return textBox.SelectionLength > 0;
            }
            return false;
        }
    }
}
