/// <summary>
/// Something listeners can register with by event type and that can send events to them.
/// </summary>
public interface IEventDispatcher
{
	void addEventListener(string type, CallBack func);

	bool dispatchEvent(DMEvent evt);

	bool removeEventListener(string type, CallBack func);
}
