using EVRINO.Belsatix.OsParams_Hardware;

namespace EVRINO.Belsatix.Tests.OsParams_Hardware;

public class HardwaresTests
{
    /// <summary>
    /// Over the driverless stand-in there is no device: no readings and no CPU temperature
    /// (Timer_Os then shows its 50 default), and closing works.
    /// </summary>
    [Fact]
    public void Hardwares_opens_reads_nothing_without_a_driver_and_closes()
    {
        var hardwares = new Hardwares();

        Assert.Empty(hardwares.Prop_Temps);
        Assert.Empty(hardwares.Prop_Speeds);
        Assert.Null(hardwares.GetCpuTemperature().temp);

        hardwares.Dispose();
    }
}
