/*
 * One VPN exception entry with an id, a nullable address and a date.
 */
namespace EVRINO.Belsatix.App.Main.Models;

public class Model_ExceptionVPN
{
	public int Id { get; set; }
	public string? Adress { get; set; } = null;
	public DateTime Date { get; set; }
}
