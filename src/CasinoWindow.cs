using UnityEngine;

/// <summary>
/// Slot machine: three reels of three symbols, each row a pay line. A paid spin stops every reel
/// at a random place of its strip; after MAX_LOOSE_COUNT losing spins the random line is made a
/// win.
/// </summary>
public class CasinoWindow : GUIWindow
{
	public CasinoStuff[] reel1;
	public CasinoStuff[] reel2;
	public CasinoStuff[] reel3;
	public ButtonClick spinButton;
	public UILabel priceLabel;
	public UILabel resultLabel;

	protected override void Awake()
	{
		base.Awake();
		spinButton.clickAction = Spin;
	}

	protected override void Prepare()
	{
		base.Prepare();
		priceLabel.text = CasinoGameLogic.SPIN_PRICE.ToString();
		resultLabel.text = string.Empty;
	}

	void Fill(CasinoStuff[] reel, CasinoStuff.STUFF_TYPE[] strip)
	{
		int stop = Random.Range(0, strip.Length);
		for (int i = 0; i < reel.Length; i++)
			reel[i].StuffType = strip[(stop + i) % strip.Length];
	}

	void Spin()
	{
		if (!CasinoGameLogic.MakeSpin(false))
			return;
		Fill(reel1, CasinoGameLogic.SlotsStuff_1);
		Fill(reel2, CasinoGameLogic.SlotsStuff_2);
		Fill(reel3, CasinoGameLogic.SlotsStuff_3);
		if (CasinoGameLogic.looseCount >= CasinoGameLogic.MAX_LOOSE_COUNT)
		{
			CasinoGameLogic.UpdateRandomLineIndex();
			int line = CasinoGameLogic.GetRandomLineIndex();
			reel2[line].StuffType = reel3[line].StuffType = reel1[line].StuffType;
		}
		CasinoStuff.STUFF_TYPE win = CasinoStuff.STUFF_TYPE.NOTHING;
		for (int line = 0; line < CasinoGameLogic.LINE_COUNT; line++)
		{
			CasinoStuff.STUFF_TYPE t = CasinoGameLogic.CheckStuffLine(new CasinoStuff[] { reel1[line], reel2[line], reel3[line] });
			if (t != CasinoStuff.STUFF_TYPE.NOTHING)
				win = t;
		}
		CasinoGameLogic.winStuff = win;
		CasinoGameLogic.looseCount = win == CasinoStuff.STUFF_TYPE.NOTHING ? CasinoGameLogic.looseCount + 1 : 0;
		resultLabel.text = Language.GetValue(win == CasinoStuff.STUFF_TYPE.NOTHING ? "CASINO_LOOSE" : "CASINO_" + win);
	}
}
