using System.ComponentModel.DataAnnotations.Schema;

namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>Модель ИИ: Step_4 - после того как выбрана ост группа будет выбор моделий ИИ</summary>
public class Model_AiModels
{
    public int ID { get; set; }
    public string Company { get; set; }
    public string AiModelName { get; set; }
    public string Description_RU { get; set; }
    public string Description_EN { get; set; }
    /// <summary>
    /// These three flags tell whether the model can read images, read files or create images.
    /// </summary>
    public bool Flag_Image_Read { get; set; }
    public bool Flag_File_Read { get; set; }
    public bool Flag_Image_Create { get; set; }
}
