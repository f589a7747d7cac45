namespace EVRINO.Belsatix.Common.Enums
{
    /// <summary>
    /// Kind of a local report, stored as its number. The result and full names are the same
    /// kinds as the ones reports are written under.
    /// </summary>
    public enum EReportType
    {
        Diagnostic = 1,
        Correction = 2,
        Full = 3,
        DiagnosticResult = Diagnostic,
        CorrectionResult = Correction,
        CorrectionFull = Correction,
    }
}
