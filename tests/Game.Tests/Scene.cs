using System;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: a clean engine and game state, objects with scripts, frames, and
/// one game scene with its mouth, tongue, hero, pool and sound.
/// </summary>
public static class Scene
{
	public const float FrameTime = 1f / 60f;

	public static void Reset()
	{
		EngineHost.Reset();
		// The game's own singletons are lazily created plain classes; a test starts without them.
		foreach (Type type in typeof(Candy).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral)
				{
					field.SetValue(null, null);
				}
			}
		}
		GameManager.modeGame = 0;
		GameManager.timeAttack = 0f;
		GameManager.currenLevel = 0;
		Hero.typeAnimation = "";
		Tongue.eatByTongue = false;
		Tongue.tongueSize = 0f;
		LifeManager.life = 3;
		ResetServices();
	}

	/// <summary>
	/// The plug-in stand-ins keep what they were asked, and the Facebook one its store and
	/// listeners, for the process; a test starts with none of it.
	/// </summary>
	static void ResetServices()
	{
		FlurryAgent.Instance.calls.Clear();
		TaskLoader.Instance.calls.Clear();
		PlayGameServices.calls.Clear();
		GoogleIAB.calls.Clear();
		TwitterPlugin.postedStatuses.Clear();
		TwitterPlugin.postSucceeds = true;
		foreach (FieldInfo field in typeof(FacebookManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
		{
			field.SetValue(null, null);
		}
		FacebookGraph.sessionOpen = false;
		FacebookGraph.refuseLogin = false;
		FacebookGraph.graphError = null;
		FacebookGraph.grantedPermissions.Clear();
		FacebookGraph.users.Clear();
		FacebookGraph.scores.Clear();
		FacebookGraph.requests.Clear();
		FacebookGraph.wallPosts.Clear();
	}

	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject obj = new GameObject(name);
		if (parent != null)
		{
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Gives each unset public object, clip and component field of the script a child of its own,
	/// those components wired the same way, as the scene's inspector would.
	/// </summary>
	public static T Wire<T>(T script) where T : Component
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			if (field.GetValue(script) != null)
			{
				continue;
			}
			if (type == typeof(GameObject))
			{
				field.SetValue(script, Make(field.Name, script.gameObject));
			}
			else if (type == typeof(AudioClip))
			{
				field.SetValue(script, new AudioClip { name = field.Name });
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				field.SetValue(script, Wire(Make(field.Name, script.gameObject).AddComponent(type)));
			}
		}
		return script;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Frame(FrameTime);
		}
	}

	public static void Seconds(float seconds)
	{
		Frames(Mathf.CeilToInt(seconds / FrameTime) + 1);
	}

	public static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
	}

	/// <summary>
	/// One game scene: "GameManager" with its mission dialog, the pool with its pop-up prefabs, the
	/// sound, the hero with its tongue, and the mouth holding EatCandy.
	/// </summary>
	public static EatCandy Game()
	{
		GameObject manager = Make("GameManager");
		manager.AddComponent<GameManager>();
		MissionDialogAnimation missionDialog = manager.AddComponent<MissionDialogAnimation>();
		missionDialog.missionDialog = Make("MissionDialog", manager);
		missionDialog.missionLabel = missionDialog.missionDialog.AddComponent<UILabel>();

		GameObjectPool pool = Add<GameObjectPool>("GameObjectPool");
		pool.CoinPrefab = Prefab<Coin>("Coin");
		pool.TimeMode = Prefab<TimeMode>("TimeMode");
		pool.TimeMode.GetComponent<TimeMode>().timeLabel = pool.TimeMode.AddComponent<UILabel>();
		pool.CandyMode = Prefab<CandyMode>("CandyMode");
		pool.CandyMode.GetComponent<CandyMode>().modeSprite = pool.CandyMode.AddComponent<tk2dSprite>();

		AudioManager audio = Add<AudioManager>("AudioManager");
		audio.audioSourceMusic = Add<AudioSource>("Music", audio.gameObject);
		audio.audioSourceSound = Add<AudioSource>("Sound", audio.gameObject);
		audio.audioSourceScore = Add<AudioSource>("Score", audio.gameObject);
		audio.chewAudio_chew_1 = new AudioClip { name = "chew" };
		audio.coin_blast_1 = new AudioClip { name = "coin" };

		GameObject hero = Make("Hero");
		hero.transform.localPosition = new Vector3(300, 100, 0);
		Tongue tongue = Add<Tongue>("Tongue", hero);
		tongue.tag = "Tongue";
		tongue.gameObject.AddComponent<BoxCollider>();
		tongue.tongueObj = Make("TongueBody", tongue.gameObject);
		tongue.tongueObj.transform.localScale = new Vector3(1, 0, 1);

		EatCandy mouth = Add<EatCandy>("Mouth", hero);
		mouth.gameObject.AddComponent<BoxCollider>();
		mouth.HeroPosition = hero;
		return mouth;
	}

	public static GameObject Prefab<T>(string name) where T : Component
	{
		GameObject prefab = Make(name);
		prefab.AddComponent<T>();
		EngineHost.RegisterResource("Prefabs/" + name, prefab);
		return prefab;
	}

	/// <summary>
	/// A treat as the game's prefab holds it: Candy with its two tk2d sprites, tagged "Candy".
	/// </summary>
	public static Candy Treat(CandyTypeTable type)
	{
		GameObject obj = Make("Candy");
		obj.tag = "Candy";
		obj.AddComponent<BoxCollider>();
		Candy candy = obj.AddComponent<Candy>();
		candy.candySprite = Add<tk2dSprite>("Sprite", obj);
		candy.candyLightSprite = Add<tk2dSprite>("Light", obj);
		candy.particleObj = Make("Particle");
		candy.sub2ScoreObj = Make("Sub2Score");
		candy.candyWithType((int)type);
		return candy;
	}

	public static void Eat(EatCandy mouth, Candy candy)
	{
		mouth.SendMessage("OnTriggerEnter", candy.GetComponent<Collider>());
	}
}
