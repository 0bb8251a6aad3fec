/*
 * Formats trace messages with the invariant culture and writes them to the logger under the
 * ConversionEngine category at the chosen severity.
 */
using System.Diagnostics;
using System.Globalization;

using LorreTro.Migration.Diagnostic.Logging;

namespace LorreTro.Migration
{
	static class Tracer
	{
		const string loggingCategory = "ConversionEngine";

		/// <summary>
		/// Every message goes through string.Format even when no args are given, so braces in the
		/// first argument are read as format placeholders.
		/// </summary>
		public static void TraceVerbose(string format, params object[] args)
		{
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), TraceEventType.Verbose);
		}
		public static void TraceInformation(string format, params object[] args)
		{
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), TraceEventType.Information);
		}
		public static void TraceWarning(string format, params object[] args)
		{
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), TraceEventType.Warning);
		}
		public static void TraceError(string format, params object[] args)
		{
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), TraceEventType.Error);
		}

		private static void TraceMessage( string message, TraceEventType severity)
		{
			Logger.Write( message, loggingCategory, severity);
		}
	}
}
