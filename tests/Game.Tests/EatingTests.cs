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

		Scene.Eat(mouth, bad);
		Assert.Equal(0, EatCandy.comboNumber);
		Assert.Equal(1, EatCandy.score);

		Scene.Frames(6);
		Assert.True(yellow.gameObject.activeSelf);
		Scene.Seconds(0.2f);
		Assert.False(yellow.gameObject.activeSelf);
		Assert.False(bad.gameObject.activeSelf);
	}
}
