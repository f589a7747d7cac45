namespace EVRINO.Belsatix.Business_Deinstaller
{
    /// <summary>
    /// Console start of the deinstaller: removes the program for the current user and prints each
    /// phase and each step done.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            BelsaTix_Deinstaller.UninstallBegin += (o, e) => Console.WriteLine("Удаление начато");
            BelsaTix_Deinstaller.PhaseChanged += (o, e) => Console.WriteLine($"{e.PhaseName} {e.PhaseMessage}");
            BelsaTix_Deinstaller.ActionDone += (o, e) => Console.WriteLine($"  {e.ActionName} {e.ActionMessage}");
            BelsaTix_Deinstaller.UninstallEnd += (o, e) => Console.WriteLine("Удаление завершено");

            BelsaTix_Deinstaller.Uninstall();
        }
    }
}
