/*
 * Handles candies that reach the eating trigger. It scores them, advances or resets the combo,
 * starts power modes, grants coins, adjusts the time-attack clock, then returns the candy after a
 * short delay. Its score, combo and flag fields are static and shared with Candy, which resets the
 * combo and raises isLessTime on misses; Update turns that flag into a time penalty. Start and
 * OnRestartGame reset the statics because static fields outlive any one instance. HUD popups are
 * rate-limited by flags that a coroutine clears 0.2 seconds after each popup.
 */
using UnityEngine;
using System.Collections;

public class EatCandy : MonoBehaviour 
{
	//candy effect 
	private const float delayToEatCandy = 0.2f;
    public const int candyForNormalMeal = 1;
    public const int candyForDoubleMeal = 2;
    public const int candyForTripleMeal = 3;
	public const int candyForCandyPlus = 3;

    //Mode Flash
    private const int candyMode = 0;
    private const int timeMode = 1;
		
    //Mode Base
    private const int increaseTime3 = 3;
    private const int decreaseTime2 = 2;
    private const int decreaseTime5 = 5;

    //var for bonus
    private const int coinMode1 = 1;
    private const int coinMode3 = 3;
    private const int coinMode5 = 5;

	public static bool beginEat = false;
	public static bool beginEatBad1 = false;
	public static bool beginEatBad2 = false;
	
	/// <summary>
	/// Static so that Candy can subtract miss penalties directly.
	/// </summary>
	public static int score = 0;
	/// <summary>
	/// Counts good candies eaten; in mode 0, reaching 3 adds time and starts the count over.
	/// </summary>
	private int candyPlus = 0;
    private bool isShowCandyModeHud = false;
    private bool isShowTimeModeHud = false;
	public static bool isLessTime = false;
    public static int mCoin = 0;
	
	public GameObject HeroPosition;
	/// <summary>
	/// Consecutive good non-power candies; reset by bad candies and misses, and fed to
	/// getMultiplier.
	/// </summary>
	public static int comboNumber = 0;
	public static bool addCombo = false;

    private bool isDoubleMeal = false;
    private bool isTripleMeal = false;
    private bool isSuperMeal = false;

    private ArrayList candyList = new ArrayList ();
	
	// Use this for initialization
	void Start () 
	{
		isLessTime = false;
		beginEat = false;
		beginEatBad1 = false;
		beginEatBad2 = false;
		
		score = 0;
		mCoin = 0;
		candyPlus = 0;
        isShowCandyModeHud = false;
        isShowTimeModeHud = false;
		comboNumber = 0;
	}
	
	private void OnRestartGame()
	{
		isLessTime = false;
		beginEat = false;
		beginEatBad1 = false;
		beginEatBad2 = false;
		
		score = 0;
		mCoin = 0;
		candyPlus = 0;
		isShowCandyModeHud = false;
		isShowTimeModeHud = false;
		comboNumber = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// candyList is emptied whenever the tongue size is zero or below.
		if(Tongue.tongueSize <= 0)
		{
			candyList.Clear();
		}

		// A miss flagged by Candy costs 2 seconds in mode 0. The flag is cleared only here, so in
		// other modes it stays set until Start or OnRestartGame clears it.
		if(isLessTime && GameManager.modeGame == 0)
		{
			this.genTimeMode(106);
			this.decreaseTime (decreaseTime2);
			isLessTime = false;
			// Set after genTimeMode, so the popup just shown blocks others until resetStateHud
			// clears the flag 0.2 seconds later.
			this.isShowTimeModeHud = true;
		}

		// Every third good candy in mode 0 adds 3 seconds, which increaseTime applies only while
		// the clock is above zero.
		if (candyPlus == candyForCandyPlus && 
		    GameManager.modeGame == 0)
		{
			this.candyPlus = 0;
			this.increaseTime(increaseTime3);
			this.genTimeMode(105);
			this.isShowTimeModeHud = true;
		}
		
		if (this.candyList != null)
		{
			// Two or three held candies reset candyPlus and grant a coin; more than three grant a
			// coin without the reset. This runs on every frame that the count holds.
			if (this.candyList.Count == candyForDoubleMeal) 
			{
				this.candyPlus = 0;
				this.genCoin(109, coinMode1);
			}
			else if (this.candyList.Count == candyForTripleMeal) 
			{
				this.candyPlus = 0;
				this.genCoin(109, coinMode1);
			}
			else if (this.candyList.Count > candyForTripleMeal)
			{
				this.genCoin(109, coinMode1);
			}
		}
	}

	//collision listeners
	private void OnTriggerEnter(Collider obj)
	{
		if(obj.tag == "Candy")
		{
			// play chewing sound
			AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.chewAudio_chew_1);
			GameManager.candyEatenPrf++;
			Candy candyScript = (Candy) obj.gameObject.GetComponent("Candy");
			
			// A power candy restores one life, capped at 3.
			if (candyScript.getCandyType() == (int)CandyTypeTable.CandyPower)	// 增益
			{
				if(LifeManager.life < 3)
				{
					LifeManager.life ++;
					LifeManager.isDecreaseHeart = true;
				}
			}

			// Power candies also pass here, so they count as eaten and extend the combo but earn
			// no score.
			if (candyScript.getCandyType() != (int)CandyTypeTable.CandyBad1 &&
			    candyScript.getCandyType() != (int)CandyTypeTable.CandyBad2)	// 减益
			{
				StatisticModel.INSTANCE.AddAmount(1f, STCountType.COUNT_CANDIES);
				beginEat = true;
				this.candyPlus++;

				// Red, blue and green candies start power modes instead of adding to the combo.
				if (candyScript.getCandyType() != (int)CandyTypeTable.CandyRed &&	// 红色
				    candyScript.getCandyType() != (int)CandyTypeTable.CandyBlue &&	// 蓝色
				    candyScript.getCandyType() != (int)CandyTypeTable.CandyGreen)	// 绿色
				{
					comboNumber++;
					if(GameManager.modeGame == 1)
					{
						GameManager.currentExperience ++;
					}
					
					// addCombo is only ever set here, once the combo passes 5.
					if (comboNumber > 5)
					{
						addCombo = true;
					}
				}
				
				// Example: the 25th candy in a combo gets multiplier 3, so yellow scores 3, orange
				// 6 and the large yellow 15. Coins are granted even when eatByTongue skips the
				// score.
				if (candyScript.getCandyType() == (int)CandyTypeTable.CandyYellow)	// 黄
				{
					// gets the score AFTER the combo are counted
					if(Tongue.eatByTongue == false)
					{
						getScore (candyForNormalMeal * getMultiplier(comboNumber));
					}
					this.genCoin(108, coinMode1);
				} 
				else if (candyScript.getCandyType() == (int)CandyTypeTable.CandyOrange)	// 橙
				{
					if(Tongue.eatByTongue == false)
					{
						getScore (candyForDoubleMeal * getMultiplier(comboNumber));
					}
					this.genCoin(108, coinMode3);
				}
				else if (candyScript.getCandyType () == (int)CandyTypeTable.CandyYellowMore)	// 大黄
				{
					if(Tongue.eatByTongue == false)
					{
						getScore (5 * getMultiplier(comboNumber));
					} 
					this.genCoin(108, coinMode5);
				}
				else if (candyScript.getCandyType() == (int)CandyTypeTable.CandyOrangeMore)
				{
					if(Tongue.eatByTongue == false)
					{
						getScore (candyForNormalMeal * getMultiplier(comboNumber));
					}
					this.genCoin(108, coinMode1);
				}
				else if (candyScript.getCandyType() == (int)CandyTypeTable.CandyRed)	// 红
				{
					// A power candy starts its mode only when no red, blue or purple mode is
					// already running; otherwise it is eaten with no effect.
					if(Hero.typeAnimation != "red" && Hero.typeAnimation != "blue" && Hero.typeAnimation != "purple")
					{
						StatisticModel.INSTANCE.AddAmount(1f, STCountType.COUNT_POWER_CANDIES); 
						GameManager.powerCandyPrf ++;
						GameManager.enterRedCandy = true;
					}
				}
				else if (candyScript.getCandyType() == (int)CandyTypeTable.CandyBlue)	// 蓝
				{
					if(Hero.typeAnimation != "red" && Hero.typeAnimation != "blue" && Hero.typeAnimation != "purple")
					{
						StatisticModel.INSTANCE.AddAmount(1f, STCountType.COUNT_POWER_CANDIES); 
						GameManager.powerCandyPrf ++;
						GameManager.enterBlueCandy = true;
					}
				}
				else if (candyScript.getCandyType() == (int)CandyTypeTable.CandyGreen)	// 绿
				{
					if(Hero.typeAnimation != "red" && Hero.typeAnimation != "blue" && Hero.typeAnimation != "purple")
					{
						StatisticModel.INSTANCE.AddAmount(1f, STCountType.COUNT_POWER_CANDIES); 
						GameManager.powerCandyPrf ++;
						GameManager.enterPurpleCandy = true;
					}
				}
			} 
			else if (candyScript.getCandyType() == (int)CandyTypeTable.CandyBad1)
			{
				GameManager.candyBadPrf ++;
				beginEatBad1 = true;
				
				comboNumber = 0;
				// A bad candy in mode 0 costs 4 seconds only while more than 5 remain, so on its
				// own it cannot bring the clock to zero.
				if(GameManager.timeAttack > 5 && GameManager.modeGame == 0)
				{
					this.decreaseTime(4);
					this.genTimeMode(107);
					this.isShowTimeModeHud = true;
				} 
			}
			else if (candyScript.getCandyType() == (int)CandyTypeTable.CandyBad2)
			{
				GameManager.candyBadPrf ++;
				beginEatBad2 = true;
				
				comboNumber = 0;
				if(GameManager.timeAttack > 5 && GameManager.modeGame == 0)
				{
					this.decreaseTime(4);
					this.genTimeMode(107);
					this.isShowTimeModeHud = true;
				}
			}
			
			// The candy is returned after delayToEatCandy rather than at once.
			StartCoroutine(destroyCandy(candyScript));
		}
	}
	
	IEnumerator destroyCandy(Candy candyScript)
	{
		yield return new WaitForSeconds(delayToEatCandy);
		
		// Unity compares a destroyed object equal to null, so a candy removed during the wait is
		// skipped.
		if(candyScript != null)
		{
			candyScript.DestroyOrPutOnPool();
		}
	}

	/// <summary>
	/// Shows the meal popup unless one is still within its cooldown.
	/// </summary>
	private void genMealMode(int mode)
    {
        if (!this.isShowCandyModeHud) 
		{
	        Vector3 screenPosition = new Vector3(526.7986f, 429.0266f, -0.1f);
	        GameObject candyModeObj = (GameObject)Instantiate(GameObjectPool.INSTANCE.CandyMode, 
	            screenPosition, Quaternion.identity);
	        CandyMode candyModeScript = (CandyMode)candyModeObj.GetComponent("CandyMode");
	        candyModeScript.loadMode(mode);
            StartCoroutine(resetStateHud(candyMode));
        }
    }
	
	private void genTimeMode(int mode)
    {
        if (!this.isShowTimeModeHud) 
		{
	        Vector3 screenPosition = new Vector3(515.7427f, 537.2816f, -0.1f);
	        GameObject timeModeObj = (GameObject)Instantiate(GameObjectPool.INSTANCE.TimeMode, 
	            screenPosition, Quaternion.identity);
	        TimeMode timeModeScript = (TimeMode)timeModeObj.GetComponent("TimeMode");
	        timeModeScript.loadMode(mode);
            StartCoroutine(resetStateHud(timeMode));
        }
    }

    /// <summary>
    /// Clears the cooldown flag chosen by mode after 0.2 seconds.
    /// </summary>
    IEnumerator resetStateHud(int mode)
    {
		yield return new WaitForSeconds(delayToEatCandy);

        if (mode == candyMode)
        {
            isShowCandyModeHud = false;
        }
        else if (mode == timeMode)
        {
            isShowTimeModeHud = false;
        }
    }

    //
    // Genarate the Coin on Hud of GameScene
    // 
    private void genCoin(int mode, int total)
    {
        // In the tutorial (mode 2), coins appear only after state 5; in any other mode the
        // condition always passes.
        if (GameManager.modeGame != 2 || (GameManager.modeGame == 2 && TutorialManager.currentState > 5))
        {
            for (int i = 0; i < total; i++)
            {
                AudioManager.Instance.PlayOneShotWithClip(AudioManager.Instance.coin_blast_1);
                Vector3 genPosition = new Vector3(this.HeroPosition.transform.localPosition.x, this.HeroPosition.transform.localPosition.y + 170, -97.1f);
                GameObject coin = (GameObject)Instantiate(GameObjectPool.INSTANCE.CoinPrefab, 
                    genPosition, Quaternion.identity);
                Coin coinScript = (Coin)coin.GetComponent("Coin");
                coinScript.loadMode(mode);
            }
        }
    }

	/// <summary>
	/// Steps: a combo of 1 to 5 gives 1, 6 to 19 gives 2, then one more per 20, up to 8 at 120 and
	/// above.
	/// </summary>
	private int getMultiplier(int pCombo)
	{
		int multiplier = 0;
		
		if (pCombo >= 120)
		{
			multiplier = 8;
		}
		else if (pCombo >= 100)
		{
			multiplier = 7;
		}
		else if (pCombo >= 80)
		{
			multiplier = 6;
		}
		else if (pCombo >= 60)
		{
			multiplier = 5;
		}
		else if (pCombo >= 40)
		{
			multiplier = 4;
		}
		else if (pCombo >= 20)
		{
			multiplier = 3;
		}
		else if (pCombo >= 6)
		{
			multiplier = 2;
		}
		else
		{
			multiplier = 1;
		}
		
		return multiplier;
	}

	private void decreaseTime(int pTime)
	{
		// Clamps at zero: 3 seconds left minus 4 gives 0.
		if (GameManager.timeAttack <= pTime)
		{
			GameManager.timeAttack = 0;
		}
		else
		{
			GameManager.timeAttack -= pTime;
		}
	}

	private void increaseTime(int pTime)
	{
		// Bonuses do not revive an expired clock.
		if (GameManager.timeAttack > 0)
		{
			GameManager.timeAttack += pTime;
		}
	}

    private void getScore(int pScore)
    {
        score += pScore;
    }

} // public class EatCandy : MonoBehaviour
