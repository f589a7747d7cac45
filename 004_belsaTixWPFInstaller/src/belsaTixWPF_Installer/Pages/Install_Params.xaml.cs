/*
 * Backs the install-options page. Its checkboxes write the strings "true" or "false" into the
 * shell's ConfigVm shortcut settings for startup, desktop and menu. The start button runs
 * ExecuteCommand and then raises startButton, while cancel only raises cancelButton.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using belsaTixWPF_Installer.ViewModels;

namespace belsaTixWPF_Installer.Pages
{
    /// <summary>
    /// Логика взаимодействия для Install_Params.xaml
    /// </summary>
    public partial class Install_Params : UserControl
    {
        private ShellViewModel shellViewModel;

        public Install_Params()
        {
            // shellViewModel is only set when Loaded fires, so the checkbox handlers rely on the
            // control being loaded first. A DataContext that is not a ShellViewModel throws on the
            // cast.
            this.Loaded += (o, e) =>
            {
                shellViewModel = (ShellViewModel)DataContext;
            };
            InitializeComponent();
        }
        public event RoutedEventHandler startButton;
        public event RoutedEventHandler cancelButton;

        private void ButtonWhiteM_ButtonWhiteClick(object sender, RoutedEventArgs e)
        {
            cancelButton?.Invoke(this, e);
        }

        private void ButtonPrimaryM_ButtonPrimaryClick(object sender, RoutedEventArgs e)
        {
            // This checks DataContext itself, while the command goes through the field captured on
            // Loaded.
            if (DataContext == null)
            {
                throw new ArgumentNullException();
            }

            shellViewModel?.ExecuteCommand?.Execute();

            startButton?.Invoke(this, e);
        }

        private void LoadToStartWinChecked(object sender, RoutedEventArgs e)
        {
            // The setting is stored as the text "true", not as a bool.
            shellViewModel.ConfigVm.ShortcutStartup = "true";
        }
        private void LoadToStartWinUnchecked(object sender, RoutedEventArgs e)
        {
            shellViewModel.ConfigVm.ShortcutStartup = "false";
        }
        private void CreateToDesktopChecked(object sender, RoutedEventArgs e)
        {
            shellViewModel.ConfigVm.ShortcutDesktop = "true";
        }
        private void CreateToDesktopUnchecked(object sender, RoutedEventArgs e)
        {
            shellViewModel.ConfigVm.ShortcutDesktop = "false";
        }
        private void AddToWinMenuChecked(object sender, RoutedEventArgs e)
        {
            shellViewModel.ConfigVm.ShortcutMenu = "true";
        }
        private void AddToWinMenuUnchecked(object sender, RoutedEventArgs e)
        {
            shellViewModel.ConfigVm.ShortcutMenu = "false";
        }
    }
}
