/*
 * A settings panel in which each check box mirrors one application flag. A change writes the flag
 * into AppConfigWPF and stores 1 or 0 under a fixed key through a new Setups instance.
 * SetParamsFromDataBase runs the reverse path: it reads each key, uses a default when nothing is
 * stored, and sets both the check box and the flag. The DNS option also calls the shared
 * DnsManager_Work instance, both on change and on load. Turning the VPN adapter option off first
 * opens a warning dialog on the hosting MainWindow.
 */
using EVRINO.Belsatix.App.Main;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.App.Main.Pages.Modals;
using EVRINO.Belsatix.Busines;
using System.Windows;
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_AppParams
{
    public partial class Component_AppParams_MainParams : UserControl
    {
        /// <summary>
        /// A single instance, created with the control, serves both the DNS check box handler and
        /// the load in SetParamsFromDataBase.
        /// </summary>
        public DnsManager_Work _dns_Oper = new DnsManager_Work();

        // Делаем свойство динамическим относительно текущего окна
        private MainWindow? _mainWindow
        {
            // The window is looked up on every read instead of being stored, so it follows the
            // control's current host. When the control is not inside a MainWindow, the first open
            // MainWindow is used, or null if there is none.
            get
            {
                // 1. Если компонент находится внутри окна - берем его
                if (Window.GetWindow(this) is MainWindow win) return win;

                // 2. Если нет - ищем любое открытое MainWindow в приложении
                return Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
            }
        }
        /// <summary>
        /// Raised only for the VPN adapter option: at once when it becomes True, or after the user
        /// confirms the warning when it is switched off.
        /// </summary>
        public event RoutedEventHandler? Ev_Click;

        public Component_AppParams_MainParams()
        {
            InitializeComponent();
        }

        private void CheckBox_AutoChangeVPN_Ev_Prop_Changed(object sender, RoutedEventArgs e)
        {
            // If the sender is not the common text check box, the dialog and Ev_Click are skipped,
            // but the flag below is still written.
            if (sender is _Components_Common.Component_Common_CheckBoxText elem)
            {
                // Any state other than True counts as switching off and needs confirmation through
                // the dialog.
                if (elem.Prop_CheckBox_State != EBoolState.True)
                {
                    Pages_Modal_ExtendedModal modal_Warning = new()
                    {
                        Prop_TitleText = "Внимание",
                        Prop_ContentText = "При отключении виртуального адаптера VPN возможны сбои в работе сетевых приложений и интернет",
                        Prop_OkText = "Ок",
                        Prop_CancelText = "Отмена"
                    };
                    // Cancel sets the check box back to True and closes the dialog without raising
                    // Ev_Click.
                    modal_Warning.Ev_Cancel += (_, _) =>
                    {
                        elem.Prop_CheckBox_State = EBoolState.True;
                        _mainWindow.Dialog_Close();
                    };
                    // Ok passes the dialog's own event arguments on to Ev_Click and then closes
                    // the dialog.
                    modal_Warning.Ev_Ok += (_, _e) =>
                    {
                        Ev_Click?.Invoke(this, _e);
                        _mainWindow.Dialog_Close();
                    };
                    _mainWindow.ModalDialog_Open(modal_Warning, false);
                }
                else Ev_Click?.Invoke(this, e);
            }

            // This runs right after the dialog is opened, not after it is answered. The flag and
            // the stored value therefore follow the check box state at the moment of the change.
            AppConfigWPF.Flag_UseTunnel = (CheckBox_AutoChangeVPN.Prop_CheckBox_State == EBoolState.True);
            int flag = (CheckBox_AutoChangeVPN.Prop_CheckBox_State == EBoolState.True) ? 1 : 0;
            // The value is stored as an integer, 1 for True and 0 otherwise, which is the form
            // SetParamsFromDataBase reads back.
            Setups _setups_work = new Setups();
            _setups_work.SetIntVal("Params_Flag_UseTunnel", flag);
        }

        private void CheckBox_SaveWindow_Ev_Prop_Changed(object sender, RoutedEventArgs e)
        {
            AppConfigWPF.Flag_SaveWinScale = (CheckBox_SaveWinScale.Prop_CheckBox_State == EBoolState.True);
            int flag = (CheckBox_SaveWinScale.Prop_CheckBox_State == EBoolState.True) ? 1 : 0;
            Setups _setups_work = new Setups();
            _setups_work.SetIntVal("Params_Flag_SaveWinScale", flag);
        }

        private void CheckBox_PageAnimation_Ev_Prop_Changed(object sender, RoutedEventArgs e)
        {
            AppConfigWPF.Flag_PageAnimations = (CheckBox_PageAnimation.Prop_CheckBox_State == EBoolState.True);
            int flag = (CheckBox_PageAnimation.Prop_CheckBox_State == EBoolState.True) ? 1 : 0;
            Setups _setups_work = new Setups();
            _setups_work.SetIntVal("Params_Flag_PageAnimation", flag);
        }

        private void CheckBox_AutoVPN_Ev_Prop_Changed(object sender, RoutedEventArgs e)
        {
            AppConfigWPF.Flag_AutoVPN = (CheckBox_AutoVPN.Prop_CheckBox_State == EBoolState.True);
            int flag = (CheckBox_AutoVPN.Prop_CheckBox_State == EBoolState.True) ? 1 : 0;
            Setups _setups_work = new Setups();
            _setups_work.SetIntVal("Params_Flag_AutoVPN", flag);
        }

        private void CheckBox_FastCheckConnection_Ev_Prop_Changed(object sender, RoutedEventArgs e)
        {
            AppConfigWPF.Flag_FastCheckConnection = (CheckBox_FastCheckConnection.Prop_CheckBox_State == EBoolState.True);
            int flag = (CheckBox_FastCheckConnection.Prop_CheckBox_State == EBoolState.True) ? 1 : 0;
            Setups _setups_work = new Setups();
            _setups_work.SetIntVal("Params_Flag_FastCheckConnection", flag);
        }

        /// <summary>
        /// Отключает\Включает заведение dns через vpn
        /// </summary>
        private void CheckBox_DNS_Ev_Prop_Changed(object sender, RoutedEventArgs e)
        {
            // Here True means DNS through the VPN is disabled: a checked box calls Disable_Dns and
            // an unchecked box calls Enable_Dns.
            AppConfigWPF.Flag_DisableDNS = (CheckBox_DNS.Prop_CheckBox_State == EBoolState.True);
            int flag = (CheckBox_DNS.Prop_CheckBox_State == EBoolState.True) ? 1 : 0;
            // The DNS manager is called on every change, before the new value is stored.
            if (AppConfigWPF.Flag_DisableDNS)
            {
                _dns_Oper.Disable_Dns();
            }
            else
            {
                _dns_Oper.Enable_Dns();
            }

            Setups _setups_work = new Setups();
            _setups_work.SetIntVal("Params_Flag_DisableDNS", flag);
        }

        /// <summary>
        /// Six keys are read through one Setups instance, and each check box and its AppConfigWPF
        /// flag are set from the same value.
        /// </summary>
        public void SetParamsFromDataBase()
        {
            Setups _setups_work = new Setups();

            int flag_get = 0;
            // A null result means no value is stored. The tunnel, window scale and animation
            // options then default to on (1), and the three options below default to off (0).
            flag_get = _setups_work.GetIntVal("Params_Flag_UseTunnel") ?? 1;
            // Only exactly 1 gives True; a stored 0, 2 or -1 all give False.
            CheckBox_AutoChangeVPN.Prop_CheckBox_State = (flag_get == 1) ? EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.True : EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.False;
            AppConfigWPF.Flag_UseTunnel = (flag_get == 1) ? true : false;

            flag_get = _setups_work.GetIntVal("Params_Flag_SaveWinScale") ?? 1;
            CheckBox_SaveWinScale.Prop_CheckBox_State = (flag_get == 1) ? EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.True : EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.False;
            AppConfigWPF.Flag_SaveWinScale = (flag_get == 1) ? true : false;

            flag_get = _setups_work.GetIntVal("Params_Flag_PageAnimation") ?? 1;
            CheckBox_PageAnimation.Prop_CheckBox_State = (flag_get == 1) ? EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.True : EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.False;
            AppConfigWPF.Flag_PageAnimations = (flag_get == 1) ? true : false;

            // With no stored value, ?? 0 makes the check box False and Flag_AutoVPN false.
            flag_get = _setups_work.GetIntVal("Params_Flag_AutoVPN") ?? 0;
            CheckBox_AutoVPN.Prop_CheckBox_State = (flag_get == 1) ? EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.True : EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.False;
            AppConfigWPF.Flag_AutoVPN = (flag_get == 1) ? true : false;

            flag_get = _setups_work.GetIntVal("Params_Flag_FastCheckConnection") ?? 0;
            CheckBox_FastCheckConnection.Prop_CheckBox_State = (flag_get == 1) ? EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.True : EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.False;
            AppConfigWPF.Flag_FastCheckConnection = (flag_get == 1) ? true : false;

            flag_get = _setups_work.GetIntVal("Params_Flag_DisableDNS") ?? 0;
            CheckBox_DNS.Prop_CheckBox_State = (flag_get == 1) ? EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.True : EVRINO.Belsatix.App.Main.Models.Models_Enums.EBoolState.False;
            AppConfigWPF.Flag_DisableDNS = (flag_get == 1) ? true : false;
            // The DNS setting is applied at load as well, so Disable_Dns or Enable_Dns runs once
            // per load even if the check box is never touched.
            if (AppConfigWPF.Flag_DisableDNS)
            {
                _dns_Oper.Disable_Dns();
            }
            else
            {
                _dns_Oper.Enable_Dns();
            }
        }
    }
}
