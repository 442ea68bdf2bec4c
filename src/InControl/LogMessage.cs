/*
 * Bundles a log message's text with its severity in one value.
 */
namespace InControl
{
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
