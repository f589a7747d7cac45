using System.Windows;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer
{
    public partial class App : Application
    {
    }
}
