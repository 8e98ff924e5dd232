/*
 * Reads one named spawn pattern from a plist XmlDocument into CandySetItem entries and converts it
 * to a CandySetMode. The constructor runs loadCandyMode at once. That method finds each key node
 * whose text equals the mode name, then walks the following node's children, one per candy,
 * reading each value from the element after its key. candyList keeps document order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Linq;
using System.Globalization;

/// <summary>
/// One spawn entry: candy type name, delay, and the percentage launch values with their random
/// spreads; -1 marks a value that was not given.
/// </summary>
[Serializable]
public class CandySetItem
{
	public string CandyType;
	public float delay;
	public float forceXPercent;
	public float forceXPercentRandom;
	public float forceYPercent;
	public float forceYPercentRandom;
	public float startingYPercent;
	public float startingYPercentRandom;
	
	public CandySetItem(string pCandyType, float pDelay, float pForceXPercent, float pForceXPercentRandom, float pForceYPercent, float pForceYPercentRandom, float pStartingYPercent, float pStartingYPercentRandom)
	{
		this.CandyType = pCandyType;
		this.delay = pDelay;
		this.forceXPercent = pForceXPercent;
		this.forceXPercentRandom = pForceXPercentRandom;
		this.forceYPercent = pForceYPercent;
		this.forceYPercentRandom = pForceYPercentRandom;
		this.startingYPercent = pStartingYPercent;
		this.startingYPercentRandom = pStartingYPercentRandom;
	}
}

public class CandySetList : ICloneToV2<CandySetMode>
{
	private const string CANDY_TYPE_TAG = "candyType";
	private const string DELAY_TAG = "delay";
	private const string FORCE_X_TAG = "forceXPercent";
	private const string FORCE_X_RANDOM_TAG = "forceXPercentRandom";
	private const string FORCE_Y_TAG = "forceYPercent";
	private const string FORCE_Y_RANDOM_TAG = "forceYPercentRandom";
	private const string START_Y_TAG = "startingYPercent";
	private const string START_Y_RANDOM_TAG = "startingYPercentRandom";
	/// <summary>
	/// XPath relative to the root: the keys of the dict nested inside the top-level dict.
	/// </summary>
	private const string dictionaryDirectory = "dict/dict/key";
	
	private XmlDocument xmlDoc = null;
	public List<CandySetItem> candyList = new List<CandySetItem>();
	private string mModeName;

	public CandySetList (string pMode, XmlDocument pXmlDoc)
	{
		this.mModeName = pMode;
		this.xmlDoc = pXmlDoc;
		this.loadCandyMode(pMode);
	}
	
	private void loadCandyMode(string mode)
	{
		// A document whose root is not plist leaves candyList empty.
		if (xmlDoc.DocumentElement.Name == "plist")
		{
			XmlNodeList keyList = xmlDoc.DocumentElement.SelectNodes(dictionaryDirectory);
			foreach (XmlNode keyNode in keyList)
			{
				// Every matching key is loaded, so a mode name repeated in the file appends its
				// entries after the first set.
				if(keyNode.InnerText == mode)
				{
					XmlNode modeNode = keyNode.NextSibling;
					XmlNodeList modeChildList = modeNode.ChildNodes;
					foreach(XmlNode modeChild in modeChildList)
					{
						// Defaults are no type, no delay, and -1 for each percentage, which
						// matches Candy.kDefaultInputValue.
						CandySetItem candySetItem = new CandySetItem(
							null, 0.0f, -1.0f, -1.0f, -1.0f, -1.0f, -1.0f, -1.0f );
						XmlNodeList modeChildChildList = modeChild.ChildNodes;
						foreach (XmlNode modeChildChild in modeChildChildList)
						{
							// Each key's value is its next sibling; key names not listed here are
							// skipped.
							if(modeChildChild.InnerText == CANDY_TYPE_TAG )
							{
								XmlNode candyTypeNode = modeChildChild.NextSibling;
								candySetItem.CandyType = candyTypeNode.InnerText;
							}
							else if(modeChildChild.InnerText == DELAY_TAG)
							{
								XmlNode delayNode = modeChildChild.NextSibling;
								// Plist reals are written with a dot whatever the device's
								// culture, so they are read with the invariant culture.
								candySetItem.delay = float.Parse(delayNode.InnerText, CultureInfo.InvariantCulture);
							}
							else if(modeChildChild.InnerText == FORCE_X_TAG)
							{
								XmlNode forceXNode = modeChildChild.NextSibling;
								candySetItem.forceXPercent = float.Parse(forceXNode.InnerText, CultureInfo.InvariantCulture);
							}
							else if(modeChildChild.InnerText == FORCE_X_RANDOM_TAG)
							{
								XmlNode forceXRandomNode = modeChildChild.NextSibling;
								candySetItem.forceXPercentRandom = float.Parse(forceXRandomNode.InnerText, CultureInfo.InvariantCulture);
							}
							else if(modeChildChild.InnerText == FORCE_Y_TAG)
							{
								XmlNode forceYNode = modeChildChild.NextSibling;
								candySetItem.forceYPercent = float.Parse(forceYNode.InnerText, CultureInfo.InvariantCulture);
							}
							else if(modeChildChild.InnerText == FORCE_Y_RANDOM_TAG)
							{
								XmlNode forceYRandomNode = modeChildChild.NextSibling;
								candySetItem.forceYPercentRandom = float.Parse(forceYRandomNode.InnerText, CultureInfo.InvariantCulture);
							}
							else if(modeChildChild.InnerText == START_Y_TAG)
							{
								XmlNode startingYNode = modeChildChild.NextSibling;
								candySetItem.startingYPercent = float.Parse(startingYNode.InnerText, CultureInfo.InvariantCulture);
							}
							else if(modeChildChild.InnerText == START_Y_RANDOM_TAG)
							{
								XmlNode startingYRandomNode = modeChildChild.NextSibling;
								candySetItem.startingYPercentRandom = float.Parse(startingYRandomNode.InnerText, CultureInfo.InvariantCulture);
							}
						}
						// Added even when no key matched, so an empty dict yields an all-default
						// entry.
						candyList.Add(candySetItem);
					}
				}
			}
		}
	}

	public CandySetMode CloneToV2 ()
	{
		// ToArray makes a new array, but the CandySetItem objects in it are shared with candyList.
		CandySetMode ret = new CandySetMode() {
			KeyName = this.mModeName,
			Datas = this.candyList.ToArray(),
		};
		return ret;
	}
}
