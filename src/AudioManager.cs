using UnityEngine;

/// <summary>
/// Plays the game's clips: sounds only while SOUND_STATE is 1, music while MUSIC_STATE is 1.
/// audioSourceScore plays the score count-up.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioClip chewAudio_chew_1;
	public AudioClip coin_blast_1;
	public AudioClip moveAudio_move0;
	public AudioClip scoreAudio_count_score_animate;
	public AudioClip notification;
	public AudioClip hitCandyAudio_candy_success;
	public AudioClip success;
	public AudioClip buttonAudio_pop1_2;
	public AudioClip buttonCloseAudio_pop2_2;

	public AudioSource audioSourceMusic;
	public AudioSource audioSourceSound;
	public AudioSource audioSourceScore;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SetPlayAudio();
	}

	private bool IsSoundOn()
	{
		return PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.SOUND_STATE) == 1;
	}

	public void PlayOneShotWithClip(AudioClip clip)
	{
		if (IsSoundOn())
		{
			audioSourceSound.PlayOneShot(clip);
		}
	}

	public void SetAndPlayClip(AudioClip clip)
	{
		if (IsSoundOn())
		{
			audioSourceScore.clip = clip;
			audioSourceScore.Play();
		}
	}

	public void StopAudio()
	{
		audioSourceScore.Stop();
	}

	public void StopMusicsAndSounds()
	{
		audioSourceMusic.Stop();
		audioSourceSound.Stop();
		audioSourceScore.Stop();
	}

	/// <summary>
	/// Starts or stops the music to match MUSIC_STATE.
	/// </summary>
	public void SetPlayAudio()
	{
		if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.MUSIC_STATE) == 1)
		{
			audioSourceMusic.Play();
		}
		else
		{
			audioSourceMusic.Stop();
		}
	}
}
