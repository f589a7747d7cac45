namespace EVRINO.Belsatix.App.Main.Models;

// Модель различных переменных устройства
public class Model_Device
{
}
