/*
 * Login takes an email and a code and runs Login_Action on a thread-pool thread. The constructor
 * creates a logger for the runtime type and a Busines.Clients instance.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Common;

namespace EVRINO.Belsatix.App.Main.Processes.Actions
{
    /// <summary>
    /// Авторизация аккаунта
    /// </summary>
    public class Action_Login
    {
        private readonly ILogger _log;
        private readonly Busines.Clients _bl;

        public Action_Login()
        {
            // СПОСОБ 1: Через статический фабричный метод
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");

            _bl = new Busines.Clients();
        }

        public async void Login(string Email, string Code)
        {
            // Login returns to its caller as soon as the task is started, and the caller gets no
            // task to await.
            await Task.Run(() => Login_Action(Email, Code));
        }

        private void Login_Action(string Email, string Code)
        {
        }

        public delegate void EvHandler_Login(bool Success, int? ID, string Guid);
    }
}
