/*
 * Holds one attachment's file name, its content as text, and an image flag.
 */
namespace EVRINO.Belsatix.App.Main.Models;

public class Model_Ai_Attachment
{
    public string? FileName { get; set; } = null;
    public bool Flag_IsImage { get; set; }
    public string? FileContent { get; set; } = null;
}
