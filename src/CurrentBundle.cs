/// <summary>
/// The application's bundle identifier (store page of the rate button).
/// </summary>
public static class CurrentBundle {
	public const string identifier = "com.company.farm";
}
