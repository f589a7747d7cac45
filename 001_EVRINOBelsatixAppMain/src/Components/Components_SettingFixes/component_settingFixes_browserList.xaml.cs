/*
 * A WPF user control that pairs one title checkbox with three child checkboxes for history, cache
 * and cookies, and exposes their texts and tri-state values as properties. The title checkbox
 * works as a select-all: its change handler copies its state onto the three children. The
 * children's change handler works the other way and derives the title state from them.
 * Act_CheckBoxes sets all four states at once.
 */
using System.Windows.Controls;
using EVRINO.Belsatix.App.Main.Components._Components_Common;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Components.Components_SettingFixes {
    public partial class Component_SettingFixes_BrowserList : UserControl {

        #region Prop

        /// <summary>
        /// Text properties are setters only: values go straight into the inner controls and cannot
        /// be read back through this class.
        /// </summary>
        public string Prop_SubText {
            set {
                this.TextBlock_SubText.Text = value;
            }
        }
        public string Prop_SubText_Cookie {
            set {
                this.CheckBoxText_Cookie.Prop_SubText = value;
            }
        }
        public string Prop_SubText_Cache {
            set {
                this.CheckBoxText_Cache.Prop_SubText = value;
            }
        }
        public string Prop_SubText_History {
            set {
                this.CheckBoxText_History.Prop_SubText = value;
            }
        }

        public string Prop_Title {
            set {
                this.CheckBoxText_Title.Prop_Text = value;
            }
        }
        /// <summary>
        /// Each state property only passes through to the matching inner checkbox, so this class
        /// keeps no state of its own.
        /// </summary>
        public EBoolState Prop_CheckboxTitle_State {
            get {
                return this.CheckBoxText_Title.Prop_CheckBox_State;
            }
            set {
                this.CheckBoxText_Title.Prop_CheckBox_State = value;
            }
        }
        public EBoolState Prop_CheckboxHistory_State {
            get {
                return this.CheckBoxText_History.Prop_CheckBox_State;
            }
            set {
                this.CheckBoxText_History.Prop_CheckBox_State = value;
            }
        }
        public EBoolState Prop_CheckboxCache_State {
            get {
                return this.CheckBoxText_Cache.Prop_CheckBox_State;
            }
            set {
                this.CheckBoxText_Cache.Prop_CheckBox_State = value;
            }
        }
        public EBoolState Prop_CheckboxCookie_State {
            get {
                return this.CheckBoxText_Cookie.Prop_CheckBox_State;
            }
            set {
                this.CheckBoxText_Cookie.Prop_CheckBox_State = value;
            }
        }

        #endregion
        #region Konstructor

        public Component_SettingFixes_BrowserList() {
            InitializeComponent();
        }

        #endregion
        #region Actions

        /// <summary>
        /// With the default argument every box becomes True, and with false every box becomes
        /// False; there is no way to set Indeterminate from here.
        /// </summary>
        public void Act_CheckBoxes(bool check = true) {
            if (check) {
                this.Prop_CheckboxTitle_State = EBoolState.True;
                this.Prop_CheckboxHistory_State = EBoolState.True;
                this.Prop_CheckboxCache_State = EBoolState.True;
                this.Prop_CheckboxCookie_State = EBoolState.True;
            }
            else {
                this.Prop_CheckboxTitle_State = EBoolState.False;
                this.Prop_CheckboxHistory_State = EBoolState.False;
                this.Prop_CheckboxCache_State = EBoolState.False;
                this.Prop_CheckboxCookie_State = EBoolState.False;
            }
        }

        #endregion
        #region EventHandlers

        /// <summary>
        /// Copies the title state onto each child as it stands, so an Indeterminate title also
        /// makes all three children Indeterminate.
        /// </summary>
        private void CheckBoxText_All_Prop_Changed(object sender, System.Windows.RoutedEventArgs e) {
            this.Prop_CheckboxHistory_State = this.Prop_CheckboxTitle_State;
            this.Prop_CheckboxCache_State = this.Prop_CheckboxTitle_State;
            this.Prop_CheckboxCookie_State = this.Prop_CheckboxTitle_State;
        }
        private void CheckBoxText_Prop_Changed(object sender, System.Windows.RoutedEventArgs e) {
            // The title is True only when all three children are True and False only when all
            // three are False. For example, cache True, cookie False and history True matches
            // neither case and gives Indeterminate. Any child that is Indeterminate also leads to
            // Indeterminate.
            if (this.CheckBoxText_Cache.Prop_CheckBox_State == EBoolState.True && this.CheckBoxText_Cookie.Prop_CheckBox_State == EBoolState.True && this.CheckBoxText_History.Prop_CheckBox_State == EBoolState.True) {
                this.CheckBoxText_Title.Prop_CheckBox_State = EBoolState.True;
            }
            else if (this.CheckBoxText_Cache.Prop_CheckBox_State == EBoolState.False && this.CheckBoxText_Cookie.Prop_CheckBox_State == EBoolState.False && this.CheckBoxText_History.Prop_CheckBox_State == EBoolState.False) {
                this.CheckBoxText_Title.Prop_CheckBox_State = EBoolState.False;
            }
            else {
                this.CheckBoxText_Title.Prop_CheckBox_State = EBoolState.Indeterminate;
            }
        }
        #endregion

    }
}
