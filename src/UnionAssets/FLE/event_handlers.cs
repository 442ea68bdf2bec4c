/*
 * Two callback signatures: one with no arguments, one receiving a CEvent.
 */
namespace UnionAssets.FLE {
	public delegate void EventHandlerFunction();
	public delegate void DataEventHandlerFunction(CEvent e);
}
