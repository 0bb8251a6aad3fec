using System.Diagnostics;

namespace LorreTro.Migration.Diagnostic.Logging
{
	/// <summary>
	/// Writes to the trace listeners, one line a message, prefixed with its category and severity.
	/// </summary>
	public static class Logger
	{
		public static void Write(string message, string category, TraceEventType severity)
		{
			Trace.WriteLine(string.Format("{0}: {1}", severity, message), category);
		}
	}
}
