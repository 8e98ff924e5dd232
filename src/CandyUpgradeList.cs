/*
 * Loads the per-level upgrade values for one upgrade index from a plist XmlDocument into
 * CandyUpgradeModel objects. loadIndex, run from the constructor, finds the top-level
 * candyUpgrades key and locates the child whose text equals the index. It then reads each numbered
 * level dict that follows it. CloneToV2 copies the result into a CandyUpgradeListV2 array.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.Linq;
using System.Globalization;

public class CandyUpgradeList
{
	/// <summary>
	/// Level keys are accepted from 1 up to ITEM_MAX - 1, so "1" to "6"; a "7" entry is ignored.
	/// </summary>
	public const int ITEM_MAX = 7;

	private XmlDocument xmlDoc = null;
	public List<CandyUpgradeModel> candyUpgradeList = new List<CandyUpgradeModel>();

	public CandyUpgradeList (string index, XmlDocument pXmlDoc)
	{
		this.xmlDoc = pXmlDoc;
		this.loadIndex(index);
	}
	
	private void loadIndex(string index)
	{
		if (xmlDoc.DocumentElement.Name == "plist")
		{
			XmlNodeList keyList = xmlDoc.DocumentElement.SelectNodes("dict/key");
			foreach (XmlNode keyNode in keyList)
			{
				if(keyNode.InnerText == "candyUpgrades")
				{
					XmlNode indicesNode = keyNode.NextSibling;
					XmlNodeList indicesChildList = indicesNode.ChildNodes;
					foreach(XmlNode indicesChild in indicesChildList)
					{
						if(indicesChild.InnerText == index)
						{
							// indexNode is the same node as indicesNode, so this loop rescans the
							// same children to reach the index key's value.
							XmlNode indexNode = keyNode.NextSibling;
							XmlNodeList indexChildList = indexNode.ChildNodes;
							foreach(XmlNode indexChild in indexChildList)
							{
								if(indexChild.InnerText == index)
								{
									XmlNode levelNode = indexChild.NextSibling;
									XmlNodeList levelChildList = levelNode.ChildNodes;
									foreach(XmlNode levelChild in levelChildList)
									{
										for(int i=1; i<CandyUpgradeList.ITEM_MAX; i++)
										{
											// Levels are added in document order, not numeric
											// order.
											if(levelChild.InnerText == i.ToString())
											{	
												CandyUpgradeModel candyUpgradeModel = new CandyUpgradeModel();
												XmlNode keyNode2 = levelChild.NextSibling;
												XmlNodeList keyNodeList2 = keyNode2.ChildNodes;
												foreach(XmlNode keyNodeItem2 in keyNodeList2)
												{
													if(keyNodeItem2.InnerText == "bigCoin")
													{
														// bigCoin and score stay raw strings; the three
														// chances parse with the invariant culture, and
														// smallCoin parses as an integer.
														candyUpgradeModel.bigCoin = keyNodeItem2.NextSibling.InnerText;
													}
													else if(keyNodeItem2.InnerText == "chanceMultiplier")
													{
														candyUpgradeModel.chanceMultiplier = float.Parse(keyNodeItem2.NextSibling.InnerText, CultureInfo.InvariantCulture);
													}
													else if(keyNodeItem2.InnerText == "doubleChance")
													{
														candyUpgradeModel.doubleChance = float.Parse(keyNodeItem2.NextSibling.InnerText, CultureInfo.InvariantCulture);
													}
													else if(keyNodeItem2.InnerText == "score")
													{
														candyUpgradeModel.score = keyNodeItem2.NextSibling.InnerText;
													}
													else if(keyNodeItem2.InnerText == "smallCoin")
													{
														candyUpgradeModel.smallCoin = int.Parse(keyNodeItem2.NextSibling.InnerText);
													}
													else if(keyNodeItem2.InnerText == "tripleChance")
													{
														candyUpgradeModel.tripleChance = float.Parse(keyNodeItem2.NextSibling.InnerText, CultureInfo.InvariantCulture);
													}
												}
												this.candyUpgradeList.Add(candyUpgradeModel);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	public CandyUpgradeListV2 CloneToV2 ()
	{
		CandyUpgradeListV2 ret = new CandyUpgradeListV2 () {
			CandyUpgradeModels = this.candyUpgradeList.ToArray() as CandyUpgradeModel[],
		};
		return ret;
	}
} // CandyUpgradeList 
