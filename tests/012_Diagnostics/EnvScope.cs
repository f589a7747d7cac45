namespace EVRINO.Belsatix.Tests.Diagnostics;

/// <summary>
/// Sets environment variables for one test and puts the old values back. Tests that use it share
/// the "Process environment" collection, so they never run at the same time.
/// </summary>
internal sealed class EnvScope : IDisposable
{
    private readonly Dictionary<string, string?> _old = [];

    public EnvScope Set(string name, string? value)
    {
        _old.TryAdd(name, Environment.GetEnvironmentVariable(name));
        Environment.SetEnvironmentVariable(name, value);
        return this;
    }

    public void Dispose()
    {
        foreach (var (name, value) in _old) Environment.SetEnvironmentVariable(name, value);
    }
}
