// Stand-in for the message-box plug-in's event class, which DataEventHandlerFunction takes.
namespace UnionAssets.FLE
{
	public class CEvent
	{
	}
}
