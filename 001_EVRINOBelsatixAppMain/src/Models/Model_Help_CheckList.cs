/*
 * One checklist entry, holding only an id and a date.
 */
namespace EVRINO.Belsatix.App.Main.Models;

public class Model_Help_CheckList
{
    public int ID { get; set; }
    public DateTime Date { get; set; }


}
