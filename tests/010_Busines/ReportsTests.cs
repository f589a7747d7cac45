using Newtonsoft.Json;
using EVRINO.Belsatix.Busines;
using EVRINO.Belsatix.Busines.Definitions;
using EVRINO.Belsatix.Busines.Definitions.Corrections;
using EVRINO.Belsatix.Common.Enums;
using EVRINO.Belsatix.Tests.Database;

namespace EVRINO.Belsatix.Tests.Busines;

[Collection("AppConfig.ConnectionString")]
public class ReportsTests
{
    [Fact]
    public void Each_report_kind_is_read_back_under_the_names_the_pages_open_it_by()
    {
        using var db = new TempDatabases();
        var reports = new EVRINO.Belsatix.Busines.Reports();
        Assert.True(reports.ReportAdd_Diagnostic(new CDiagnostic_Result { Registry_Errors = ["diag"] }));
        Assert.True(reports.ReportAdd_Correction(new CCorrection_Report { List_Registry_Deleted = ["corr"] }));
        Assert.True(reports.ReportAdd_Full(new CFull_Report { Cpu_Name = "full" }));

        var list = new EVRINO.Belsatix.Busines.Reports().GetList();
        Assert.Equal(3, list.Count);

        var diag = Assert.Single(list, r => r.ReportTypeID == EReportType.Diagnostic);
        Assert.Equal(["diag"], JsonConvert.DeserializeObject<CDiagnostic_Result>(diag.Json_Data)!.Registry_Errors!);

        var corr = Assert.Single(list, r => r.ReportTypeID == EReportType.CorrectionFull);
        Assert.Equal(["corr"], JsonConvert.DeserializeObject<CCorrection_Report>(corr.Json_Data)!.List_Registry_Deleted);

        var full = Assert.Single(list, r => r.ReportTypeID == EReportType.Full);
        Assert.Equal("full", JsonConvert.DeserializeObject<CFull_Report>(full.Json_Data)!.Cpu_Name);
    }

    [Fact]
    public void A_talk_image_is_read_back_with_the_json_text_it_was_added_with()
    {
        using var db = new TempDatabases();
        Assert.True(new Talks_Images().ImageAdd(new CTalk_Images { ID = 7, Json_Data = "{\"a\":1}" }));

        Assert.Equal("{\"a\":1}", new Talks_Images().Get(7)!.Json_Data);
    }
}
