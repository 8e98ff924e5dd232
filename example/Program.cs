/*
 * Builds one tournament round's scene by hand, launches six treats one after another and prints
 * the score, coins and combo after each launch and at the end. Main makes the manager, pool,
 * audio, hero and candy prefab objects and steps one frame. For each launch row it then takes a
 * treat from the pool, sets it up with candyWithType and hands it to Fly. Fly steps frames until
 * the treat goes inactive or comes within MouthReach of the mouth, and in the second case sends
 * the mouth OnTriggerEnter itself. The printed counts are EatCandy's static fields, so they add up
 * across launches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does Unity's part for one game scene: makes the scene's objects, launches a few treats, runs the
/// frames and delivers the mouth's trigger when a treat comes within reach of it.
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 60f;
	const float MouthReach = 40f;

	public static void Main()
	{
		// 1 is the tournament mode in GameManager's list, and CoinModel gives its gold-skin coin
		// bonus only in this mode.
		GameManager.modeGame = 1;

		GameObject manager = new GameObject("GameManager");
		manager.AddComponent<GameManager>();
		MissionDialogAnimation missionDialog = manager.AddComponent<MissionDialogAnimation>();
		missionDialog.missionDialog = Child("MissionDialog", manager);
		missionDialog.missionLabel = missionDialog.missionDialog.AddComponent<UILabel>();

		GameObjectPool pool = new GameObject("GameObjectPool").AddComponent<GameObjectPool>();
		pool.CoinPrefab = Prefab("Coin");
		pool.CoinPrefab.AddComponent<Coin>();

		AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
		audio.audioSourceMusic = Child("Music", audio.gameObject).AddComponent<AudioSource>();
		audio.audioSourceSound = Child("Sound", audio.gameObject).AddComponent<AudioSource>();
		audio.audioSourceScore = Child("Score", audio.gameObject).AddComponent<AudioSource>();

		GameObject hero = new GameObject("Hero");
		// Mouth and tongue are placed at local zero, so the mouth sits at (250, 590, 0), the point
		// Fly measures distances from.
		hero.transform.localPosition = new Vector3(250, 590, 0);
		Tongue tongue = Child("Tongue", hero).AddComponent<Tongue>();
		tongue.tag = "Tongue";
		tongue.tongueObj = Child("TongueBody", tongue.gameObject);
		tongue.tongueObj.transform.localScale = new Vector3(1, 0, 1);
		EatCandy mouth = Child("Mouth", hero).AddComponent<EatCandy>();
		mouth.gameObject.AddComponent<BoxCollider>();
		mouth.HeroPosition = hero;

		GameObject candyPrefab = Prefab("Candy");
		candyPrefab.tag = "Candy";
		candyPrefab.AddComponent<BoxCollider>();
		Candy candyScript = candyPrefab.AddComponent<Candy>();
		candyScript.candySprite = Child("Sprite", candyPrefab).AddComponent<tk2dSprite>();
		candyScript.candyLightSprite = Child("Light", candyPrefab).AddComponent<tk2dSprite>();
		candyScript.particleObj = Prefab("Particle");
		candyScript.sub2ScoreObj = Prefab("Sub2Score");
		// Steps one frame so the new components' Start methods, such as GameManager's reset of the
		// per-game counters, run before the first launch.
		EngineHost.Frame(FrameTime);

		// type, start height, upward and sideways push (the percents candyWithType takes)
		object[][] launches =
		{
			new object[] { CandyTypeTable.CandyYellow, 0.2f, 0.5f, 0.3f },
			new object[] { CandyTypeTable.CandyOrange, 0.2f, 0.5f, 0.3f },
			new object[] { CandyTypeTable.CandyYellowMore, 0.2f, 0.5f, 0.3f },
			new object[] { CandyTypeTable.CandyBad1, 0.2f, 0.5f, 0.3f },
			new object[] { CandyTypeTable.CandyYellow, 0.9f, 0.9f, 1f },
			new object[] { CandyTypeTable.CandyOrangeMore, 0.2f, 0.5f, 0.3f },
		};
		foreach (object[] launch in launches)
		{
			Candy candy = pool.GetCandy(candyPrefab).GetComponent<Candy>();
			CandyTypeTable type = (CandyTypeTable)launch[0];
			// These casts unbox, so each row must hold exactly a CandyTypeTable and float values;
			// a double literal such as 0.2 would throw InvalidCastException.
			candy.candyWithType((int)type, Candy.kDefaultCandySpeed, (float)launch[1], 0f, (float)launch[2], 0f, (float)launch[3], 0f);
			Fly(candy, type, mouth);
			Console.WriteLine("  score {0}, coins {1}, combo {2}", EatCandy.score, EatCandy.mCoin, EatCandy.comboNumber);
		}

		Console.WriteLine("Score: {0}", EatCandy.score);
		Console.WriteLine("Coins: {0}", EatCandy.mCoin);
		Console.WriteLine("Combo: {0}", EatCandy.comboNumber);
	}

	// Runs frames until the treat is eaten or leaves the screen.
	static void Fly(Candy candy, CandyTypeTable type, EatCandy mouth)
	{
		// 600 frames of 1/60 s give a treat 10 seconds; if neither case happens by then, Fly
		// returns without printing a line.
		for (int frame = 0; frame < 60 * 10; frame++)
		{
			EngineHost.Frame(FrameTime);
			// A treat that was deactivated, such as one that left the screen, counts as missed.
			if (!candy.gameObject.activeSelf)
			{
				Console.WriteLine("{0} missed", type);
				return;
			}
			if (Vector3.Distance(candy.transform.position, mouth.transform.position) < MouthReach)
			{
				// The treat's collider is passed as the message argument once the two positions
				// are under 40 units apart.
				mouth.SendMessage("OnTriggerEnter", candy.GetComponent<Collider>());
				Console.WriteLine("{0} eaten", type);
				// 30 frames make 0.5 s, the time Coin and CandyMode pop-ups wait before removing
				// themselves.
				for (int i = 0; i < 30; i++)
				{
					EngineHost.Frame(FrameTime);
				}
				return;
			}
		}
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Setting the parent keeps the world position, so a child of the hero would get local
		// (-250, -590, 0); zeroing puts it at the parent's origin.
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		// Registered under its name so that a resource load by that name returns this object.
		EngineHost.RegisterResource(name, prefab);
		return prefab;
	}
}
