// The HUD icon that pulses when a flying item reaches it.
public class StoreIcon : PulseIcon
{
	private static StoreIcon instance;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	public static void DoTween()
	{
		Pulse(instance);
	}
}
