/*
 * Shows one of six program tables chosen from a left-hand menu, hiding the change behind a short
 * fade of an overlay border, and starts a diagnostic of autorun and services. A menu click fades
 * the overlay in, waits 200 ms, collapses every table and clears every menu button's state. It
 * then shows the table matching the clicked button, marks that button active and fades the overlay
 * out. The diagnose button refuses with a modal while a diagnostic or correction is running.
 * Otherwise it stores parameters in AppVars.Diagnostic_Params and raises Ev_Diagnostic so the host
 * can start the run.
 */
using QRCoder;
using System;
using System.CodeDom;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Components.Components_Programm;
using EVRINO.Belsatix.App.Main.Helpers;
using EVRINO.Belsatix.App.Main.Models;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Busines.Definitions.Enums;

namespace EVRINO.Belsatix.App.Main.Pages
{
    /// <summary>
    /// Логика взаимодействия для Page_Programms.xaml
    /// </summary>
    public partial class Page_Programms : UserControl
    {
        /* Поля */
        #region //Анимации

        public DoubleAnimation Animation_OpacityIn = new DoubleAnimation()
        {
            From = 0,
            To = 1,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
        };
        /// <summary>
        /// Both fades take 0.2 s, matching the 200 ms delays used around them; with
        /// FillBehavior.Stop the opacity returns to its base value once a fade ends, so the overlay
        /// is hidden by collapsing it rather than by the fade itself.
        /// </summary>
        public DoubleAnimation Animation_OpacityOut = new DoubleAnimation()
        {
            From = 1,
            To = 0,
            Duration = TimeSpan.FromSeconds(0.2),
            FillBehavior = FillBehavior.Stop,
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
        };
        #endregion


        /* События */
        public event RoutedEventHandler Ev_Diagnostic;


        /* Свойства */
        MainWindow _mainWindow
        {
            // The window hosting this page, or else the first MainWindow open in the application;
            // it is null if neither exists.
            get
            {
                var window = Window.GetWindow(this) as MainWindow;
                if (window != null)
                    return window;

                return System.Windows.Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            }
        }


        /* Методы */
        #region //Первоначалка

        /* Цепочка инициализации */
        public Page_Programms()
        {
            InitializeComponent();
        }

        #endregion
        #region //Отдельные

        private async void ButtonMenuLeft_Click(object sender, RoutedEventArgs e)
        {
            AnimateSwitching_Start();
            // The wait matches the fade-in, so the tables are swapped while the overlay is fully
            // shown.
            await Task.Delay(200);
            // Every table is collapsed before one is shown, so at most one is visible; if the
            // sender is not a menu button, none is shown.
            DisableAllTables();

            if (sender is Component_Programm_ButtonMenuLeft elem)
            {
                foreach (var element in LeftMenu.Children)
                {
                    // All menu buttons are cleared first so only the clicked one ends up marked
                    // active.
                    if (element is Component_Programm_ButtonMenuLeft uiElement)
                    {
                        uiElement.Prop_State = false;
                    }
                }

                switch (elem.Prop_ButtonName)
                {
                    case Models_Enums.ETablesOfProgramm.Table_Program_Installed:
                        {
                            this.Comp_Installed.Visibility = Visibility.Visible;

                            break;
                        }
                    // The browser-extensions entry shows Comp_Rarely.
                    case Models_Enums.ETablesOfProgramm.Table_BrowserExtensions:
                        {
                            this.Comp_Rarely.Visibility = Visibility.Visible;

                            break;
                        }
                    case Models_Enums.ETablesOfProgramm.Table_Program_Opened:
                        {
                            this.Comp_Opened.Visibility = Visibility.Visible;

                            break;
                        }
                    case Models_Enums.ETablesOfProgramm.Table_Program_Autorun:
                        {
                            this.Comp_AutoRun.Visibility = Visibility.Visible;

                            break;
                        }
                    case Models_Enums.ETablesOfProgramm.Table_Program_TaskManager:
                        {
                            this.Comp_TaskManager.Visibility = Visibility.Visible;

                            break;
                        }
                    case Models_Enums.ETablesOfProgramm.Table_Program_Services:
                        {
                            this.Comp_ServicesProgramm.Visibility = Visibility.Visible;

                            break;
                        }
                    // For an unmatched name, all tables stay collapsed after the error box, yet
                    // the clicked button is still marked active below.
                    default:
                        {
                            MessageBox.Show("Ошибка");

                            break;
                        }
                }

                elem.Prop_State = true;

                e.Handled = true;
            }

            // The fade-out runs on every path, so the overlay never stays over the content.
            AnimateSwitching_End();
        }
        private void DisableAllTables()
        {
            this.Comp_Installed.Visibility = Visibility.Collapsed;
            this.Comp_Rarely.Visibility = Visibility.Collapsed;
            this.Comp_Opened.Visibility = Visibility.Collapsed;
            this.Comp_AutoRun.Visibility = Visibility.Collapsed;
            this.Comp_TaskManager.Visibility = Visibility.Collapsed;
            this.Comp_ServicesProgramm.Visibility = Visibility.Collapsed;
        }

        private void ButtonXL_Click(object sender, RoutedEventArgs e)
        {
            // The check reads shared state on MainWindow, so a run started from any page blocks a
            // new one here.
            if (MainWindow.Data_Action_Diagnostic.Prop_IsStarted || MainWindow.Data_Action_Correction.Prop_IsStarted)
            {
                Pages_Modal_StandartModal window = new Pages_Modal_StandartModal()
                {
                    Prop_Title = "Уже идет проверка или очистка системы.",
                    Prop_Content = "Дождитесь окончания перед началом новой проверки.",
                    Prop_ButtonText = "Закрыть"
                };
                window.Ev_Click += (o, e) =>
                {
                    _mainWindow.Dialog_Close();
                };

                _mainWindow.ModalDialog_Open(window);

                // Returning here leaves the stored diagnostic parameters unchanged.
                return;
            }

            //---

            AppVars.Diagnostic_Params = new CDiagnostic_Params()
            {
                Soft_Autorun = true,
                Soft_Services = true
            };

            // The parameters are written before the event is raised, so the host's handler can
            // read them from AppVars.
            Ev_Diagnostic?.Invoke(this, e);
        }

        #endregion
        #region //Анимации

        private void AnimateSwitching_Start()
        {
            Border_ContentAnimation.Visibility = Visibility.Visible;
            Border_ContentAnimation.BeginAnimation(OpacityProperty, Animation_OpacityIn);
        }
        /// <summary>
        /// The caller does not wait for this; the overlay is collapsed 200 ms later, once the
        /// fade-out has finished.
        /// </summary>
        private async void AnimateSwitching_End()
        {
            Border_ContentAnimation.BeginAnimation(OpacityProperty, Animation_OpacityOut);
            await Task.Delay(200);
            Border_ContentAnimation.Visibility = Visibility.Collapsed;
        }

        #endregion


        private void Comp_Search_Ev_TextChanged(object sender, RoutedEventArgs e)
        {
        }
    }
}
