// Stand-in for the WiX bootstrapper API's event arguments (the package is not served): the
// arguments of the engine events the installer subscribes to.
namespace WixToolset.BootstrapperApplicationApi
{
    public class CreateEventArgs : EventArgs
    {
        public CreateEventArgs(IEngine engine, IBootstrapperCommand command)
        {
            Engine = engine;
            Command = command;
        }
        public IEngine Engine { get; }
        public IBootstrapperCommand Command { get; }
    }

    public class DetectBeginEventArgs : EventArgs
    {
        public DetectBeginEventArgs(bool installed) => Installed = installed;
        /// <summary>This bundle is registered on the machine.</summary>
        public bool Installed { get; }
    }

    /// <summary>Another bundle of this bundle's upgrade family is on the machine.</summary>
    public class DetectRelatedBundleEventArgs : EventArgs
    {
        public DetectRelatedBundleEventArgs(string productCode, string version)
        {
            ProductCode = productCode;
            Version = version;
        }
        public string ProductCode { get; }
        public string Version { get; }
    }

    /// <summary>Status is an HRESULT: 0 or more is success.</summary>
    public class DetectCompleteEventArgs : EventArgs
    {
        public DetectCompleteEventArgs(int status) => Status = status;
        public int Status { get; }
    }

    public class PlanCompleteEventArgs : EventArgs
    {
        public PlanCompleteEventArgs(int status) => Status = status;
        public int Status { get; }
    }

    /// <summary>A handler that sets Cancel stops the apply after this step.</summary>
    public class ExecuteProgressEventArgs : EventArgs
    {
        public ExecuteProgressEventArgs(string packageId, int progressPercentage, int overallPercentage)
        {
            PackageId = packageId;
            ProgressPercentage = progressPercentage;
            OverallPercentage = overallPercentage;
        }
        public string PackageId { get; }
        public int ProgressPercentage { get; }
        public int OverallPercentage { get; }
        public bool Cancel { get; set; }
    }

    public class ApplyCompleteEventArgs : EventArgs
    {
        public ApplyCompleteEventArgs(int status) => Status = status;
        public int Status { get; }
    }
}
