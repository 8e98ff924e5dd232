/*
 * End screen for time-attack mode. After the shared base setup it sizes the title by language,
 * then animates score, coins and star progress upward from zero, one step per frame. Three
 * concurrent runs of one coroutine are each driven by their own flag and base field, which
 * InitEndGameTimeAttackGUI sets before starting them. Star markers and threshold labels follow the
 * whole-star count taken from GameManager.starForStage, and Continue stops audio and loads
 * "StageScene".
 */
using UnityEngine;
using System;
using System.Collections;


public class EndGameTimeAttackScript : BaseEndGameScript
{
    public UILabel timeAttackEndGameTitleLabel;

    public GameObject endGameView;
    public GameObject endStars;
    public GameObject endGameGroupButtons;
    public UILabel endTitleLabel;
    public UILabel endScoreLabel;
    public UILabel endCoinLabel;
    public UILabel starLevel1Label;
    public UILabel starLevel2Label;
    public UILabel starLevel3Label;
    public UISlider endProgressBar;

    private bool scoreUpdate = false;
    private bool coinUpdate = false;
    private bool starUpdate = false;

    private int scoreBase;
    private int coinBase;
    private float starProgressBase;

    protected override void Start()
    {
        base.Start();

        // Language IDs above 6, except 10, get the smaller 60 scale; IDs up to 6 and ID 10 get 94.
        if (PlayerInfo.INSTANCE.LanguageID > 6 && PlayerInfo.INSTANCE.LanguageID != 10)
        {
            timeAttackEndGameTitleLabel.gameObject.transform.localScale = new Vector3(60, 60, 1);
        }
        else
        {
            timeAttackEndGameTitleLabel.gameObject.transform.localScale = new Vector3(94, 94, 1);
        }

        InitEndGameTimeAttackGUI();
    }

    protected override void OnBtnContinueClicked()
    {
        AudioManager.Instance.StopAudio();
        Application.LoadLevel("StageScene");
    }

    void InitEndGameTimeAttackGUI()
    {
        int scoreGot = EatCandy.score;
        int coinGot = EatCandy.mCoin;

        int starsCount = 0;
        float starsProgress = GameManager.starForStage;

        if (PlayerInfo.INSTANCE.GetInfo(PlayerInfo.InfoType.SOUND_STATE) == 1)
        {
            AudioManager.Instance.SetAndPlayClip(AudioManager.Instance.scoreAudio_count_score_animate);
        }

        //SCORE Label
        scoreUpdate = true;
        scoreBase = 0;
        StartCoroutine(UpdateScoreOrCoinOrProgressBar(1, scoreGot, 0));

        //Coin Label
        coinUpdate = true;
        coinBase = 0;
        StartCoroutine(UpdateScoreOrCoinOrProgressBar(2, coinGot, 0));

        //Star Progress Bar
        starsCount = Mathf.FloorToInt(starsProgress);
        // FloorToInt drops the fraction, so starForStage 2.7 gives 2: labels 1 and 2 are hidden
        // and label 3 still shows its threshold. Counts outside 1 to 3 fall to default and show
        // all three labels.
        switch (starsCount)
        {
            case 1:
                starLevel1Label.gameObject.SetActive(false);
                break;
            case 2:
                starLevel1Label.gameObject.SetActive(false);
                starLevel2Label.gameObject.SetActive(false);
                break;
            case 3:
                starLevel1Label.gameObject.SetActive(false);
                starLevel2Label.gameObject.SetActive(false);
                starLevel3Label.gameObject.SetActive(false);
                break;
            default:
                starLevel1Label.gameObject.SetActive(true);
                starLevel2Label.gameObject.SetActive(true);
                starLevel3Label.gameObject.SetActive(true);
                break;
        }
        starLevel1Label.text = GameManager.basePointforStar1.ToString();
        starLevel2Label.text = GameManager.basePointforStar2.ToString();
        starLevel3Label.text = GameManager.basePointforStar3.ToString();

        //turn off star
        endStars.SetActive(true);
        foreach (Transform child in endStars.transform)
        {
            // Each child of endStars must be named with an integer, and a non-numeric name makes
            // Convert.ToInt32 throw. With 2 stars, children "1" and "2" stay visible.
            child.gameObject.SetActive(System.Convert.ToInt32(child.gameObject.name) <= starsCount ? true : false);
        }

        starUpdate = true;
        starProgressBase = 0.0f;
        // The slider target is starsProgress divided by three, so 2.7 stars fills it to 0.9.
        StartCoroutine(UpdateScoreOrCoinOrProgressBar(3, 0, starsProgress / 3.0f));
    }

    /// <summary>
    /// Mode 1 counts scoreBase, mode 2 coinBase and mode 3 starProgressBase. Each loop runs only
    /// while its flag is true, so the flag must be set before starting or the body never runs.
    /// </summary>
    IEnumerator UpdateScoreOrCoinOrProgressBar(int theMode, int theIntValue, float theFloatValue)
    {
        switch (theMode)
        {
            case 1:
                {
                    while (scoreUpdate == true)
                    {
                        // Score rises by 1 per frame, so 300 takes 300 frames. The clamp stops it
                        // from passing the target; a target of 0 clamps on the first step and ends
                        // at once.
                        scoreBase += 1;
                        if (scoreBase > theIntValue)
                        {
                            scoreBase = theIntValue;
                        }

                        if (scoreBase >= theIntValue)
                        {
                            scoreUpdate = false;
                            // Only the score loop stops audioSourceScore; the coin and star loops
                            // leave audio alone.
                            AudioManager.Instance.audioSourceScore.Stop();
                        }


                        endScoreLabel.text = scoreBase.ToString();
                        yield return null;
                    }
                }
                break;

            case 2:
                {
                    while (coinUpdate == true)
                    {
                        coinBase += 1;
                        if (coinBase >= theIntValue)
                        {
                            coinBase = theIntValue;
                            coinUpdate = false;
                        }
                        endCoinLabel.text = coinBase.ToString();
                        yield return null;
                    }
                }
                break;

            case 3:
                {
                    while (starUpdate == true)
                    {
                        // Progress rises by 0.01 per frame, so a target of 0.9 takes about 90
                        // frames before it snaps to the exact value.
                        starProgressBase += 0.01f;
                        if (starProgressBase >= theFloatValue)
                        {
                            starProgressBase = theFloatValue;
                            starUpdate = false;
                        }

                        endProgressBar.sliderValue = starProgressBase;
                        yield return null;
                    }
                }
                break;
        }
    }
}
