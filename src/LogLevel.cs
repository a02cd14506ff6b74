/// <summary>
/// A log level for native SDKs
/// </summary>
public enum LogLevel
{
	/// <summary>
	/// Verbosity rises from 0, which logs nothing, to 3, which logs everything.
	/// </summary>
	None = 0,
	ErrorsAndInitialisation = 1,
	Warnings = 2,
	All = 3,
	Info = ErrorsAndInitialisation,
	Warning = Warnings,
	Verbose = All
}
