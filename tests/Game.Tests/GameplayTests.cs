/*
 * Checks how treats fly, which sprites they show, how they stick to the tongue, what leaving the
 * screen costs, how the pool reuses them, and how the plist readers build spawn patterns and
 * upgrade tables. Launch spawns a treat through Scene.Treat, calls candyWithType with fixed
 * arguments and can pin its start, so per-frame positions are repeatable and are compared within
 * Near's 0.01 band. The plist tests build an XmlDocument in memory with Plist and print each
 * parsed item with Item for comparison.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// NaN x keeps the place candyWithType chose; a given x and y are written after that call, so
	/// they replace its place.
	/// </summary>
	static Candy Launch(CandyTypeTable type, float speed, float x = float.NaN, float y = 0f)
	{
		Candy c = Scene.Treat(type);
		c.candyWithType((int)type, speed, 0.5f, 0f, 0.5f, 0f, 0.4f, 0f);
		if (!float.IsNaN(x)) c.transform.localPosition = new Vector3(x, y, 0);
		return c;
	}

	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.01f, expected + 0.01f); }

	[Fact]
	public void LaunchedTreatFliesTheFileArcAtItsSpeed()
	{
		Scene.Reset();
		Scene.Game();
		Candy slow = Launch(CandyTypeTable.CandyYellow, 0.5f);
		// Speed 0 falls back to a default: its first step is 3.836 in x against 2.740 for speed
		// 0.5, the ratio of 0.7 to 0.5, and a 0.7 launch further down takes the same 3.836 step.
		Candy byDefault = Launch(CandyTypeTable.CandyYellow, 0f);
		Near(-192.5f, slow.transform.localPosition.x);
		Near(304f, slow.transform.localPosition.y);
		Scene.Frames(1);
		Near(-189.7602f, slow.transform.localPosition.x);
		Near(308.3309f, slow.transform.localPosition.y);
		Near(-188.6642f, byDefault.transform.localPosition.x);
		Near(310.0477f, byDefault.transform.localPosition.y);

		// A treat that is only spawned, never launched, sits at the same x but gets a random start
		// height between 128 and 480.
		Candy random = Scene.Treat(CandyTypeTable.CandyBad1);
		Assert.Equal(-192.5f, random.transform.localPosition.x);
		Assert.InRange(random.transform.localPosition.y, 128f, 480f);
	}

	[Fact]
	public void SpritesFollowTheTypeAndOnlyFourTypesGlow()
	{
		Scene.Reset();
		Scene.Game();
		CandyTypeTable[] glow = { CandyTypeTable.CandyYellow, CandyTypeTable.CandyOrange, CandyTypeTable.CandyYellowMore, CandyTypeTable.CandyPower };
		// Sprite names are "candy" plus the enum value, except that CandyOrangeMore picks one of
		// three numbered variants; the light sprite is enabled, and named with "-light", only for
		// the four types in glow.
		foreach (CandyTypeTable type in Enum.GetValues(typeof(CandyTypeTable)))
		{
			Candy c = Scene.Treat(type);
			int n = (int)type;
			if (type == CandyTypeTable.CandyOrangeMore) Assert.Matches("^candy11-[123]$", c.candySprite.spriteName);
			else Assert.Equal("candy" + n, c.candySprite.spriteName);
			Assert.Equal(glow.Contains(type), c.candyLightSprite.renderer.enabled);
			if (glow.Contains(type)) Assert.Equal("candy" + n + "-light", c.candyLightSprite.spriteName);
		}
	}

	[Fact]
	public void PurpleModePullsNearTreatsTowardTheTongueTipAndKeepsPulling()
	{
		Scene.Reset();
		Scene.Game();
		Hero.typeAnimation = "purple";
		// The tip is at the hero (300, 100) + (50, 53) while the tongue is not stretched.
		Candy near = Launch(CandyTypeTable.CandyYellow, 0.7f, 200, 153);
		Candy far = Launch(CandyTypeTable.CandyYellow, 0.7f, -200, 600);
		Scene.Frames(1);
		// Both treats fly alike apart from the pull, so subtracting far's x step from near's
		// leaves the pull alone, 3.40 in one frame.
		float pull = (near.transform.localPosition.x - 200) - (far.transform.localPosition.x + 200);
		Near(3.4028f, pull);
		// Near starts level with the tip at y 153, so the pull has no vertical part and both
		// treats keep their 447 height gap.
		Near(far.transform.localPosition.y - 447, near.transform.localPosition.y);

		// Once purple ends, near is still being pulled, gaining over 6 more in x than far, while a
		// treat launched now at the same spot takes the plain 0.7 step: 200 + 3.836 = -188.6642 +
		// 392.5.
		Hero.typeAnimation = "";
		Candy late = Launch(CandyTypeTable.CandyYellow, 0.7f, 200, 153);
		Vector3 n0 = near.transform.localPosition, f0 = far.transform.localPosition;
		Scene.Frames(1);
		Assert.True((near.transform.localPosition.x - n0.x) - (far.transform.localPosition.x - f0.x) > 6f);
		Near(-188.6642f + 392.5f, late.transform.localPosition.x);
	}

	[Fact]
	public void TongueSticksTreatsRightOfCentreOnceItHasScale()
	{
		Scene.Reset();
		Scene.Game();
		Collider tongue = Tongue.Instance.GetComponent<Collider>();
		// The tongue is stretched to half height before any contact, as the test name says
		// sticking needs scale.
		Tongue.Instance.tongueObj.transform.localScale = new Vector3(1, 0.5f, 1);
		Candy stuck = Launch(CandyTypeTable.CandyYellow, 0.7f, 100, 300);
		Candy left = Launch(CandyTypeTable.CandyYellow, 0.7f, -50, 300);
		stuck.particleObj.tag = "Particle";
		Scene.Frames(1);
		Vector3 at = stuck.transform.localPosition;
		stuck.SendMessage("OnTriggerEnter", tongue);
		stuck.SendMessage("OnTriggerEnter", tongue);
		// The treat at x -50, left of centre, is touched too but is not held.
		left.SendMessage("OnTriggerEnter", tongue);
		float leftX = left.transform.localPosition.x;
		Scene.Frames(3);
		// A stuck treat stays put and its y scale is the inverse of the tongue's: 0.5 gives 2, and
		// 0.25 later gives 4.
		Assert.Equal(at, stuck.transform.localPosition);
		Assert.Equal(2f, stuck.transform.localScale.y);
		Assert.Equal(2, Count("Particle"));
		Assert.NotEqual(leftX, left.transform.localPosition.x);
		Tongue.Instance.tongueObj.transform.localScale = new Vector3(1, 0.25f, 1);
		Scene.Frames(1);
		Assert.Equal(4f, stuck.transform.localScale.y);

		// With the tongue object's own y scale at zero, a treat that touches it is not held and
		// keeps moving.
		Tongue.Instance.transform.localScale = new Vector3(1, 0, 1);
		Candy limp = Launch(CandyTypeTable.CandyYellow, 0.7f, 100, 300);
		Scene.Frames(1);
		limp.SendMessage("OnTriggerEnter", tongue);
		float limpX = limp.transform.localPosition.x;
		Scene.Frames(1);
		Assert.NotEqual(limpX, limp.transform.localPosition.x);
	}

	[Fact]
	public void MissesCostTwoPointsInTournamentUnlessPurpleAndBadOrColourTreatsLeaveFreely()
	{
		Scene.Reset();
		Scene.Game();
		// modeGame 1 is what the tournament button sets in the menu tests.
		GameManager.modeGame = 1;
		Hero.IsCandyMissed = BackGround.isEartQuake = false;
		Scene.Frames(1);
		EatCandy.score = 5;
		EatCandy.comboNumber = 4;
		// At y -101 the treat has left below: it is put away, the score drops 5 to 3, the combo
		// resets and the miss, hero and quake flags go up.
		Candy low = Launch(CandyTypeTable.CandyYellow, 0.7f, 200, -101);
		low.sub2ScoreObj.tag = "Sub2";
		Scene.Frames(1);
		Assert.False(low.gameObject.activeSelf);
		Assert.Equal(3, EatCandy.score);
		Assert.Equal(0, EatCandy.comboNumber);
		Assert.True(EatCandy.isLessTime && Hero.IsCandyMissed && BackGround.isEartQuake);
		// The popup checked is a copy placed at (150, 118), so the treat's own sub2ScoreObj is
		// skipped.
		GameObject sub2 = GameObject.FindGameObjectsWithTag("Sub2").First(g => g != low.sub2ScoreObj);
		Assert.Equal(new Vector3(150, 118, 0), sub2.transform.localPosition);

		EatCandy.score = 1;
		// Leaving past the right edge costs the same two points, but the score stops at 0 rather
		// than going to -1.
		Launch(CandyTypeTable.CandyOrange, 0.7f, 1061, 200);
		Scene.Frames(1);
		Assert.Equal(0, EatCandy.score);

		// During purple mode a miss costs nothing.
		Hero.typeAnimation = "purple";
		EatCandy.score = 5;
		Launch(CandyTypeTable.CandyYellowMore, 0.7f, 1061, 200);
		Scene.Frames(1);
		Assert.Equal(5, EatCandy.score);

		Hero.typeAnimation = "";
		EatCandy.comboNumber = 4;
		// Bad and colour treats leaving below touch neither score nor combo.
		Candy[] free = { Launch(CandyTypeTable.CandyBad2, 0.7f, 0, -101), Launch(CandyTypeTable.CandyRed, 0.7f, 0, -101), Launch(CandyTypeTable.CandyGreen, 0.7f, 0, -101) };
		Scene.Frames(1);
		Assert.All(free, c => Assert.False(c.gameObject.activeSelf));
		Assert.Equal(5, EatCandy.score);
		Assert.Equal(4, EatCandy.comboNumber);
		Assert.Equal(3f, StatisticModel.INSTANCE.GetAmountFromCountType(STCountType.COUNT_CANDY_MISSES, STRangeType.RANGE_TOTAL));
	}

	[Fact]
	public void PoolHandsATreatOutAgainResetWithItsZSlotWhichOnDestroyGivesBack()
	{
		Scene.Reset();
		Scene.Game();
		GameObject prefab = Scene.Treat(CandyTypeTable.CandyYellow).gameObject;
		EngineHost.RegisterResource("Candy", prefab);
		Candy a = Launch(CandyTypeTable.CandyYellow, 0.7f, 100, 300);
		// Treats take z slots in launch order, so a gets 0 and b gets 1.
		Candy b = Launch(CandyTypeTable.CandyYellow, 0.7f);
		Scene.Frames(1);
		Assert.Equal(0f, a.transform.localPosition.z);
		Assert.Equal(1f, b.transform.localPosition.z);

		// Stretching the tongue lets a stick; moving it below the screen then gets it put away.
		Tongue.Instance.tongueObj.transform.localScale = new Vector3(1, 0.5f, 1);
		a.SendMessage("OnTriggerEnter", Tongue.Instance.GetComponent<Collider>());
		Scene.Frames(1);
		a.transform.localPosition = new Vector3(0, -200, 9);
		Scene.Frames(1);
		Assert.False(a.gameObject.activeSelf);

		// GetCandy hands back the put-away object, active again with the y scale of 2 it got from
		// sticking reset to one.
		Assert.Same(a.gameObject, GameObjectPool.INSTANCE.GetCandy(prefab));
		Assert.True(a.gameObject.activeSelf);
		Assert.Equal(Vector3.one, a.transform.localScale);
		// Writing back the current z keeps 0, so GetCandy has already replaced the 9 set above
		// with the treat's slot 0.
		a.transform.localPosition = new Vector3(10, 200, a.transform.localPosition.z);
		Assert.Equal(0f, a.transform.localPosition.z);
		Scene.Frames(1);
		// Until candyWithType is called again the reused treat does not move.
		Assert.Equal(new Vector3(10, 200, 0), a.transform.localPosition);
		a.candyWithType((int)CandyTypeTable.CandyOrange);
		Scene.Frames(1);
		Assert.NotEqual(-192.5f, a.transform.localPosition.x);

		// With a still active, the pool makes a new treat, which takes the next free slot, 2.
		Candy c = GameObjectPool.INSTANCE.GetCandy(prefab).GetComponent<Candy>();
		Assert.NotSame(a, c);
		Scene.Frames(1);
		Assert.Equal(2f, c.transform.localPosition.z);
		// Destroying a frees slot 0, so the next treat, d, gets it.
		UnityEngine.Object.Destroy(a.gameObject);
		Candy d = GameObjectPool.INSTANCE.GetCandy(prefab).GetComponent<Candy>();
		Scene.Frames(1);
		Assert.Equal(0f, d.transform.localPosition.z);
	}

	static XmlDocument Plist(string body)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<plist><dict>" + body + "</dict></plist>");
		return doc;
	}

	/// <summary>
	/// Prints with the invariant culture so the expected strings use points whatever culture the
	/// test sets.
	/// </summary>
	static string Item(CandySetItem i)
	{
		return FormattableString.Invariant($"{i.CandyType} {i.delay} {i.forceXPercent} {i.forceXPercentRandom} {i.forceYPercent} {i.forceYPercentRandom} {i.startingYPercent} {i.startingYPercentRandom}");
	}

	[Fact]
	public void SpawnPatternReadsEachDictOfItsModeWithMinusOneForWhatIsNotGiven()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German culture writes 0.5 as 0,5, so the items only match if the reader parses real
		// values independently of the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		XmlDocument doc = Plist("<key>modes</key><dict><key>m1</key><array>"
			+ "<dict><key>candyType</key><string>point1</string><key>delay</key><real>0.5</real><key>forceXPercent</key><real>0.1</real><key>forceXPercentRandom</key><real>0.2</real>"
			+ "<key>forceYPercent</key><real>0.3</real><key>forceYPercentRandom</key><real>0.4</real><key>startingYPercent</key><real>0.6</real><key>startingYPercentRandom</key><real>0.7</real></dict>"
			+ "<dict><key>candyType</key><string>jelly1</string><key>other</key><real>9</real></dict>"
			+ "</array><key>m2</key><array><dict><key>delay</key><real>2</real></dict></array></dict>");
		CandySetList list = new CandySetList("m1", doc);
		// In the second dict the unknown key is ignored, a missing delay reads 0 and every other
		// missing number -1.
		Assert.Equal(new[] { "point1 0.5 0.1 0.2 0.3 0.4 0.6 0.7", "jelly1 0 -1 -1 -1 -1 -1 -1" }, list.candyList.Select(Item));
		CandySetMode mode = list.CloneToV2();
		Assert.Equal("m1", mode.KeyName);
		Assert.Equal(list.candyList, mode.Datas);
		// A dict without candyType gives an empty type, hence the leading space; a mode not in the
		// file gives an empty list.
		Assert.Equal(new[] { " 2 -1 -1 -1 -1 -1 -1" }, new CandySetList("m2", doc).candyList.Select(Item));
		Assert.Empty(new CandySetList("m3", doc).candyList);
		CultureInfo.CurrentCulture = culture;
	}

	[Fact]
	public void SpecialCandyHasItsFixedPatterns()
	{
		SpecialCandy zero = new SpecialCandy(0);
		Assert.Equal(0.3f, zero.delayBetweenItems);
		Assert.Equal(new[] { "jelly1 0 0.1 0.1 0.9 0.1 0.5 0.2", "point1 0.3 0.9 0.1 0.1 0.1 0.5 0.2",
			"point2 0 -1 -1 -1 -1 -1 -1", "point5 0 -1 -1 -1 -1 -1 -1" }, zero.candyList.Select(Item));
		// Pattern 1 is four plain jelly1 items, and index 2 gives none.
		Assert.Equal(Enumerable.Repeat("jelly1 0 -1 -1 -1 -1 -1 -1", 4), new SpecialCandy(1).candyList.Select(Item));
		Assert.Empty(new SpecialCandy(2).candyList);
	}

	[Fact]
	public void UpgradeTableReadsLevelsOneToSixOfItsIndex()
	{
		StringBuilder levels = new StringBuilder();
		// Seven levels are written but only levels 1 to 6 are read, so smallCoin runs 10 to 60.
		for (int i = 1; i <= 7; i++)
		{
			levels.Append($"<key>{i}</key><dict><key>bigCoin</key><string>b{i}</string><key>chanceMultiplier</key><real>1.5</real><key>doubleChance</key><real>0.25</real>"
				+ $"<key>score</key><string>s{i}</string><key>smallCoin</key><integer>{i * 10}</integer><key>tripleChance</key><real>0.125</real></dict>");
		}
		XmlDocument doc = Plist("<key>candyUpgrades</key><dict><key>1</key><dict>" + levels
			+ "</dict><key>2</key><dict><key>1</key><dict><key>smallCoin</key><integer>99</integer></dict></dict></dict>");
		CandyUpgradeList list = new CandyUpgradeList("1", doc);
		Assert.Equal(new[] { 10, 20, 30, 40, 50, 60 }, list.candyUpgradeList.Select(m => m.smallCoin));
		CandyUpgradeModel first = list.candyUpgradeList[0];
		Assert.Equal(("b1", 1.5f, 0.25f, "s1", 0.125f), (first.bigCoin, first.chanceMultiplier, first.doubleChance, first.score, first.tripleChance));
		Assert.Equal(list.candyUpgradeList, list.CloneToV2().CandyUpgradeModels);
		// Index "2" has just level 1 with only smallCoin, so its other fields keep defaults: null
		// for strings, 0 for numbers.
		CandyUpgradeModel two = Assert.Single(new CandyUpgradeList("2", doc).candyUpgradeList);
		Assert.Equal((99, (string)null, 0f), (two.smallCoin, two.bigCoin, two.doubleChance));
	}
}
