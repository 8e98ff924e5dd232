using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton of the top bar: its shop dialogs, the message pop-up, the language switch and
/// the icons that fly to the bar when something is earned.
/// </summary>
public class UniversalBarManager : MonoBehaviour
{
	private const float FLYING_DURATION = 0.5f;

	public static UniversalBarManager INSTANCE;

	public GameObject HeartDialogView;
	public GameObject CoinDialogView;
	public GameObject DiamondDialogView;

	public GameObject PopUpView;
	public UILabel PopUpTitleLabel;
	public UILabel PopUpMessageLabel;

	// Indexed by FlyingType: the icon that flies and the bar object it flies to.
	public GameObject[] flyingPrefabs;
	public GameObject[] flyingTargets;

	// Start points of the flying icons, children of this object.
	public GameObject fromBuyHeart;
	public GameObject fromCoinMission1;
	public GameObject fromCoinMission2;
	public GameObject fromCoinMission3;
	public GameObject fromStarMission1;
	public GameObject fromStarMission2;
	public GameObject fromStarMission3;
	public GameObject fromCoinLevelUp;
	public GameObject fromDiamondLevelUp;

	private Dictionary<string, Vector3> mDiamondItemPositions = new Dictionary<string, Vector3>();

	private void Awake()
	{
		INSTANCE = this;
	}

	/// <summary>
	/// Shows the named dialog and hides the others; isShow false hides them all.
	/// </summary>
	public void ShowDialogViewWithName(bool isShow, string dialogName)
	{
		HeartDialogView.SetActive(isShow && dialogName == "HeartDialogView");
		CoinDialogView.SetActive(isShow && dialogName == "CoinDialogView");
		DiamondDialogView.SetActive(isShow && dialogName == "DiamondDialogView");
	}

	public void ShowPopUpWithMessage(bool isShow, string title, string message)
	{
		PopUpTitleLabel.text = title;
		PopUpMessageLabel.text = message;
		PopUpView.SetActive(isShow);
	}

	public void ChangeToNextLanguage()
	{
		string[] languages = Localization.knownLanguages;
		int languageID = (PlayerInfo.INSTANCE.LanguageID + 1) % languages.Length;
		PlayerInfo.INSTANCE.LanguageID = languageID;
		Localization.language = languages[languageID];
	}

	public void StartAnimationWithType(FlyingType flyingType, Vector3 from)
	{
		StartCoroutine(Fly(flyingType, from, null));
	}

	private IEnumerator Fly(FlyingType flyingType, Vector3 from, Action onArrived)
	{
		GameObject prefab = flyingPrefabs[(int)flyingType];
		GameObject flyingObject = Instantiate(prefab, from, Quaternion.identity) as GameObject;
		flyingObject.transform.parent = transform;
		flyingObject.transform.localPosition = from;
		flyingObject.transform.localScale = prefab.transform.localScale;
		Vector3 to = flyingTargets[(int)flyingType].transform.localPosition;
		for (float time = 0f; time < FLYING_DURATION; time += Time.deltaTime)
		{
			flyingObject.transform.localPosition = from + (to - from) * (time / FLYING_DURATION);
			yield return null;
		}
		Destroy(flyingObject);
		if (onArrived != null)
		{
			onArrived();
		}
	}

	/// <summary>
	/// Adds amount coins or diamonds at once and flies the icon from the item to the bar; onArrived
	/// runs when it lands.
	/// </summary>
	public void MakeFlyingEffectAndChangeInfoForIAB(FlyingAnimationType animationType, FlyingDirection direction, int amount, GameObject itemObject, Action onArrived)
	{
		if (animationType == FlyingAnimationType.COIN)
		{
			PlayerInfo.INSTANCE.IncInfo(PlayerInfo.InfoType.COIN, amount, true);
			StartCoroutine(Fly(FlyingType.FLYING_COIN, GetActualPosForItemOfListView(itemObject), onArrived));
		}
		else
		{
			PlayerInfo.INSTANCE.IncInfo(PlayerInfo.InfoType.DIAMOND, amount, true);
			StartCoroutine(Fly(FlyingType.FLYING_DIAMOND, GetActualPosForItemOfListView(itemObject), onArrived));
		}
	}

	/// <summary>
	/// The item's position in this object's space, so an icon can fly from it.
	/// </summary>
	public Vector3 GetActualPosForItemOfListView(GameObject itemObject)
	{
		Vector3 itemPos = ToRootSpace(itemObject.transform, Vector3.zero);
		Vector3 origin = ToRootSpace(transform, Vector3.zero);
		Vector3 unit = ToRootSpace(transform, new Vector3(1f, 1f, 1f)) - origin;
		return new Vector3((itemPos.x - origin.x) / unit.x, (itemPos.y - origin.y) / unit.y, (itemPos.z - origin.z) / unit.z);
	}

	private static Vector3 ToRootSpace(Transform t, Vector3 point)
	{
		for (; t != null; t = t.parent)
		{
			point = new Vector3(point.x * t.localScale.x, point.y * t.localScale.y, point.z * t.localScale.z) + t.localPosition;
		}
		return point;
	}

	/// <summary>
	/// Remembers where a diamond pack was tapped, keyed by its product id, before it is bought.
	/// </summary>
	public void AddDiamondItemPos(string productId, Vector3 itemPos)
	{
		mDiamondItemPositions[productId] = itemPos;
	}
}
