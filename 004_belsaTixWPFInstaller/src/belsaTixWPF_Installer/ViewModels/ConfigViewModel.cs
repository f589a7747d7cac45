/*
 * Exposes named bundle engine variables as string properties, all read and written through the
 * shared Model's Engine. Each getter checks ContainsVariable first and returns string.Empty when
 * the variable is absent. Most getters write a Verbose log line only when the variable is found.
 * Setters write straight to the engine and raise no change notification, so listeners are not told
 * when a value is set. The WixBundle properties are read-only. InstallFolderPath works differently
 * from the rest: it builds a path under the user's AppData folder from the stored folder name.
 */
using belsaTixWPF_Installer.Models;
using belsaTixWPF_Installer.ViewModels.Util;
using Microsoft.Win32;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.ViewModels
{
    public class ConfigViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared model: its Engine holds every variable these properties touch, and its Log
        /// receives the Verbose trace lines.
        /// </summary>
        private readonly Model _model;
        public ConfigViewModel(Model model)
        {
            _model = model;
        }

        /// <summary>
        /// Pattern shared by the properties below: the ContainsVariable guard returns string.Empty
        /// for a missing variable, so callers cannot tell a missing variable from one that was set
        /// to an empty string.
        /// </summary>
        public string IsUnInstalling
        {
            get
            {
                if (_model.Engine.ContainsVariable("IsUnInstalling"))
                {
                    // A log line is written only when the variable is found, so absent variables
                    // leave no trace in the log.
                    _model.Log.Write("IsUnInstalling was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("IsUnInstalling");
                }
                else return string.Empty;
            }
            // Passes false as the formatted argument, so the value is stored as a plain string,
            // and no property-changed notification is raised.
            set => _model.Engine.SetVariableString("IsUnInstalling", value, false);
        }

        public string UReinstalling
        {
            get
            {
                if (_model.Engine.ContainsVariable("UReinstalling"))
                {
                    _model.Log.Write("UReinstalling was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("UReinstalling");
                }
                else return string.Empty;
            }
            set => _model.Engine.SetVariableString("UReinstalling", value, false);
        }

        public string FullDelete
        {
            get
            {
                if (_model.Engine.ContainsVariable("FullDelete"))
                {
                    _model.Log.Write("FullDelete was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("FullDelete");
                }
                else return string.Empty;
            }
            set => _model.Engine.SetVariableString("FullDelete", value, false);
        }

        /// <summary>
        /// The three shortcut properties follow the same read-if-present, write-through pattern;
        /// values stay strings, so any flag meaning is left to whoever reads the engine variable.
        /// </summary>
        public string ShortcutStartup
        {
            get
            {
                if (_model.Engine.ContainsVariable("ShortcutStartup"))
                {
                    _model.Log.Write("ShortcutStartup was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("ShortcutStartup");
                }
                else return string.Empty;
            }
            set => _model.Engine.SetVariableString("ShortcutStartup", value, false);
        }

        public string ShortcutDesktop
        {
            get
            {
                if (_model.Engine.ContainsVariable("ShortcutDesktop"))
                {
                    _model.Log.Write("ShortcutDesktop was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("ShortcutDesktop");
                }
                else return string.Empty;
            }
            set => _model.Engine.SetVariableString("ShortcutDesktop", value, false);
        }

        public string ShortcutMenu
        {
            get
            {
                if (_model.Engine.ContainsVariable("ShortcutMenu"))
                {
                    _model.Log.Write("ShortcutMenu was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("ShortcutMenu");
                }
                else return string.Empty;
            }
            set => _model.Engine.SetVariableString("ShortcutMenu", value, false);
        }

        /// <summary>
        /// Like IsUnInstalling, this is a plain string round-trip; nothing here keeps it consistent
        /// with the other mode variables.
        /// </summary>
        public string IsInstalling
        {
            get
            {
                if (_model.Engine.ContainsVariable("IsInstalling"))
                {
                    _model.Log.Write("IsInstalling was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("IsInstalling");
                }
                else return string.Empty;
            }
            set => _model.Engine.SetVariableString("IsInstalling", value, false);
        }

        /// <summary>
        /// The WixBundle properties have no setter, so they only read engine variables and return
        /// string.Empty when one is not defined.
        /// </summary>
        public string WixBundleOriginalSource

        {
            get
            {
                if (_model.Engine.ContainsVariable("WixBundleOriginalSource"))
                {
                    _model.Log.Write("WixBundleOriginalSource was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("WixBundleOriginalSource");
                }
                else return string.Empty;
            }
        }

        public string WixBundleOriginalSourceFolder
        {
            get
            {
                if (_model.Engine.ContainsVariable("WixBundleOriginalSourceFolder"))
                {
                    _model.Log.Write("WixBundleOriginalSourceFolder was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("WixBundleOriginalSourceFolder");
                }
                else return string.Empty;
            }
        }

        public string WixBundleExecutePackageCacheFolder
        {
            get
            {
                if (_model.Engine.ContainsVariable("WixBundleExecutePackageCacheFolder"))
                {
                    _model.Log.Write("WixBundleExecutePackageCacheFolder was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("WixBundleExecutePackageCacheFolder");
                }
                else return string.Empty;
            }
        }
        public string WixBundleDirectoryLayout
        {
            get
            {
                if (_model.Engine.ContainsVariable("WixBundleDirectoryLayout"))
                {
                    _model.Log.Write("WixBundleDirectoryLayout was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("WixBundleDirectoryLayout");
                }
                else return string.Empty;
            }
        }
        public string WixBundleLastUsedSource
        {
            get
            {
                if (_model.Engine.ContainsVariable("WixBundleLastUsedSource"))
                {
                    _model.Log.Write("WixBundleLastUsedSource was found", false, LogLevel.Verbose);
                    return _model.Engine.GetVariableString("WixBundleLastUsedSource");
                }
                else return string.Empty;
            }
        }
        /// <summary>
        /// Backed by the engine variable InstallFolder, not by a variable with the property's own
        /// name, and unlike the other getters it writes no log line.
        /// </summary>
        public string InstallFolderPath
        {
            get
            {
                if (_model.Engine.ContainsVariable("InstallFolder"))
                {
                    // Joins the expanded AppData path and the stored name with a backslash; for
                    // example, InstallFolder set to MyApp reads back as <AppData>\MyApp. If
                    // %AppData% is undefined, ExpandEnvironmentVariables leaves the text
                    // unchanged.
                    return Environment.ExpandEnvironmentVariables("%AppData%") + "\\" + _model.Engine.GetVariableString("InstallFolder");
                }
                else
                    return string.Empty;
            }
            // Stores the value exactly as given, without the AppData prefix, so the value read
            // back after a set differs from what was assigned.
            set => _model.Engine.SetVariableString("InstallFolder", value, false);
        }

        public void AfterDetect()
        {

        }
    }
}
