/*
 * Unity ScriptableObject asset holding the chameleon, place and candy shop info arrays.
 */
using UnityEngine;

public class LevelConfig : ScriptableObject
{

    public ChameleonShopInfo[] ChameleonShopInfos;
    public PlaceShopInfo[] PlaceShopInfos;
    public CandyShopInfo[] CandyShopInfos;


}
