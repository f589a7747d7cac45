/*
 * Reads temperatures and load values from LibreHardwareMonitor for the CPU, motherboard and
 * storage devices. The constructor opens one Computer that later reads share until Dispose closes
 * it. Each read of Prop_Temps or Prop_Speeds first refreshes sensors, then writes into a
 * dictionary keyed "hardware name-sensor name". Keys are added or overwritten but never removed.
 * GetCpuTemperature skips these dictionaries and searches the sensors directly.
 */
using LibreHardwareMonitor.Hardware;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EVRINO.Belsatix.OsParams_Hardware.Visitors;

namespace EVRINO.Belsatix.OsParams_Hardware
{
    public class Hardwares : IDisposable
    {
        #region Private Fields
        private readonly Computer? _computer;
        private readonly UpdateVisitor? _updateVisitor;

        /// <summary>
        /// Keys are only ever added or overwritten, so a sensor that stops reporting keeps its last
        /// stored value.
        /// </summary>
        private Dictionary<string, double> _temps;
        private Dictionary<string, double> _speeds;
        #endregion

        #region Public Properties
        /// <summary>
        /// Each read runs a full sensor refresh first; the returned wrapper is a read-only view
        /// over _temps, not a copy, so later refreshes show through it.
        /// </summary>
        public ReadOnlyDictionary<string, double> Prop_Temps
        {
            get
            {
                UpdateTemps();
                return new ReadOnlyDictionary<string, double>(_temps);
            }
        }

        /// <summary>
        /// Has no cache of its own: every read runs the full search in GetCpuTemperature again.
        /// </summary>
        public (double? temp, string name) GetCpuTemperature_Val => GetCpuTemperature();

        public ReadOnlyDictionary<string, double> Prop_Speeds
        {
            get
            {
                UpdateSpeeds();
                return new ReadOnlyDictionary<string, double>(_speeds);
            }
        }
        #endregion
        public Hardwares()
        {
            _temps = new Dictionary<string, double>();
            _speeds = new Dictionary<string, double>();

            _computer = new Computer
            {
                IsCpuEnabled = true,
                IsMotherboardEnabled = true,
                IsStorageEnabled = true,
            };

            // Open must run before _computer.Hardware is enumerated, or no hardware will be found.
            _computer.Open();

            _updateVisitor = new UpdateVisitor();
        }

        #region Public Methods
        private void UpdateTemps()
        {
            try
            {
                foreach (IHardware hardware in _computer.Hardware)
                {
                    hardware.Update();
                    // The visitor also updates every nested sub-hardware, which hardware.Update
                    // alone does not reach.
                    hardware.Accept(_updateVisitor);

                    foreach (ISensor sensor in hardware.Sensors)
                    {
                        if (sensor.SensorType == SensorType.Temperature && sensor.Value.HasValue)
                        {
                            float val = (float)sensor.Value;

                            // Readings of zero or below are skipped, so for that key the earlier
                            // stored value stays.
                            if (val > 0)
                            {
                                // For example, hardware "Disk A" with sensor "Temp 1" gives the
                                // key "Disk A-Temp 1".
                                string key = hardware.Name + "-" + sensor.Name;

                                if (!_temps.ContainsKey(key))
                                {
                                    _temps.Add(key, val);
                                    continue;
                                }

                                _temps[key] = val;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public void UpdateSpeeds()
        {
            foreach (IHardware hardware in _computer.Hardware)
            {
                // This runs for every hardware entry, so non-storage hardware is refreshed here
                // even though only storage sensors are read.
                hardware.Accept(_updateVisitor);

                if (hardware.HardwareType == HardwareType.Storage)
                {
                    hardware.Update();

                    foreach (ISensor sensor in hardware.Sensors)
                    {
                        if (sensor.SensorType == SensorType.Load)
                        {

                            var valueValues = sensor.Values.Select(x => x.Value);

                            // Takes the newest entry in the sensor's value history; if the history
                            // is empty, DefaultIfEmpty supplies 0, which is stored.
                            double val = valueValues.DefaultIfEmpty().Last();

                            if (!_speeds.ContainsKey(hardware.Name + "-" + sensor.Name))
                            {
                                _speeds.Add(hardware.Name + "-" + sensor.Name, val);
                                continue;
                            }

                            _speeds[hardware.Name + "-" + sensor.Name] = val;
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            _computer.Close();
        }
        #endregion

        /// <summary>
        /// Searches three ways: first a positive CPU sensor whose name contains "Package", then any
        /// positive CPU temperature, then a positive motherboard sub-hardware sensor whose name
        /// contains "CPU". Returns (null, null) if none match.
        /// </summary>
        public (double? temp, string name) GetCpuTemperature()
        {
            foreach (var hardware in _computer.Hardware.Where(h => h.HardwareType == HardwareType.Cpu))
            {
                hardware.Update(); // Aktualizace senzorů pro tento hardware

                ISensor sensor = hardware.Sensors.FirstOrDefault(s =>
                    s.SensorType == SensorType.Temperature
                    && s.Value > 0
                    && s.Name.Contains("Package", StringComparison.OrdinalIgnoreCase));

                // The first CPU entry with a match ends the search, so later CPUs are not checked.
                if (sensor != null)
                    return (sensor.Value, $"{hardware.Name}: {sensor.Name}");

                sensor = hardware.Sensors.FirstOrDefault(s =>
                    s.SensorType == SensorType.Temperature
                    && s.Value > 0);

                if (sensor != null)
                    return (sensor.Value, $"{hardware.Name}: {sensor.Name}");
            }

            foreach (var mobo in _computer.Hardware.Where(h => h.HardwareType == HardwareType.Motherboard))
            {
                mobo.Update();
                // Motherboard temperatures come from sub-hardware, so each one is updated before
                // its sensors are read.
                foreach (var subHardware in mobo.SubHardware)
                {
                    subHardware.Update();
                    ISensor sensor = subHardware.Sensors.FirstOrDefault(s =>
                        s.SensorType == SensorType.Temperature
                        && s.Value > 0
                        && s.Name.Contains("CPU", StringComparison.OrdinalIgnoreCase));
                    if (sensor != null)
                        return (sensor.Value, $"{subHardware.Name}: {sensor.Name}");
                }
            }

            return (null, null);
        }
    }
}
