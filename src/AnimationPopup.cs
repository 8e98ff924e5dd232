/*
 * Plays a chained scale-pulse effect on this object, then on a close button. PlayAnimation scales
 * the object from 1 to 1.2, and the tween's finish callbacks step it through 1.1, back to 1.2 and
 * down to 1. After 0.7 seconds the close button is shown and pulses from 5 to 12, then 11, 12 and
 * finally 10. Each step adds a new TweenScale to the animated object, and each callback selects
 * the next one.
 */
using UnityEngine;
using System.Collections;

public class AnimationPopup : MonoBehaviour {

	public GameObject closeButton;

	// Use this for initialization
	void Start () {
	}

	public void PlayAnimation()
	{
		TweenScale tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(1,1,1);
		tweenScale.to = new Vector3(1.2f,1.2f,1);
		tweenScale.duration = 0.2f;		
		tweenScale.Play(true);
		// Finished and the FinishedN methods are reached only through these method names on
		// eventReceiver, so renaming one breaks the chain at that step.
		tweenScale.callWhenFinished = "Finished";
		tweenScale.eventReceiver = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Finished ()
	{
		Debug.Log ("AnimationFinish");
		AddAnimation(gameObject, new Vector3(1.2f, 1.2f, 1), new Vector3(1.1f, 1.1f, 1), "Finished2");
	}

	void Finished2 ()
	{
		AddAnimation(gameObject, new Vector3(1.1f, 1.1f, 1), new Vector3(1.2f, 1.2f, 1), "Finished3");
	}
	
	void Finished3 ()
	{
		TweenScale tweenScale = gameObject.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(1.2f,1.2f,1);
		tweenScale.to = new Vector3(1, 1, 1);
		tweenScale.duration = 0.2f;		
		tweenScale.Play(true);

		// The close-button sequence starts on a 0.7 second timer rather than a tween callback, so
		// it overlaps the final 0.2 second shrink.
		StartCoroutine(PlayCloseAnimation());
	}

	IEnumerator PlayCloseAnimation ()
	{
		yield return new WaitForSeconds(0.7f);
		
		Debug.Log ("PlayAnimation >> bbbbbbbbbbbbbb");
		closeButton.SetActive(true);
		TweenScale tweenScale2 = closeButton.AddComponent<TweenScale>();
		
		tweenScale2.from = new Vector3(5,5,1);
		tweenScale2.to = new Vector3(12,12,1);
		tweenScale2.duration = 0.2f;		
		tweenScale2.Play(true);
		tweenScale2.callWhenFinished = "Finished4";
		tweenScale2.eventReceiver = gameObject;
	}
	
	void Finished4 ()
	{
		AddAnimation(closeButton, new Vector3(12, 12, 1), new Vector3(11, 11, 1), "Finished5");
	}

	void Finished5 ()
	{
		AddAnimation(closeButton, new Vector3(11, 11, 1), new Vector3(12, 12, 1), "Finished6");
	}

	void Finished6 ()
	{	
		TweenScale tweenScale = closeButton.AddComponent<TweenScale>();
		tweenScale.from = new Vector3(12,12,1);
		tweenScale.to = new Vector3(10, 10, 1);
		tweenScale.duration = 0.2f;		
		tweenScale.Play(true);
	}

	/// <summary>
	/// Builds one 0.1 second pulse step on go. The callback is still sent to this object, so
	/// close-button steps call back here as well.
	/// </summary>
	void AddAnimation(GameObject go, Vector3 from, Vector3 to, string callBack)
	{
		TweenScale tweenScale = go.AddComponent<TweenScale>();
		tweenScale.from = from;
		tweenScale.to = to;
		tweenScale.duration = 0.1f;		
		tweenScale.Play(true);
		tweenScale.callWhenFinished = callBack;
		tweenScale.eventReceiver = gameObject;

	}
}
