// The HUD icon that pulses when a flying item reaches it.
public class ExpIcon : PulseIcon
{
	private static ExpIcon instance;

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
