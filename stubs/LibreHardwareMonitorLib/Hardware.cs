// STAND-IN for the LibreHardwareMonitorLib package, which is not served here. The real library
// reads CPU, motherboard and disk sensors through a ring-0 driver that needs Windows and admin
// rights. This plain stand-in has no driver: an opened Computer finds no hardware, so there are
// no sensors and no readings. It holds only the types and members 011 calls.

namespace LibreHardwareMonitor.Hardware
{
    public enum HardwareType { Cpu, Motherboard, Storage }

    public enum SensorType { Temperature, Load }

    public struct SensorValue
    {
        public float Value { get; set; }
    }

    public interface IParameter { }

    public interface IVisitor
    {
        void VisitComputer(IComputer computer);
        void VisitHardware(IHardware hardware);
        void VisitSensor(ISensor sensor);
        void VisitParameter(IParameter parameter);
    }

    public interface ISensor
    {
        SensorType SensorType { get; }
        float? Value { get; }
        string Name { get; }
        IEnumerable<SensorValue> Values { get; }
    }

    public interface IHardware
    {
        string Name { get; }
        HardwareType HardwareType { get; }
        ISensor[] Sensors { get; }
        IHardware[] SubHardware { get; }
        void Update();
        void Accept(IVisitor visitor);
    }

    public interface IComputer
    {
        void Traverse(IVisitor visitor);
    }

    /// <summary>
    /// The enabled groups are kept, but without a driver Open finds no device of any group, so
    /// Hardware stays empty.
    /// </summary>
    public class Computer : IComputer
    {
        private readonly List<IHardware> _hardware = [];

        public bool IsCpuEnabled { get; set; }
        public bool IsMotherboardEnabled { get; set; }
        public bool IsStorageEnabled { get; set; }

        public IList<IHardware> Hardware => _hardware.AsReadOnly();

        public void Open() { }

        public void Close() => _hardware.Clear();

        public void Traverse(IVisitor visitor)
        {
            foreach (IHardware hardware in _hardware) hardware.Accept(visitor);
        }
    }
}
