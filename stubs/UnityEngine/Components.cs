// Stand-in for the Unity engine's built-in components and assets (the real engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	// Clips carry no length here: an animation plays until it is stopped or another one is played.
	public class Animation : Behaviour
	{
		string mPlaying;

		public bool isPlaying { get { return mPlaying != null; } }
		public bool Play() { return Play(""); }
		public bool Play(string animation) { mPlaying = animation; return true; }
		public bool IsPlaying(string name) { return mPlaying == name; }
		public void Stop() { mPlaying = null; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public byte[] bytes { get; internal set; }
	}

	public class AudioClip : Object
	{
		// Seconds; 0 means unknown, so the clip plays until stopped.
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		bool mPlaying;
		double mStart;

		public bool isPlaying
		{
			get { return mPlaying && clip != null && (loop || clip.length <= 0f || Time.clock < mStart + clip.length); }
		}

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			mPlaying = clip != null;
			mStart = Time.clock;
		}

		public void Stop() { mPlaying = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && enabled && gameObject.activeInHierarchy) oneShots.Add(clip);
		}
	}
}
