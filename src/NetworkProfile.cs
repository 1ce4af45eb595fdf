/// <summary>
/// State of the farm load. Profile sets loading when it starts; Entities clears it when the farm is
/// in place.
/// </summary>
public static class NetworkProfile {
	public static bool loading;
}
