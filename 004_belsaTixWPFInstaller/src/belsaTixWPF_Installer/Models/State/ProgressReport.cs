/*
 * Carries one progress update: a message, a package name and an integer progress value.
 */
using System;

namespace belsaTixWPF_Installer.Models.State
{
    public class ProgressReport
    {
        public string Message { get; set; }
        public string PackageName { get; set; }
        public int Progress { get; set; }
    }
}
