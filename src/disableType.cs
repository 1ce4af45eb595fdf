/// <summary>
/// Plain data record pairing a disType value with a name and a count.
/// </summary>
public class disableType
{
	public disType type;
	public string name;
	public int count;
}
