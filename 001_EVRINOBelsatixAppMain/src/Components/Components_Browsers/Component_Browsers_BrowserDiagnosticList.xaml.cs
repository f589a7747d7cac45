/*
 * Shows one row per browser (Firefox, Yandex, Opera, Chrome, Edge). Each row is a
 * Component_Browsers_BrowserList child, and this control exposes the rows' main, history, cookie
 * and cache check boxes as flat boolean properties, so callers need not reach into the children.
 * When the control loads, it asks Browsers which browsers exist, collapses the rows of missing
 * ones and fills in the versions of present ones. Prop_CheckBox_All_State folds the tri-state
 * summaries of the visible rows into one value. SelectAll and DeselectAll set every box in all
 * five rows, and Ev_CheckBoxes_Changed re-raises check box changes from the children to the owner.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Common;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.OsParams;

namespace EVRINO.Belsatix.App.Main.Components.Components_Browsers
{
    /// <summary>
    /// список браузеров и кнопок для выбора удаления истории и.т.д
    /// </summary>
    public partial class Component_Browsers_BrowserDiagnosticList : UserControl
    {
        #region Check

        /// <summary>
        /// Each Prop_X_Y_Checked property holds no local state and reads or writes the child row's
        /// property directly. The child getter is true only for EBoolState.True, so an
        /// Indeterminate box reads here as false.
        /// </summary>
        public bool Prop_Firefox_Title_Checked
        {
            get { return BrowserList_Firefox.Prop_CheckBox_Main_Checked; }
            set { BrowserList_Firefox.Prop_CheckBox_Main_Checked = value; }
        }

        public bool Prop_Firefox_History_Checked
        {
            get { return BrowserList_Firefox.Prop_CheckBox_History_Checked; }
            set { BrowserList_Firefox.Prop_CheckBox_History_Checked = value; }
        }

        public bool Prop_Firefox_Cookie_Checked
        {
            get { return BrowserList_Firefox.Prop_CheckBox_Cookies_Checked; }
            set { BrowserList_Firefox.Prop_CheckBox_Cookies_Checked = value; }
        }

        public bool Prop_Firefox_Cache_Checked
        {
            get { return BrowserList_Firefox.Prop_CheckBox_Cache_Checked; }
            set { BrowserList_Firefox.Prop_CheckBox_Cache_Checked = value; }
        }



        //----------------------------------------------------------------------
        public bool Prop_Yandex_Title_Checked
        {
            get { return BrowserList_Yandex.Prop_CheckBox_Main_Checked; }
            set { BrowserList_Yandex.Prop_CheckBox_Main_Checked = value; }
        }

        public bool Prop_Yandex_History_Checked
        {
            get { return BrowserList_Yandex.Prop_CheckBox_History_Checked; }
            set { BrowserList_Yandex.Prop_CheckBox_History_Checked = value; }
        }

        public bool Prop_Yandex_Cookie_Checked
        {
            get { return BrowserList_Yandex.Prop_CheckBox_Cookies_Checked; }
            set { BrowserList_Yandex.Prop_CheckBox_Cookies_Checked = value; }
        }

        public bool Prop_Yandex_Cache_Checked
        {
            get { return BrowserList_Yandex.Prop_CheckBox_Cache_Checked; }
            set { BrowserList_Yandex.Prop_CheckBox_Cache_Checked = value; }
        }



        //----------------------------------------------------------------------
        public bool Prop_Opera_Title_Checked
        {
            get { return BrowserList_Opera.Prop_CheckBox_Main_Checked; }
            set { BrowserList_Opera.Prop_CheckBox_Main_Checked = value; }
        }

        public bool Prop_Opera_History_Checked
        {
            get { return BrowserList_Opera.Prop_CheckBox_History_Checked; }
            set { BrowserList_Opera.Prop_CheckBox_History_Checked = value; }
        }

        public bool Prop_Opera_Cookie_Checked
        {
            get { return BrowserList_Opera.Prop_CheckBox_Cookies_Checked; }
            set { BrowserList_Opera.Prop_CheckBox_Cookies_Checked = value; }
        }

        public bool Prop_Opera_Cache_Checked
        {
            get { return BrowserList_Opera.Prop_CheckBox_Cache_Checked; }
            set { BrowserList_Opera.Prop_CheckBox_Cache_Checked = value; }
        }



        //----------------------------------------------------------------------
        public bool Prop_Chrome_Title_Checked
        {
            get { return BrowserList_Chrome.Prop_CheckBox_Main_Checked; }
            set { BrowserList_Chrome.Prop_CheckBox_Main_Checked = value; }
        }

        public bool Prop_Chrome_History_Checked
        {
            get { return BrowserList_Chrome.Prop_CheckBox_History_Checked; }
            set { BrowserList_Chrome.Prop_CheckBox_History_Checked = value; }
        }

        public bool Prop_Chrome_Cookie_Checked
        {
            get { return BrowserList_Chrome.Prop_CheckBox_Cookies_Checked; }
            set { BrowserList_Chrome.Prop_CheckBox_Cookies_Checked = value; }
        }

        public bool Prop_Chrome_Cache_Checked
        {
            get { return BrowserList_Chrome.Prop_CheckBox_Cache_Checked; }
            set { BrowserList_Chrome.Prop_CheckBox_Cache_Checked = value; }
        }



        //----------------------------------------------------------------------
        public bool Prop_Edge_Title_Checked
        {
            get { return BrowserList_Edge.Prop_CheckBox_Main_Checked; }
            set { BrowserList_Edge.Prop_CheckBox_Main_Checked = value; }
        }

        public bool Prop_Edge_History_Checked
        {
            get { return BrowserList_Edge.Prop_CheckBox_History_Checked; }
            set { BrowserList_Edge.Prop_CheckBox_History_Checked = value; }
        }

        public bool Prop_Edge_Cookie_Checked
        {
            get { return BrowserList_Edge.Prop_CheckBox_Cookies_Checked; }
            set { BrowserList_Edge.Prop_CheckBox_Cookies_Checked = value; }
        }

        public bool Prop_Edge_Cache_Checked
        {
            get { return BrowserList_Edge.Prop_CheckBox_Cache_Checked; }
            set { BrowserList_Edge.Prop_CheckBox_Cache_Checked = value; }
        }


        /// <summary>
        /// Backing flag for Prop_Firefox_Visibility. The getter returns the last value set here,
        /// not the ViewBox's actual visibility, which keeps its initial value until the setter
        /// first runs.
        /// </summary>
        bool _prop_Firefox_Visibility = false;
        public bool Prop_Firefox_Visibility
        {
            get { return _prop_Firefox_Visibility; }
            set
            {
                _prop_Firefox_Visibility = value;
                // Collapsed rather than Hidden, so a hidden ViewBox takes no layout space.
                if (value)
                {
                    ViewBox_Firefox.Visibility = Visibility.Visible;
                }
                else
                {
                    ViewBox_Firefox.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Write-only; the text goes straight to the child row's version label and is not kept
        /// here.
        /// </summary>
        public string Prop_Firefox_Version
        {
            set
            {
                BrowserList_Firefox.Prop_Version = value;
            }
        }



        /// <summary>
        /// Opera, Chrome, Edge and Yandex below repeat the Firefox pattern of a visibility flag
        /// driving a ViewBox plus a write-only version forwarder.
        /// </summary>
        bool _prop_Opera_Visibility = false;
        public bool Prop_Opera_Visibility
        {
            get { return _prop_Opera_Visibility; }
            set
            {
                _prop_Opera_Visibility = value;
                if (value)
                {
                    ViewBox_Opera.Visibility = Visibility.Visible;
                }
                else
                {
                    ViewBox_Opera.Visibility = Visibility.Collapsed;
                }
            }
        }

        public string Prop_Opera_Version
        {
            set
            {
                BrowserList_Opera.Prop_Version = value;
            }
        }



        bool _prop_Chrome_Visibility = false;
        public bool Prop_Chrome_Visibility
        {
            get { return _prop_Chrome_Visibility; }
            set
            {
                _prop_Chrome_Visibility = value;
                if (value)
                {
                    ViewBox_Chrome.Visibility = Visibility.Visible;
                }
                else
                {
                    ViewBox_Chrome.Visibility = Visibility.Collapsed;
                }
            }
        }
        public string Prop_Chrome_Version
        {
            set
            {
                BrowserList_Chrome.Prop_Version = value;
            }
        }


        bool _prop_Edge_Visibility = false;
        public bool Prop_Edge_Visibility
        {
            get { return _prop_Edge_Visibility; }
            set
            {
                _prop_Edge_Visibility = value;
                if (value)
                {
                    ViewBox_Edge.Visibility = Visibility.Visible;
                }
                else
                {
                    ViewBox_Edge.Visibility = Visibility.Collapsed;
                }
            }
        }
        public string Prop_Edge_Version
        {
            set
            {
                BrowserList_Edge.Prop_Version = value;
            }
        }



        bool _prop_Yandex_Visibility = false;
        public bool Prop_Yandex_Visibility
        {
            get { return _prop_Yandex_Visibility; }
            set
            {
                _prop_Yandex_Visibility = value;
                if (value)
                {
                    ViewBox_Yandex.Visibility = Visibility.Visible;
                }
                else
                {
                    ViewBox_Yandex.Visibility = Visibility.Collapsed;
                }
            }
        }
        public string Prop_Yandex_Version
        {
            set
            {

                BrowserList_Yandex.Prop_Version = value;
            }
        }



        /// <summary>
        /// Only rows whose own Visibility is Visible are counted. UserControl_Loaded sets that
        /// visibility from the browser existence check, and it is separate from the ViewBox
        /// visibility set by the Prop_X_Visibility setters. If no row is visible, the result stays
        /// _NotSet.
        /// </summary>
        public EBoolState Prop_CheckBox_All_State
        {
            get
            {
                // All five summaries are read up front, but those of collapsed rows are then
                // ignored.
                var state_Yandex = BrowserList_Yandex.Prop_CheckBox_All_State;
                var state_Opera = BrowserList_Opera.Prop_CheckBox_All_State;
                var state_Chrom = BrowserList_Chrome.Prop_CheckBox_All_State;
                var state_Edge = BrowserList_Edge.Prop_CheckBox_All_State;
                var state_Fire = BrowserList_Firefox.Prop_CheckBox_All_State;

                // _NotSet marks that no row has been folded in yet, so the first visible row's
                // state is taken as is.
                var result = EBoolState._NotSet;

                // Folding goes in the fixed order Firefox, Opera, Chrome, Edge, Yandex. Any mix
                // yields Indeterminate, which then never changes, so the order does not affect the
                // result.
                if (BrowserList_Firefox.Visibility == Visibility.Visible)
                {
                    result = GetState(result, state_Fire);
                }
                if (BrowserList_Opera.Visibility == Visibility.Visible)
                {
                    result = GetState(result, state_Opera);
                }
                if (BrowserList_Chrome.Visibility == Visibility.Visible)
                {
                    result = GetState(result, state_Chrom);
                }
                if (BrowserList_Edge.Visibility == Visibility.Visible)
                {
                    result = GetState(result, state_Edge);
                }
                if (BrowserList_Yandex.Visibility == Visibility.Visible)
                {
                    result = GetState(result, state_Yandex);
                }

                return result;
            }
        }

        /// <summary>
        /// Folds one row state into the running result. _NotSet with anything takes the target, and
        /// True with True stays True. True meeting False or Indeterminate gives Indeterminate, as
        /// does False meeting True or Indeterminate, and Indeterminate never changes. Example:
        /// Firefox True, Chrome False, Edge True goes True, then Indeterminate, then stays
        /// Indeterminate.
        /// </summary>
        EBoolState GetState(EBoolState state_current, EBoolState state_target)
        {

            if (state_current == EBoolState._NotSet)
            {
                state_current = state_target;
            }
            else
            if (state_current == EBoolState.Indeterminate)
            {
                // do nothing
            }
            else
            if (state_current == EBoolState.True && (state_target == EBoolState.False || state_target == EBoolState.Indeterminate))
            {
                // The running value was all True so far, and this row is not, so the rows now
                // disagree.
                state_current = EBoolState.Indeterminate;
            }
            else
            if (state_current == EBoolState.True && state_target == EBoolState.True)
            {
                state_current = EBoolState.True;
            }
            else
            if (state_current == EBoolState.False && (state_target == EBoolState.True || state_target == EBoolState.Indeterminate))
            {
                // The running value was all False so far, and this row has something checked.
                state_current = EBoolState.Indeterminate;
            }
            else
            {
                // Reached for False with False. Row summaries are only ever True, False or
                // Indeterminate, so this branch means every row so far is fully unchecked.
                state_current = EBoolState.False;

            }

            return state_current;
        }
        #endregion

        public Component_Browsers_BrowserDiagnosticList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// For each browser, the existence check decides whether its row is Visible or Collapsed,
        /// and only present browsers are asked for a version. Each block touches only its own row,
        /// so the blocks are independent of one another.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            {
                // Each block is wrapped in braces so the local name active can be reused.
                var active = Browsers.CheckExist_FireFox();
                BrowserList_Firefox.Visibility = active ? Visibility.Visible : Visibility.Collapsed;

                if (active)
                {
                    // A null version from Browsers is shown as an empty string.
                    Prop_Firefox_Version = Browsers.GetVersion_FireFox() ?? "";
                }
            }

            {
                var active = Browsers.CheckExist_Yandex();
                BrowserList_Yandex.Visibility = active ? Visibility.Visible : Visibility.Collapsed;

                if (active)
                {
                    Prop_Yandex_Version = Browsers.GetVersion_Yandex() ?? "";
                }
            }

            {
                var active = Browsers.CheckExist_Opera();
                BrowserList_Opera.Visibility = active ? Visibility.Visible : Visibility.Collapsed;

                if (active)
                {
                    Prop_Opera_Version = Browsers.GetVersion_Opera() ?? "";
                }
            }

            {
                var active = Browsers.CheckExist_Edge();
                BrowserList_Edge.Visibility = active ? Visibility.Visible : Visibility.Collapsed;

                if (active)
                {
                    Prop_Edge_Version = Browsers.GetVersion_Edge() ?? "";
                }
            }

            {
                var active = Browsers.CheckExist_Chrome();
                BrowserList_Chrome.Visibility = active ? Visibility.Visible : Visibility.Collapsed;

                if (active)
                {
                    Prop_Chrome_Version = Browsers.GetVersion_Chrome() ?? "";
                }
            }

        }

        /// <summary>
        /// Checks all four boxes in every row, including rows collapsed because the browser was not
        /// found. The sub boxes are set one by one because the child's Prop_CheckBox_Main_Checked
        /// setter only changes the main box's own state.
        /// </summary>
        public void SelectAll()
        {
            BrowserList_Yandex.Prop_CheckBox_History_Checked = true;
            BrowserList_Yandex.Prop_CheckBox_Cache_Checked = true;
            BrowserList_Yandex.Prop_CheckBox_Cookies_Checked = true;
            BrowserList_Yandex.Prop_CheckBox_Main_Checked = true;


            BrowserList_Opera.Prop_CheckBox_History_Checked = true;
            BrowserList_Opera.Prop_CheckBox_Cache_Checked = true;
            BrowserList_Opera.Prop_CheckBox_Cookies_Checked = true;
            BrowserList_Opera.Prop_CheckBox_Main_Checked = true;


            BrowserList_Chrome.Prop_CheckBox_History_Checked = true;
            BrowserList_Chrome.Prop_CheckBox_Cache_Checked = true;
            BrowserList_Chrome.Prop_CheckBox_Cookies_Checked = true;
            BrowserList_Chrome.Prop_CheckBox_Main_Checked = true;


            BrowserList_Edge.Prop_CheckBox_History_Checked = true;
            BrowserList_Edge.Prop_CheckBox_Cache_Checked = true;
            BrowserList_Edge.Prop_CheckBox_Cookies_Checked = true;
            BrowserList_Edge.Prop_CheckBox_Main_Checked = true;


            BrowserList_Firefox.Prop_CheckBox_History_Checked = true;
            BrowserList_Firefox.Prop_CheckBox_Cache_Checked = true;
            BrowserList_Firefox.Prop_CheckBox_Cookies_Checked = true;
            BrowserList_Firefox.Prop_CheckBox_Main_Checked = true;
        }
        /// <summary>
        /// Mirror of SelectAll: clears all four boxes in every row, collapsed rows included.
        /// </summary>
        public void DeselectAll()
        {
            BrowserList_Yandex.Prop_CheckBox_History_Checked = false;
            BrowserList_Yandex.Prop_CheckBox_Cache_Checked = false;
            BrowserList_Yandex.Prop_CheckBox_Cookies_Checked = false;
            BrowserList_Yandex.Prop_CheckBox_Main_Checked = false;


            BrowserList_Opera.Prop_CheckBox_History_Checked = false;
            BrowserList_Opera.Prop_CheckBox_Cache_Checked = false;
            BrowserList_Opera.Prop_CheckBox_Cookies_Checked = false;
            BrowserList_Opera.Prop_CheckBox_Main_Checked = false;


            BrowserList_Chrome.Prop_CheckBox_History_Checked = false;
            BrowserList_Chrome.Prop_CheckBox_Cache_Checked = false;
            BrowserList_Chrome.Prop_CheckBox_Cookies_Checked = false;
            BrowserList_Chrome.Prop_CheckBox_Main_Checked = false;


            BrowserList_Edge.Prop_CheckBox_History_Checked = false;
            BrowserList_Edge.Prop_CheckBox_Cache_Checked = false;
            BrowserList_Edge.Prop_CheckBox_Cookies_Checked = false;
            BrowserList_Edge.Prop_CheckBox_Main_Checked = false;


            BrowserList_Firefox.Prop_CheckBox_History_Checked = false;
            BrowserList_Firefox.Prop_CheckBox_Cache_Checked = false;
            BrowserList_Firefox.Prop_CheckBox_Cookies_Checked = false;
            BrowserList_Firefox.Prop_CheckBox_Main_Checked = false;
        }


        /// <summary>
        /// Raised on each child check box change, passing the child's sender and arguments through
        /// unchanged. Listeners can then re-read Prop_CheckBox_All_State or the per-box properties.
        /// </summary>
        public event RoutedEventHandler Ev_CheckBoxes_Changed;
        private void BrowserList_Checkboxes_Change(object sender, RoutedEventArgs e)
        {
            Ev_CheckBoxes_Changed?.Invoke(sender, e);
        }
    }
}
