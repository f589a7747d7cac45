using System;

namespace EVRINO.Belsatix.Busines.Api.v5.Models.Clients
{
    /// <summary>
    /// Account details with the linked login methods.
    /// </summary>
    public class Model_Clients_GetClientData
    {
        /// <summary>
        /// почта привязанная к акку
        /// </summary>
        public string Account_Email { get; set; }
        /// <summary>
        /// флаг подтверждения почты
        /// </summary>
        public bool Account_Email_Confirmed { get; set; }
        /// <summary>
        /// телефон привязанный к акку
        /// </summary>
        public string Account_Phone { get; set; }
        /// <summary>
        /// флаг подтверждения телефона
        /// </summary>
        public bool Account_Phone_Confirmed { get; set; }
        /// <summary>
        /// почта привязанная к акку (гугл)
        /// </summary>
        public string Account_Google { get; set; }
        /// <summary>
        /// почта привязанная к акку (эпл)
        /// </summary>
        public string Account_Apple { get; set; }
        /// <summary>
        /// почта привязанная к акку (яндекс)
        /// </summary>
        public string Account_Yandex { get; set; }
        /// <summary>
        /// почта привязанная к акку (вконтакте)
        /// </summary>
        public string Account_Vk { get; set; }
        /// <summary>
        /// дата регистрации клиента
        /// </summary>
        public DateTime Date_Register { get; set; }
        /// <summary>
        /// дата последнего входа клиента в аккаунт
        /// </summary>
        public DateTime? Date_LastEvent { get; set; }
    }
}
