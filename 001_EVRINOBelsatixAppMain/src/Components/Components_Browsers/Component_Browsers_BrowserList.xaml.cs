/*
 * One browser row: a title, a version label, and four tri-state check boxes (main, history, cache,
 * cookie) whose states are EBoolState values. The main box and the three sub boxes are kept in
 * step both ways. CheckBox_Main_Click pushes a True or False main state down to the sub boxes, and
 * CheckBox_Ev_CheckBox_Click recomputes the main box from the sub boxes' summary. Either handler
 * then raises Ev_BrowserList_MainCheckbox_Click with this row as sender.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Components.Components_Table;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// выбор очистки истории и.т.д
    /// </summary>
    public partial class Component_Browsers_BrowserList : UserControl
    {
        public Component_Browsers_BrowserList()
        {
            InitializeComponent();
        }

        public string Prop_Name
        {
            set
            {
                TextBlock_Title.Text = value;
            }
        }

        public string Prop_Version
        {
            set
            {
                TextBlock_Version.Text = value;
            }
        }

        /// <summary>
        /// Reads true only for EBoolState.True, so an Indeterminate main box reads as false.
        /// Setting gives only True or False, never Indeterminate.
        /// </summary>
        public bool Prop_CheckBox_Main_Checked
        {
            get { return CheckBox_Main.Prop_ChechBoxState == EBoolState.True; }
            set { CheckBox_Main.Prop_ChechBoxState = value ? EBoolState.True : EBoolState.False; }
        }

        public bool Prop_CheckBox_History_Checked
        {
            get { return CheckBox_History.Prop_ChechBoxState == EBoolState.True; }
            set { CheckBox_History.Prop_ChechBoxState = value ? EBoolState.True : EBoolState.False; }
        }

        public bool Prop_CheckBox_Cache_Checked
        {
            get { return CheckBox_Cache.Prop_ChechBoxState == EBoolState.True; }
            set { CheckBox_Cache.Prop_ChechBoxState = value ? EBoolState.True : EBoolState.False; }
        }

        public bool Prop_CheckBox_Cookies_Checked
        {
            get { return CheckBox_Cookie.Prop_ChechBoxState == EBoolState.True; }
            set { CheckBox_Cookie.Prop_ChechBoxState = value ? EBoolState.True : EBoolState.False; }
        }


        /// <summary>
        /// Summarises only the three sub boxes and ignores the main box. All on gives True and all
        /// off gives False. Any mix, e.g. history on with cache and cookie off, gives
        /// Indeterminate.
        /// </summary>
        public EBoolState Prop_CheckBox_All_State
        {
            get
            {
                if (Prop_CheckBox_History_Checked && Prop_CheckBox_Cache_Checked && Prop_CheckBox_Cookies_Checked)
                {
                    return EBoolState.True;
                }
                else if (!Prop_CheckBox_History_Checked && !Prop_CheckBox_Cache_Checked && !Prop_CheckBox_Cookies_Checked)
                {
                    return EBoolState.False;
                }
                return EBoolState.Indeterminate;
            }
        }


        public event RoutedEventHandler Ev_BrowserList_MainCheckbox_Click;
        private void CheckBox_Main_Click(object sender, RoutedEventArgs e)
        {
            // An Indeterminate main box matches neither branch, so the sub boxes keep their
            // states, but the event is still raised.
            if (CheckBox_Main.Prop_ChechBoxState == EBoolState.True)
            {
                Prop_CheckBox_History_Checked = true;
                Prop_CheckBox_Cache_Checked = true;
                Prop_CheckBox_Cookies_Checked = true;
            }
            if (CheckBox_Main.Prop_ChechBoxState == EBoolState.False)
            {
                Prop_CheckBox_History_Checked = false;
                Prop_CheckBox_Cache_Checked = false;
                Prop_CheckBox_Cookies_Checked = false;
            }

            Ev_BrowserList_MainCheckbox_Click?.Invoke(this, e);

        }
        private void CheckBox_Ev_CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Copies the sub boxes' summary into the main box. Prop_CheckBox_All_State is
            // re-evaluated for each comparison and gives the same value each time.
            if (Prop_CheckBox_All_State == EBoolState.True)
            {
                CheckBox_Main.Prop_ChechBoxState = EBoolState.True;
            }
            else if (Prop_CheckBox_All_State == EBoolState.False)
            {
                CheckBox_Main.Prop_ChechBoxState = EBoolState.False;
            }
            else
            {
                CheckBox_Main.Prop_ChechBoxState = EBoolState.Indeterminate;
            }

            Ev_BrowserList_MainCheckbox_Click?.Invoke(this, e);

        }
    }
}
