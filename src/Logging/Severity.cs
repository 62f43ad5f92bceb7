namespace App.Logging
{
    /// <summary>
    /// How serious a log entry is.
    /// </summary>
    public enum Severity
    {
        Nominal,
        Warning,
        Error
    }
}
