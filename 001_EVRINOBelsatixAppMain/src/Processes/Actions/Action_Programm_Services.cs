/*
 * Starts, stops, restarts or changes the start mode of services by name, away from the calling
 * thread, and reports the outcome through events. Each public method either wraps one name in a
 * one-element list or passes the given list on, then runs the matching MainAction_ method via
 * Task.Run. That method calls the matching Corr_Programms_Services operation once per name and
 * sorts each name into an OK list or an error list by the boolean result. After the loop it raises
 * its completion event once, on the worker thread, with both lists.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading.Tasks;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Common;
using EVRINO.BelsaTix.Infos.Corrections;

namespace EVRINO.Belsatix.App.Main.Processes.Actions
{
    /// <summary>
    /// Действия с сервисами
    /// </summary>
    public class Action_Programm_Services
    {
        private readonly ILogger _log;

        public Action_Programm_Services()
        {
            // СПОСОБ 1: Через статический фабричный метод
            _log = AppLog.CreateLogger(GetType());
            _log.LogTrace("Constructor");
        }

        /// <summary>
        /// Each event fires once per call, after every name has been tried, and its handlers run on
        /// the thread-pool thread rather than the caller's.
        /// </summary>
        public event EvHandler_Service? Ev_ServicesStart_Completed;
        public event EvHandler_Service? Ev_ServicesStop_Completed;
        public event EvHandler_Service? Ev_ServicesRestart_Completed;
        public event EvHandler_Service? Ev_ServicesChangeMode_Completed;

        #region Start

        // Старт сервиса
        public async void Start_Service(string ServiceName)
        {
            // Wrapping the name lets a single service reuse the batch logic. If "X" starts, the
            // handler gets OK ["X"] and Err [].
            List<string> Serv = new List<string>() { ServiceName };
            await Task.Run(() => MainAction_Start(Serv));
        }

        // Старт нескольких сервисов
        public async void Start_Services(List<string> List_Services)
        {
            // The caller's list is read on another thread, so changing it before the loop finishes
            // makes the foreach throw InvalidOperationException.
            await Task.Run(() => MainAction_Start(List_Services));
        }

        #endregion

        #region Stop
        // Стоп сервиса
        public async void Stop_Service(string ServiceName)
        {
            List<string> Serv = new List<string>() { ServiceName };
            await Task.Run(() => MainAction_Stop(Serv));
        }

        // Стоп сервисов
        public async void Stop_Services(List<string> List_Services)
        {
            await Task.Run(() => MainAction_Stop(List_Services));
        }

        #endregion

        #region Restart

        // Перезапуск сервиса
        public async void Restart_Service(string ServiceName)
        {
            List<string> Serv = new List<string>() { ServiceName };
            await Task.Run(() => MainAction_Restart(Serv));
        }

        // Перезапуск сервисов
        public async void Restart_Services(List<string> List_Services)
        {
            await Task.Run(() => MainAction_Restart(List_Services));
        }

        #endregion

        #region ChangeStartMode

        // Изменение режима запуска
        public async void ChangeStartMode_Service(string ServiceName, ServiceStartMode StartMode)
        {
            List<string> Serv = new List<string>() { ServiceName };
            await Task.Run(() => MainAction_ChangeStartMode(Serv, StartMode));
        }

        // Изменение режима запуска
        public async void ChangeStartMode_Services(List<string> List_Services, ServiceStartMode StartMode)
        {
            await Task.Run(() => MainAction_ChangeStartMode(List_Services, StartMode));
        }

        #endregion

        // ---- Самостоятельные действия с сервисами

        #region Main private actions

        // Старт сервисов
        private void MainAction_Start(List<string> List_Services)
        {
            // Take ["A","B"], where Start returns true for A and false for B: the event receives
            // OK ["A"] and Err ["B"]. An empty input raises the event with two empty lists.
            List<string> List_OK = new List<string>();
            List<string> List_Err = new List<string>();

            foreach (string Serv in List_Services)
            {
                // A false result only moves the name to the error list, and the loop goes on to
                // the next name.
                bool res = Corr_Programms_Services.Start(Serv);
                if (res)
                {
                    List_OK.Add(Serv);
                }
                else
                {
                    List_Err.Add(Serv);
                }
            }

            // The lists keep the input order, and a duplicate name appears once per occurrence.
            // With no subscribers the result is dropped.
            Ev_ServicesStart_Completed?.Invoke(List_OK, List_Err);
        }

        // Остановка сервисов
        private void MainAction_Stop(List<string> List_Services)
        {
            List<string> List_OK = new List<string>();
            List<string> List_Err = new List<string>();

            foreach (string Serv in List_Services)
            {
                // Stopping follows the same pattern as starting, with one call and one list entry
                // per name.
                bool res = Corr_Programms_Services.Stop(Serv);
                if (res)
                {
                    List_OK.Add(Serv);
                }
                else
                {
                    List_Err.Add(Serv);
                }
            }

            Ev_ServicesStop_Completed?.Invoke(List_OK, List_Err);
        }

        // Перезапуск сервисов
        private void MainAction_Restart(List<string> List_Services)
        {
            List<string> List_OK = new List<string>();
            List<string> List_Err = new List<string>();

            foreach (string Serv in List_Services)
            {
                // A restart counts as one result per name, whatever steps Restart takes inside.
                bool res = Corr_Programms_Services.Restart(Serv);
                if (res)
                {
                    List_OK.Add(Serv);
                }
                else
                {
                    List_Err.Add(Serv);
                }
            }

            Ev_ServicesRestart_Completed?.Invoke(List_OK, List_Err);
        }

        // Изменение режима запуска
        private void MainAction_ChangeStartMode(List<string> List_Services, ServiceStartMode StartMode)
        {
            List<string> List_OK = new List<string>();
            List<string> List_Err = new List<string>();

            foreach (string Serv in List_Services)
            {
                // The same StartMode is applied to every name in the list.
                bool res = Corr_Programms_Services.ChangeStartMode(Serv,StartMode);
                if (res)
                {
                    List_OK.Add(Serv);
                }
                else
                {
                    List_Err.Add(Serv);
                }
            }

            Ev_ServicesChangeMode_Completed?.Invoke(List_OK, List_Err);
        }

        #endregion

        #region Delegate
        /// <summary>
        /// One signature serves all four events. Both lists are created fresh for each call, so a
        /// handler can keep them without sharing state with later calls.
        /// </summary>
        public delegate void EvHandler_Service(List<string> List_OK, List<string> List_Err);
        #endregion
    }
}
