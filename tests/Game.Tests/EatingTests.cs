/*
 * Checks what eating a treat does to the game's static counters: score, combo, coins, lives,
 * power-mode flags and the time-attack clock. Every test begins with Scene.Reset and Scene.Game
 * and runs a frame before the first treat is eaten, then feeds treats to the returned EatCandy
 * through Scene.Eat. Because the counters are static, each test seeds the fields it depends on,
 * and the coin test puts TutorialManager.currentState back to 0 at its end.
 */
using UnityEngine;
using Xunit;

public class EatingTests
{
	[Fact]
	public void EatingTreatsScoresCombosAndPutsThemAway()
	{
		Scene.Reset();
		EatCandy mouth = Scene.Game();
		Candy yellow = Scene.Treat(CandyTypeTable.CandyYellow);
		Candy bad = Scene.Treat(CandyTypeTable.CandyBad1);
		Scene.Frames(1);

		Scene.Eat(mouth, yellow);
		Assert.Equal(1, EatCandy.score);
		Assert.Equal(1, EatCandy.comboNumber);

		// A bad treat drops the combo to zero but takes back no score.
		Scene.Eat(mouth, bad);
		Assert.Equal(0, EatCandy.comboNumber);
		Assert.Equal(1, EatCandy.score);

		// Six frames are still too few for the eaten treat to be put away; 0.2 seconds more are
		// enough for both treats.
		Scene.Frames(6);
		Assert.True(yellow.gameObject.activeSelf);
		Scene.Seconds(0.2f);
		Assert.False(yellow.gameObject.activeSelf);
		Assert.False(bad.gameObject.activeSelf);
	}

	/// <summary>
	/// Spawns a fresh treat of the given type and feeds it straight to the mouth, for tests that
	/// need no handle on the treat.
	/// </summary>
	static void Eat(EatCandy mouth, CandyTypeTable type) { Scene.Eat(mouth, Scene.Treat(type)); }

	[Fact]
	public void ScoreFollowsTheComboMultiplierAndCoinsFollowTheTreat()
	{
		Scene.Reset();
		EatCandy mouth = Scene.Game();
		Scene.Frames(1);
		(int combo, CandyTypeTable type, int score, int coins)[] meals =
		{
			(5, CandyTypeTable.CandyYellow, 2, 1), (19, CandyTypeTable.CandyOrange, 8, 4),
			(99, CandyTypeTable.CandyOrangeMore, 15, 5), (119, CandyTypeTable.CandyYellowMore, 55, 10),
		};
		// Score and coins are running totals, so the rows add 2, 6, 7 and 40 points and 1, 3, 1
		// and 5 coins: a yellow treat at combo 5 gains 2 points, a yellow-more treat at combo 119
		// gains 40.
		foreach (var m in meals)
		{
			// The combo is written before each meal so the row, not the meals before it, chooses
			// the multiplier.
			EatCandy.comboNumber = m.combo;
			Eat(mouth, m.type);
			Assert.Equal((m.score, m.coins), (EatCandy.score, EatCandy.mCoin));
		}
		// With eatByTongue set, a yellow treat still pays its coin, 10 to 11, but the score stays
		// at 55.
		Tongue.eatByTongue = true;
		Eat(mouth, CandyTypeTable.CandyYellow);
		Assert.Equal((55, 11), (EatCandy.score, EatCandy.mCoin));

		// Under modeGame 2 a yellow-more treat at tutorial state 5 pays no coin, while a yellow
		// one at state 6 pays one, and that total also reaches PlayerInfo's saved COIN.
		GameManager.modeGame = 2;
		TutorialManager.currentState = 5;
		Eat(mouth, CandyTypeTable.CandyYellowMore);
		Assert.Equal(11, EatCandy.mCoin);
		TutorialManager.currentState = 6;
		Eat(mouth, CandyTypeTable.CandyYellow);
		Assert.Equal(12, EatCandy.mCoin);
		Assert.Equal(12, PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.COIN));
		TutorialManager.currentState = 0;
	}

	[Fact]
	public void PowerTreatsAddLivesUpToThreeAndStartAModeOnlyWhenNoneRuns()
	{
		Scene.Reset();
		EatCandy mouth = Scene.Game();
		GameManager.enterRedCandy = GameManager.enterBlueCandy = GameManager.enterPurpleCandy = false;
		GameManager.powerCandyPrf = 0;
		Scene.Frames(1);
		// Two power treats eaten from two lives stop at three rather than four.
		LifeManager.life = 2;
		Eat(mouth, CandyTypeTable.CandyPower);
		Eat(mouth, CandyTypeTable.CandyPower);
		Assert.Equal(3, LifeManager.life);

		// A red treat eaten while typeAnimation is "blue" starts no red mode.
		Hero.typeAnimation = "blue";
		Eat(mouth, CandyTypeTable.CandyRed);
		Assert.False(GameManager.enterRedCandy);
		Hero.typeAnimation = "";
		// With no animation running, each colour treat sets its own flag, the green one setting
		// enterPurpleCandy, and powerCandyPrf counts all three.
		Eat(mouth, CandyTypeTable.CandyRed);
		Eat(mouth, CandyTypeTable.CandyBlue);
		Eat(mouth, CandyTypeTable.CandyGreen);
		Assert.True(GameManager.enterRedCandy && GameManager.enterBlueCandy && GameManager.enterPurpleCandy);
		Assert.Equal(3, GameManager.powerCandyPrf);
		Assert.Equal(2, EatCandy.comboNumber);
	}

	/// <summary>
	/// Counts the objects tagged Hud and appends the first one's TimeMode label text, so "1-4"
	/// reads as one HUD showing -4 and "0" as none found.
	/// </summary>
	static string Hud()
	{
		GameObject[] huds = GameObject.FindGameObjectsWithTag("Hud");
		return huds.Length + (huds.Length > 0 ? huds[0].GetComponent<TimeMode>().timeLabel.text : "");
	}

	[Fact]
	public void TimeAttackClockLosesTimeForBadTreatsAndMissesAndGainsItForThreeTreats()
	{
		Scene.Reset();
		EatCandy mouth = Scene.Game();
		GameObjectPool.INSTANCE.TimeMode.tag = "Hud";
		GameManager.timeAttack = 10;
		Scene.Frames(1);
		// Three bad treats take the clock from 10 to 2 and leave one HUD reading -4, gone again
		// 0.6 seconds later.
		Eat(mouth, CandyTypeTable.CandyBad1);
		Eat(mouth, CandyTypeTable.CandyBad2);
		Eat(mouth, CandyTypeTable.CandyBad1);
		Assert.Equal(2f, GameManager.timeAttack);
		Assert.Equal("1-4", Hud());
		Scene.Seconds(0.6f);
		Assert.Equal("0", Hud());

		GameManager.timeAttack = 1;
		// isLessTime takes time off on the next frame and stops at zero here: from 1 the clock
		// ends at 0 while the HUD reads -2.
		EatCandy.isLessTime = true;
		Scene.Frames(1);
		Assert.Equal(0f, GameManager.timeAttack);
		Assert.Equal("1-2", Hud());

		Scene.Seconds(0.6f);
		GameManager.timeAttack = 10;
		// Three yellow treats add a second each, 10 to 13, shown as +3.
		for (int i = 0; i < 3; i++) Eat(mouth, CandyTypeTable.CandyYellow);
		Scene.Frames(1);
		Assert.Equal(13f, GameManager.timeAttack);
		Assert.Equal("1+3", Hud());

		// Under modeGame 1 the same flag leaves the clock untouched.
		GameManager.modeGame = 1;
		EatCandy.isLessTime = true;
		Scene.Frames(1);
		Assert.Equal(13f, GameManager.timeAttack);
	}
}
