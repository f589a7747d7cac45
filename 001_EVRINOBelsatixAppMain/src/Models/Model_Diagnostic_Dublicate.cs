/*
 * Row model for diagnostic duplicate entries that raises change notifications and supports the
 * begin, cancel and end edit cycle of IEditableObject. BeginEdit saves a shallow snapshot.
 * CancelEdit writes the snapshot back through the setters so bound views refresh. EndEdit discards
 * the snapshot.
 */
using System.ComponentModel;
using EVRINO.Belsatix.App.Main.Models.Models_Enums;

namespace EVRINO.Belsatix.App.Main.Models;

public class Model_Diagnostic_Dublicate : INotifyPropertyChanged, IEditableObject
{
    #region Prop

    /// <summary>
    /// Set by BeginEdit and cleared by EndEdit. CancelEdit leaves it in place, and the next
    /// BeginEdit replaces it.
    /// </summary>
    private Model_Diagnostic_Dublicate? temp_Model_Diagnostic_Dublicate = null;
    /// <summary>
    /// Makes a repeated BeginEdit during an edit keep the first snapshot instead of overwriting it.
    /// </summary>
    private bool m_Editing = false;

    private int _id = 0;
    public int ID
    {
        get => _id;
        set {
            // Every setter here notifies only on a real change, so CancelEdit raises events just
            // for the values that were edited.
            if (value != _id)
            {
                _id = value;
                NotifyPropertyChanged("ID");
            }
        }
    }

    private string _groupName = string.Empty;
    public string GroupName
    {
        get => _groupName;
        set
        {
            if (value != _groupName)
            {
                _groupName = value;
                NotifyPropertyChanged("GroupName");
            }
        }
    }

    private string _itemName = string.Empty;
    public string ItemName
    {
        get => _itemName;
        set
        {
            if (value != _itemName)
            {
                _itemName = value;
                NotifyPropertyChanged("ItemName");
            }
        }
    }

    private bool _flagIsSelected = false;
    public bool Flag_IsSelected
    {
        get => _flagIsSelected;
        set
        {
            if (value != _flagIsSelected)
            {
                _flagIsSelected = value;
                NotifyPropertyChanged("Flag_IsSelected");
            }
        }
    }

    private EBoolState _flagGroup_IsSelected = EBoolState.False;
    public EBoolState Flag_Group_IsSelected
    {
        get => _flagGroup_IsSelected;
        set
        {
            if (value != _flagGroup_IsSelected)
            {
                _flagGroup_IsSelected = value;
                NotifyPropertyChanged("Flag_Group_IsSelected");
            }
        }
    }

    #endregion

    #region PropertyChanged

    public event PropertyChangedEventHandler? PropertyChanged;

    private void NotifyPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    #region EditableObject methods

    public void BeginEdit()
    {
        if (!m_Editing)
        {
            // A shallow copy is enough because every property is an int, string, bool or enum.
            temp_Model_Diagnostic_Dublicate = this.MemberwiseClone() as Model_Diagnostic_Dublicate;
            m_Editing = true;
        }
    }

    public void CancelEdit()
    {
        if (m_Editing)
        {
            // Reads the snapshot without a null check, so it relies on BeginEdit having run first,
            // which m_Editing ensures.
            ID = temp_Model_Diagnostic_Dublicate.ID;
            GroupName = temp_Model_Diagnostic_Dublicate.GroupName;
            ItemName = temp_Model_Diagnostic_Dublicate.ItemName;
            Flag_IsSelected = temp_Model_Diagnostic_Dublicate.Flag_IsSelected;
            Flag_Group_IsSelected = temp_Model_Diagnostic_Dublicate.Flag_Group_IsSelected;

            m_Editing = false;
        }
    }

    public void EndEdit()
    {
        if (m_Editing)
        {
            temp_Model_Diagnostic_Dublicate = null;
            m_Editing = false;
        }
    }

    #endregion
}
