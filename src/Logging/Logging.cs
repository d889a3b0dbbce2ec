using System.Diagnostics;

namespace Logging
{
	/// <summary>
	/// Writes one line per call to the trace listeners.
	/// </summary>
	public static class Logging
	{
		public static void Debug(string message, string location, string detail)
		{
			Trace.WriteLine("DEBUG " + location + " " + message + " " + detail);
		}

		public static void Error(string message, string location, string detail)
		{
			Trace.WriteLine("ERROR " + location + " " + message + " " + detail);
		}
	}
}
