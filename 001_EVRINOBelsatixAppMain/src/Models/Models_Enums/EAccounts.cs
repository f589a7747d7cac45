namespace EVRINO.Belsatix.App.Main.Models.Models_Enums
{
    /// <summary>
    /// Zero means no account type; TempMail is 1.
    /// </summary>
    public enum EAccounts
    {
        _NotSet = 0, 
        TempMail,       //Временная почта 
        UniqueMail,    //Уникальная почта
        AccountsPS,
        AccountsXB,   //Лицевые счета Xbox
        AccountsNS,
    }
}
