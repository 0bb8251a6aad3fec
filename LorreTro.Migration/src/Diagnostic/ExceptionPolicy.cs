using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using LorreTro.Migration.Diagnostic.Logging;

namespace LorreTro.Migration.Diagnostic.ExceptionHandling
{
	/// <summary>
	/// One place that decides what an exception means: every exception is logged, and only the
	/// fatal ones must be rethrown by a handler.
	/// </summary>
	public static class ExceptionPolicy
	{
		const string loggingCategory = "Exceptions";

		/// <summary>
		/// Logs the exception and throws it, keeping the stack of one that was already thrown.
		/// </summary>
		public static void RaiseException(Exception exception)
		{
			Logger.Write(exception.ToString(), loggingCategory, TraceEventType.Error);
			ExceptionDispatchInfo.Capture(exception).Throw();
		}

		/// <summary>
		/// Logs the exception; true means the caller must rethrow it.
		/// </summary>
		public static bool HandleException(Exception exception)
		{
			bool isFatal = exception is OutOfMemoryException || exception is StackOverflowException ||
				exception is ThreadAbortException || exception is AccessViolationException;
			Logger.Write(exception.ToString(), loggingCategory, isFatal ? TraceEventType.Critical : TraceEventType.Warning);
			return isFatal;
		}
	}
}
