/*
 * A browser entry showing a title and version, with a title checkbox and three sub-checkboxes for
 * cache, cookies and history. The title checkbox is kept as a tri-state summary of the three.
 * Clicking the title copies its state to all three sub-boxes. A change in any sub-box recomputes
 * the title as True, False or Indeterminate. Both paths update _AllState and raise Ev_PropChanged,
 * while Prop_AllState and Act_CheckBoxes set all four boxes without raising it. The Prop_Enabled_*
 * getters read the checkboxes live each time.
 */
using System.Windows;
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_Diagnostic
{
    /// <summary>
    /// Interaction logic for Component_Diagnostic_DiagnosticList.xaml
    /// </summary>
    public partial class Component_Diagnostic_DiagnosticList : UserControl
    {
        public bool _prop_Enabled_Cookie = false;
        public bool _prop_Enabled_History = false;
        public bool Prop_Enabled_Title
        {
            get
            {
                // True when at least one sub-box is exactly True; Indeterminate sub-boxes do not
                // count here.
                if (CheckBoxText_Cache.Prop_CheckBox_State == EBoolState.True || CheckBoxText_Cookie.Prop_CheckBox_State == EBoolState.True || CheckBoxText_History.Prop_CheckBox_State == EBoolState.True)
                {
                    return true;
                }
                return false;
            }
        }
        public bool Prop_Enabled_Cache
        {
            get
            {
                // Unlike the title check, any state other than False, including Indeterminate,
                // counts as enabled.
                if (CheckBoxText_Cache.Prop_CheckBox_State == EBoolState.False)
                {
                    return false;
                }
                return true;
            }
        }
        public bool Prop_Enabled_Cookie
        {
            get
            {
                if (CheckBoxText_Cookie.Prop_CheckBox_State == EBoolState.False)
                {
                    return false;
                }
                return true;
            }
        }
        public bool Prop_Enabled_History
        {
            get
            {
                if (CheckBoxText_History.Prop_CheckBox_State == EBoolState.False)
                {
                    return false;
                }
                return true;
            }
        }
        public string Prop_Title { set => TextBlock_Title.Text = value; }
        public string Prop_Ver { set => TextBlock_Ver.Text = value; }
        /// <summary>
        /// Mirrors the title checkbox state. Writing this public field directly changes no
        /// checkbox.
        /// </summary>
        public EBoolState _AllState = EBoolState.False;
        public EBoolState Prop_AllState
        {
            get { return _AllState; }
            set
            {
                _AllState = value;
                // Pushes one state to all four boxes, so the title and the sub-boxes agree without
                // recomputing the summary.
                Prop_CheckboxTitle_State = value;
                Prop_CheckboxCache_State = value;
                Prop_CheckboxHistory_State = value;
                Prop_CheckboxCookie_State = value;
            }
        }
        public EBoolState Prop_CheckboxTitle_State
        {
            get { return CheckBox_Title.Prop_ChechBoxState; }
            set { CheckBox_Title.Prop_ChechBoxState = value; }
        }
        public EBoolState Prop_CheckboxCache_State
        {
            get { return CheckBoxText_Cache.Prop_CheckBox_State; }
            set { CheckBoxText_Cache.Prop_CheckBox_State = value; }
        }
        public EBoolState Prop_CheckboxHistory_State
        {
            get { return CheckBoxText_History.Prop_CheckBox_State; }
            set { CheckBoxText_History.Prop_CheckBox_State = value; }
        }
        public EBoolState Prop_CheckboxCookie_State
        {
            get { return CheckBoxText_Cookie.Prop_CheckBox_State; }
            set { CheckBoxText_Cookie.Prop_CheckBox_State = value; }
        }

        public event RoutedEventHandler Ev_PropChanged;

        public Component_Diagnostic_DiagnosticList()
        {
            InitializeComponent();
        }

        public void Act_CheckBoxes(bool check = true)
        {
            // Only True or False can be set this way, never Indeterminate.
            if (check == true)
                Prop_AllState = EBoolState.True;
            else
                Prop_AllState = EBoolState.False;
        }

        private void CheckBox_Title_Click(object sender, RoutedEventArgs e)
        {
            // Assigns the field rather than Prop_AllState, because the title already holds the new
            // state and only the three sub-boxes need it.
            _AllState = CheckBox_Title.Prop_ChechBoxState;
            CheckBoxText_History.Prop_CheckBox_State = CheckBox_Title.Prop_ChechBoxState;
            CheckBoxText_Cache.Prop_CheckBox_State = CheckBox_Title.Prop_ChechBoxState;
            CheckBoxText_Cookie.Prop_CheckBox_State = CheckBox_Title.Prop_ChechBoxState;
            // Raised after all three sub-boxes are updated, so listeners see consistent states.
            Ev_PropChanged?.Invoke(this, e);
        }

        private void CheckBoxText_Prop_Changed(object sender, RoutedEventArgs e)
        {
            // For example, cache True, cookie False and history True give Indeterminate; all three
            // True give True.
            if (CheckBoxText_History.Prop_CheckBox_State == EBoolState.True &&
                CheckBoxText_Cache.Prop_CheckBox_State == EBoolState.True &&
                CheckBoxText_Cookie.Prop_CheckBox_State == EBoolState.True)
            {
                CheckBox_Title.Prop_ChechBoxState = EBoolState.True;
            }
            else if (CheckBoxText_History.Prop_CheckBox_State == EBoolState.False &&
                    CheckBoxText_Cache.Prop_CheckBox_State == EBoolState.False &&
                    CheckBoxText_Cookie.Prop_CheckBox_State == EBoolState.False)
            {
                CheckBox_Title.Prop_ChechBoxState = EBoolState.False;
            }
            else
            {
                CheckBox_Title.Prop_ChechBoxState = EBoolState.Indeterminate;
            }

            // Keeps Prop_AllState in step with the summary just derived.
            _AllState = CheckBox_Title.Prop_ChechBoxState;

            Ev_PropChanged?.Invoke(this, e);
        }


    }
}
