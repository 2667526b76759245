/// <summary>
/// Gets each event it subscribed to through Events, with that event's payload.
/// </summary>
public interface EventListener
{
	void OnEvent(EventName ev, object data);
}
