/*
 * Shows a profile's basic details: a phone row and an e-mail row that collapse when given an empty
 * string, and a chips row holding Google, Yandex, Apple and Vkontakte chips. Each provider setter
 * stores its flag, shows or collapses that chip, then calls CheckChips, which collapses the whole
 * chips row when no flag is set. Prop_Chips_Button_Visibility pushes one value to the exit-button
 * setter of all four chips.
 */
using System.Windows.Controls;

namespace EVRINO.Belsatix.App.Main.Components.Components_Profile;

public partial class Component_Profile_BasicInformation : UserControl
{
    /// <summary>
    /// Write-only, and the same value reaches every chip, so this property cannot show exit buttons
    /// on some providers and hide them on others.
    /// </summary>
    public bool Prop_Chips_Button_Visibility
    {
        set
        {
            Chips_Google.Prop_BittonVisibility = value;
            Chips_Yandex.Prop_BittonVisibility = value;
            Chips_Apple.Prop_BittonVisibility = value;
            Chips_Vkontakte.Prop_BittonVisibility = value;
        }
    }
    public string Prop_Phone
    {
        set
        {
            // Only the exact empty string collapses the row; null is not equal to "" and leaves it
            // visible. The value is passed to Prop_Spec in both cases.
            if (value == "")
                ListItem_MobileNumber.Visibility = System.Windows.Visibility.Collapsed;
            else
                ListItem_MobileNumber.Visibility = System.Windows.Visibility.Visible;
            this.ListItem_MobileNumber.Prop_Spec = value;
        }
    } 
    public string Prop_EMail
    {
        set
        {
            if(value == "")
                ListItem_EMail.Visibility = System.Windows.Visibility.Collapsed;
            else
                ListItem_EMail.Visibility = System.Windows.Visibility.Visible;
            this.ListItem_EMail.Prop_Spec = value;
        }
    }
    /// <summary>
    /// Until some provider setter has run, CheckChips has not been called, so the chips row keeps
    /// whatever visibility the markup gives it.
    /// </summary>
    private bool _GoogleVisibility = false;
    public bool Prop_GoogleVisibility
    {
        get => _GoogleVisibility;
        set
        {
            // The field must be stored before CheckChips, which reads all four getters; for
            // example, turning Google off while the other three are false collapses the chips row.
            _GoogleVisibility = value;
            if (value)
                this.Chips_Google.Visibility = System.Windows.Visibility.Visible;
            else
                this.Chips_Google.Visibility = System.Windows.Visibility.Collapsed;
            CheckChips();
        }
    }
    private bool _YandexVisibility = false;
    public bool Prop_YandexVisibility
    {
        get => _YandexVisibility;
        set
        {
            _YandexVisibility = value;
            if (value)
                this.Chips_Yandex.Visibility = System.Windows.Visibility.Visible;
            else
                this.Chips_Yandex.Visibility = System.Windows.Visibility.Collapsed;
            CheckChips();
        }
    }
    private bool _AppleVisibility = false;
    public bool Prop_AppleVisibility
    {
        get => _AppleVisibility;
        set
        {
            _AppleVisibility = value;
            if (value)
                this.Chips_Apple.Visibility = System.Windows.Visibility.Visible;
            else
                this.Chips_Apple.Visibility = System.Windows.Visibility.Collapsed;
            CheckChips();
        }
    }
    private bool _VkontakteVisibility = false;
    public bool Prop_VkontakteVisibility
    {
        get => _VkontakteVisibility;
        set
        {
            _VkontakteVisibility = value;
            if (value)
                this.Chips_Vkontakte.Visibility = System.Windows.Visibility.Visible;
            else
                this.Chips_Vkontakte.Visibility = System.Windows.Visibility.Collapsed;
            CheckChips();
        }
    }
    public Component_Profile_BasicInformation()
    {
        InitializeComponent();
    }
    void CheckChips()
    {
        if (!Prop_VkontakteVisibility && !Prop_AppleVisibility && !Prop_YandexVisibility && !Prop_GoogleVisibility)
            ListItem_Chips.Visibility = System.Windows.Visibility.Collapsed;
        else
            ListItem_Chips.Visibility = System.Windows.Visibility.Visible;
    }
}
