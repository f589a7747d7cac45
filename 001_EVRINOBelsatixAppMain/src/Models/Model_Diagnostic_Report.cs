/*
 * Plain data for one diagnostic report entry. Count and Text are strings, and List_Datas starts as
 * an empty list.
 */
namespace EVRINO.Belsatix.App.Main.Models;

public class Model_Diagnostic_Report
{
    public string Unit { get; set; }
    public string Count { get; set; } = null;
    public string Text { get; set; } = null;
    public List<string> List_Datas { get; set; } = new List<string>();
    public bool IsVisible { get; set; }
}
