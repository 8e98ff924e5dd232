using System.Collections.Generic;

/// <summary>
/// The shop rows' saved data, filled by the shop roots; -1 means nothing is selected.
/// </summary>
public class GamePlayConfigs
{
	private static GamePlayConfigs mInstance;
	
	public static GamePlayConfigs INSTANCE {
		get {
			if(mInstance == null) {
				mInstance = new GamePlayConfigs();
			}
			return mInstance;
		}
	}
	
	public List<CandyItemSavedData> CandyItemSavedDatas = new List<CandyItemSavedData>();
	public List<ChameleonSavedData> ChameleonSavedDatas = new List<ChameleonSavedData>();
	public List<PlaceItemSavedData> PlaceItemSavedDatas = new List<PlaceItemSavedData>();
	
	public int CurrChameleonIndex = -1;
	public int CurrPlaceIndex = -1;
}
