// Stand-in for SmoothMoves' bone animation component (the real SmoothMoves is not available here).
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		[SerializeField] string mPlayingClip;

		public string playingClip { get { return mPlayingClip; } }

		public void Play(string clipName)
		{
			mPlayingClip = clipName;
		}
	}
}
