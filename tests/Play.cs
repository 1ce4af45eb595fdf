using System.IO;
using System.Linq;
using Xunit;

// The game keeps its state in statics, as Unity scripts do: one host at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host as a player would, on a save file of the test's own.</summary>
public static class Play
{
	/// <summary>A new farm (level 1, the tutorial runs) when level is 0; otherwise a player of that level past the
	/// tutorial, holding items ("name:count,...").</summary>
	public static GameHost Start(int level = 0, string items = "coin:500,ruby:20,wheat:10,corn:10,feed_bee:5,icon_pick:2,icon_saw:2,glass:5,bricks:5")
	{
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, level == 0 ? "{}" : Save(level, items));
		return Boot(prefs);
	}

	/// <summary>Starts the host on a save; the special offer that greets a farm past the tutorial is closed.</summary>
	public static GameHost Boot(string prefs)
	{
		GameHost h = new GameHost(prefs);
		SpecialOffer.hideOffer();
		return h;
	}

	static string Save(int level, string items)
	{
		int[] exp = { 0, 0, 40, 90, 180, 300, 450, 650, 900, 1200, 1600, 2100, 2700, 3400, 4200, 5100 };
		string list = string.Join(",", items.Split(',').Select(i => "{\\\"type\\\":\\\"" + i.Split(':')[0] + "\\\",\\\"count\\\":" + i.Split(':')[1] + "}"));
		// past the tutorial: the villas stand repaired, the bakery's first baking and the bee's honey are collected
		string villas = "[{'sectionNumber':0,'entities':[{'asset':'v_mexico','state':'lvl_1','timer':'-1'},{'asset':'v_antique','state':'lvl_1','timer':'-1'}]}]";
		string farm = "[{'asset':'bakery','ID':1004,'X':-2,'Z':2},{'asset':'bee','ID':1006,'X':2.5,'Z':2.5,'p_id':1005}]";
		return "{\"profile\":\"{\\\"experience\\\":" + exp[level] + ",\\\"level\\\":" + level + "}\",\"items\":\"[" + list + "]\",\"sections\":\""
			+ villas.Replace("'", "\\\"") + "\",\"entities\":\"" + farm.Replace("'", "\\\"") + "\"}";
	}

	/// <summary>Quits (saving) and starts again on the same save.</summary>
	public static GameHost Restart(GameHost host)
	{
		host.Do("quit");
		return Boot(host.PrefsFile);
	}
}
