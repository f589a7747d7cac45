using System;
using System.Reflection.Metadata;
using System.Transactions;
using WixToolset.BootstrapperApplicationApi;

namespace belsaTixWPF_Installer.Models.State
{
    public class DetectPhaseCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// The follow-up action is fixed at construction and cannot change afterwards.
        /// </summary>
        public DetectPhaseCompleteEventArgs(LaunchAction followupAction) => FollowupAction = followupAction;
        public LaunchAction FollowupAction { get; }
    }

    /// <summary>
    /// Provides support for working with Win32 (LastError) and HRESULT (COM) errors.
    /// </summary>
    public static class Helper_Error
    {
        /// <summary>
        /// This is the plain Win32 code. Values that arrive as an HRESULT must be compared with
        /// CancelHResult instead.
        /// </summary>
        public const int CancelCode = 0x4C7;                           //  1223 ERROR_CANCELLED: The operation was canceled by the user.
        public const int CancelHResult = unchecked((int)0x800704C7);   // -2147023294 HRESULT_FROM_WIN32(ERROR_CANCELLED)

        /// <summary>
        /// Hresult of S_OK (0) is success. The negative range is failure. The positive range is not defined.
        /// </summary>
        public static bool HResultIsFailure(int hResult) => (hResult < 0);

        /// <summary>
        /// Interprets the HRESULT as a Win32 error code.
        /// </summary>
        public static int HResultToWin32(int hResult)
        {
            var win32Code = hResult;

            // Only HRESULTs that wrap a Win32 code (high bits 0x8007) are reduced to their low 16
            // bits, e.g. 0x800704C7 becomes 0x4C7 (1223). Any other value is returned unchanged.
            // The long mask also works for negative ints, because they sign-extend before the AND.
            if ((win32Code & 0xFFFF0000L) == 0x80070000L)
                win32Code &= 0x0000FFFF;

            return win32Code;
        }

        /// <summary>
        /// Transforms a hResult into a string suitable for log.
        /// </summary>
        public static string HResultToMessage(int hResult)
        {
            // Zero is S_OK. Positive values are not failures and are printed as "Result 1 (0x1)".
            if (hResult == 0)
                return "OK";
            else if (Helper_Error.HResultIsFailure(hResult))
            {
                // Win32Exception looks up the system text for the code, giving output such as
                // "0x800704C7 " followed by that text.
                var message = new System.ComponentModel.Win32Exception(hResult).Message;
                return $"0x{hResult:X} {message}";
            }
            else
                return $"Result {hResult} (0x{hResult:X})";
        }
    }
    /// <summary>
    /// Thrown when an variable that was expected to be set in the bootstrapper,
    /// could not be found.
    /// </summary>
    public class InstallerVariableNotFoundException : Exception
    {
        public InstallerVariableNotFoundException(string variableName)
            : base($"The installer variable \"{variableName}\" could not be found.") { }
        public InstallerVariableNotFoundException(string variableName, Exception innerException)
            : base($"The installer variable \"{variableName}\" could not be found.", innerException) { }
    }

    /// <summary>
    /// Common exception to wrap phase failures that weren't user cancellations.
    /// </summary>
    public class PhaseException : Exception
    {
        /// <summary>
        /// Keeps the inner HResult, so a wrapped failure can still be compared by code, e.g.
        /// against CancelHResult.
        /// </summary>
        public PhaseException(Exception innerException)
            : base(innerException.Message, innerException) => HResult = innerException.HResult;
    }

    /// <summary>
    /// Description of the current bundle.
    /// </summary>
    public enum BundleStatus
    {
        /// <summary>
        /// Bundle installed status is not yet determined, it probably requires a detect to find out.
        /// </summary>
        Unknown,

        /// <summary>
        /// This version of the bundle is not installed.
        /// </summary>
        NotInstalled,

        /// <summary>
        /// A previous version of this bundle is installed.
        /// </summary>
        OlderInstalled,

        /// <summary>
        /// This exact version of the bundle is installed.
        /// </summary>
        Current,

        /// <summary>
        /// A newer version of this bundle is installed.
        /// </summary>
        NewerInstalled
    }
    /// <summary>
    /// State the bootstrapper application can be in.
    /// </summary>
    public enum BaStatus
    {
        /// <summary>
        /// The bootstrapper application is initializing prior to detection.
        /// </summary>
        Initializing,

        /// <summary>
        /// A sequence of detection events are occurring.
        /// </summary>
        Detecting,

        /// <summary>
        /// Waiting for the user to request the planning of an action.
        /// </summary>
        Waiting,

        /// <summary>
        /// A sequence of planning events are occurring.
        /// </summary>
        Planning,

        /// <summary>
        /// A sequence of applying events are occurring.
        /// </summary>
        Applying,

        /// <summary>
        /// The bootstrap application has completed applying.
        /// </summary>
        Applied,
        Cancelled,
        Failed
    }

    /// <summary>
    /// Constants for common variables.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// These are WiX built-in bundle variables read through the engine, so the names must match
        /// exactly.
        /// </summary>
        public const string BundleLogName = "WixBundleLog";
        public const string VersionVariable = "WixBundleVersion";
        public const string BundleNameVariable = "WixBundleName";

        public const string RebootMessage = "This machine has other pending updates that require a reboot before the app can be installed. Please restart, then try installing again.";
        public const string Line = "========================================================================================";
    }

    /// <summary>
    /// State of the current run, shared through the Model: where the bootstrapper application is,
    /// what detect found, and the HRESULT the run ends with.
    /// </summary>
    public class StateService
    {
        public BaStatus BaStatus { get; set; } = BaStatus.Initializing;
        public BundleStatus BundleStatus { get; set; } = BundleStatus.Unknown;
        public int PhaseResult { get; set; }
    }

    /// <summary>
    /// Detection State of particular package or feature or the bundle itself.
    /// </summary>
    public enum DetectionState
    {
        /// <summary>
        /// Unknown comes first, so a default-initialised value means not yet detected.
        /// </summary>
        Unknown,
        Absent,
        Present
    }
}
