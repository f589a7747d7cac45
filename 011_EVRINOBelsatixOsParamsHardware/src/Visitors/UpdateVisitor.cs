/*
 * Walks the LibreHardwareMonitor hardware tree: it updates each hardware node, then visits its
 * sub-hardware recursively. Sensors and parameters are left as they are.
 */
using LibreHardwareMonitor.Hardware;

namespace EVRINO.Belsatix.OsParams_Hardware.Visitors
{
    internal class UpdateVisitor : IVisitor
    {
        public void VisitComputer(IComputer computer)
        {
            computer.Traverse(this);
        }
        public void VisitHardware(IHardware hardware)
        {
            hardware.Update();
            foreach (IHardware subHardware in hardware.SubHardware) subHardware.Accept(this);
        }
        public void VisitSensor(ISensor sensor) { }
        public void VisitParameter(IParameter parameter) { }
    }
}
