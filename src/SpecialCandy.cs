/*
 * Builds fixed spawn lists of CandySetItem for two special patterns, spaced by a delayBetweenItems
 * of 0.3. Mode 0 mixes aimed items with default ones, and mode 1 is four default jelly1 items. Any
 * other mode leaves the list empty.
 */
using System.Collections.Generic;

public class SpecialCandy
{
	public float delayBetweenItems;
	public List<CandySetItem> candyList = new List<CandySetItem>();
	
	private const float VALUE_0_1 = 0.1f;
	private const float VALUE_0_5 = 0.5f;
	private const float VALUE_0_9 = 0.9f;
	private const float VALUE_0_2 = 0.2f;
	private const float VALUE_0_3 = 0.3f;
	private const float VALUE_ZERO = 0f;
	private const string CANDY_POINT_1 = "point1";
	private const string CANDY_POINT_5 = "point5";
	private const string CANDY_POINT_2 = "point2";
	private const string CANDY_JELLY_1 = "jelly1";
	
	public SpecialCandy (int pMode)
	{
		this.delayBetweenItems = VALUE_0_3;
		
		if (pMode == 0)
		{
			// Read the way Candy.candyWithType reads its percentages, item1 gives forceX 0.1 ± 0.1
			// (250 to 300), forceY 0.9 ± 0.1 (384 to 400) and start 0.5 ± 0.2 (233.6 to 374.4).
			CandySetItem item1 = new CandySetItem(CANDY_JELLY_1, 0f, VALUE_0_1, VALUE_0_1, VALUE_0_9, VALUE_0_1, VALUE_0_5, VALUE_0_2);
			CandySetItem item2 = new CandySetItem(CANDY_POINT_1, VALUE_0_3, VALUE_0_9, VALUE_0_1, VALUE_0_1, VALUE_0_1, VALUE_0_5, VALUE_0_2);
			// -1 in every percentage leaves these two items to Candy's default random launch.
			CandySetItem item3 = new CandySetItem(CANDY_POINT_2, 0f, -1f, -1f, -1f, -1f, -1f, -1f);
			CandySetItem item4 = new CandySetItem(CANDY_POINT_5, 0f, -1f, -1f, -1f, -1f, -1f, -1f);

			this.candyList.Add(item1);
			this.candyList.Add(item2);
			this.candyList.Add(item3);
			this.candyList.Add(item4);
		} 
		else if (pMode == 1)
		{
			for(int i = 0; i < 4; i++)
			{
				CandySetItem item = new CandySetItem(CANDY_JELLY_1, 0f, -1f, -1f, -1f, -1f, -1f, -1f);
				this.candyList.Add(item);
			}
		}
	}
}
