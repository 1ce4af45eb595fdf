/*
 * Static rules of the casino slot game: spin payment, the random line index, three prize tables
 * and the payout of a finished line. MakeSpin counts every spin and charges 200 coins unless the
 * spin is free, opening the coin bank when payment fails. CheckStuffLine both judges a line of
 * cells and credits the prize to PlayerItems, returning the prize type so callers can show it. The
 * counters are static fields shared by all instances.
 */
using System;

using UnityEngine;

public class CasinoGameLogic : MonoBehaviour
{
	public const int MAX_LOOSE_COUNT = 6;
	public const int LINE_COUNT = 3;
	public const int START_WINNING_COUNT = 2;
	public const int START_LOOSE_COUNT = 4;
	public const int MAX_SLOTS_NUM = 21;
	
	private const int _SPIN_PRICE = 200;
	
	static public int looseCount = 0;
	
	static public CasinoStuff.STUFF_TYPE winStuff = CasinoStuff.STUFF_TYPE.NOTHING;
	
	/// <summary>
	/// Chosen line index, 0 to 2, kept until UpdateRandomLineIndex runs again.
	/// </summary>
	static private int _randomLineNumber = 0;
	
	static private int spinsInSession = 0;
	public static int SpinsInSession
	{
		get
		{
			return spinsInSession;
		}
	}
	
	public static void UpdateRandomLineIndex()
	{
		// The cast truncates, so 2.7 becomes line 2; 3.0 (Range includes its end) becomes line 0.
		_randomLineNumber = (int) UnityEngine.Random.Range(0.0f, LINE_COUNT);
		if (_randomLineNumber >= LINE_COUNT) _randomLineNumber = 0;
	}
	
	public static int GetRandomLineIndex()
	{
		return _randomLineNumber;
	}
	
	public static int SPIN_PRICE
	{
		get
		{
			return _SPIN_PRICE;
		}
	}
	
	public static bool MakeSpin(bool isFreeSpin)
	{
		// Counted before the payment check, so a spin refused for lack of coins still adds to
		// SpinsInSession.
		spinsInSession++;
		if (isFreeSpin) return true;

		if (!PlayerItems.RemoveItem("coin", _SPIN_PRICE, null, string.Empty))
		{
			// no coins
			GUID.instance.ShowBank("coin", true, "Casino");
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Each table has 21 entries, matching MAX_SLOTS_NUM, and repeats set each prize's share. Table
	/// 1: 5 COIN_500, 4 COIN_1000, 4 RUBY_1, 3 RUBY_5, 5 NAIL_1.
	/// </summary>
	public static CasinoStuff.STUFF_TYPE[] _slotsStuff_1 = new CasinoStuff.STUFF_TYPE[]
	{
		CasinoStuff.STUFF_TYPE.COIN_500, 
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_1000, 
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.RUBY_1, 
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_5, 
		CasinoStuff.STUFF_TYPE.RUBY_5,
		CasinoStuff.STUFF_TYPE.RUBY_5,
		CasinoStuff.STUFF_TYPE.NAIL_1, 
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
	};
	public static CasinoStuff.STUFF_TYPE[] SlotsStuff_1
	{
		get
		{
			return _slotsStuff_1;
		}
	}
	/// <summary>
	/// Table 2 moves one RUBY_1 entry to COIN_1000: 5, 5, 3, 3, 5.
	/// </summary>
	public static CasinoStuff.STUFF_TYPE[] _slotsStuff_2 = new CasinoStuff.STUFF_TYPE[]
	{
		CasinoStuff.STUFF_TYPE.COIN_500, 
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_1000, 
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.COIN_1000, 
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_5, 
		CasinoStuff.STUFF_TYPE.RUBY_5,
		CasinoStuff.STUFF_TYPE.RUBY_5,
		CasinoStuff.STUFF_TYPE.NAIL_1, 
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
	};
	public static CasinoStuff.STUFF_TYPE[] SlotsStuff_2
	{
		get
		{
			return _slotsStuff_2;
		}
	}
	/// <summary>
	/// Table 3 favours small coins: 8 COIN_500, 4 COIN_1000, 3 RUBY_1, 1 RUBY_5, 5 NAIL_1.
	/// </summary>
	public static CasinoStuff.STUFF_TYPE[] _slotsStuff_3 = new CasinoStuff.STUFF_TYPE[]
	{
		CasinoStuff.STUFF_TYPE.COIN_500, 
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500, 
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_500,
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.COIN_1000, 
		CasinoStuff.STUFF_TYPE.COIN_1000,
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_1,
		CasinoStuff.STUFF_TYPE.RUBY_1, 
		CasinoStuff.STUFF_TYPE.RUBY_5,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
		CasinoStuff.STUFF_TYPE.NAIL_1,
	};
	public static CasinoStuff.STUFF_TYPE[] SlotsStuff_3
	{
		get
		{
			return _slotsStuff_3;
		}
	}
	
	public static CasinoStuff.STUFF_TYPE CheckStuffLine(CasinoStuff[] line)
	{
		int equals = 0;
		CasinoStuff.STUFF_TYPE ret = CasinoStuff.STUFF_TYPE.NOTHING;
		
		// Counts neighbouring equal pairs. With three cells, 2 means all three match; [COIN_500,
		// COIN_500, RUBY_1] gives 1 and pays nothing. Lines of fewer than two cells give 0.
		for (int i = 1; i < line.Length; i++)
		{
			if (line[i].StuffType == line[i-1].StuffType) equals++;
		}

		if (equals == 1)
		{	
			// NOTHING
		}
		
		// The payout is credited here, so calling this twice for one line pays twice. Example:
		// three RUBY_5 cells add 5 ruby, and NAIL_1 pays 1 metal.
		if (equals == 2)
		{
			// A matched type outside these cases keeps NOTHING and pays nothing.
			switch (line[0].StuffType)
			{
			case CasinoStuff.STUFF_TYPE.COIN_500:
				PlayerItems.AddItem("coin", 500, null, false, true);
				ret = CasinoStuff.STUFF_TYPE.COIN_500;
				break;
			case CasinoStuff.STUFF_TYPE.COIN_1000:
				PlayerItems.AddItem("coin", 1000, null, false, true);
				ret = CasinoStuff.STUFF_TYPE.COIN_1000;
				break;
			case CasinoStuff.STUFF_TYPE.RUBY_1:
				PlayerItems.AddItem("ruby", 1, null, false, true);
				ret = CasinoStuff.STUFF_TYPE.RUBY_1;
				break;
			case CasinoStuff.STUFF_TYPE.RUBY_5:
				PlayerItems.AddItem("ruby", 5, null, false, true);
				ret = CasinoStuff.STUFF_TYPE.RUBY_5;
				break;
			case CasinoStuff.STUFF_TYPE.NAIL_1:
				PlayerItems.AddItem("metal", 1, null, false, true);
				ret = CasinoStuff.STUFF_TYPE.NAIL_1;
				break;
			}
		}
		
		return ret;
	}
}
