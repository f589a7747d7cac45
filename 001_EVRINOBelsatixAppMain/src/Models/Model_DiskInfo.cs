/*
 * Holds one disk's state, device kind, name and type, capacity and total memory, and write and
 * read speeds, all set through the constructor.
 */
using EVRINO.Belsatix.App.Main.Models.Models_Enums;


namespace EVRINO.Belsatix.App.Main.Models;

public class Model_DiskInfo
{
    public EState Prop_State { get; set; }
    public string Name { get; set; }
    public string Prop_Type { get; set; }
    public EDevices Prop_Devices { get; set; }
    public string Prop_DiskName { get; set; }        
    public double Prop_CapacityMemory { get; set; }
    public double Prop_TotalMemory { get; set; }
    public double Prop_WriteSpeed { get; set; }
    public double Prop_ReadSpeed { get; set; } 


    /// <summary>
    /// The parameter order differs from the property order: disk name comes before device kind, and
    /// type comes after it. Positional callers must follow this signature.
    /// </summary>
    public Model_DiskInfo(EState prop_State, string name, string prop_DiskName, EDevices prop_Devices, string prop_Type, double prop_CapacityMemory, double prop_TotalMemory, double prop_WriteSpeed, double prop_ReadSpeed)
    {
        Prop_State = prop_State;
        Name = name;
        Prop_DiskName = prop_DiskName;
        Prop_Devices = prop_Devices;
        Prop_Type = prop_Type;
        Prop_CapacityMemory = prop_CapacityMemory;
        Prop_TotalMemory = prop_TotalMemory;
        Prop_WriteSpeed = prop_WriteSpeed;
        Prop_ReadSpeed = prop_ReadSpeed;
    }
}
