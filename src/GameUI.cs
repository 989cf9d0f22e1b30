/*
 * Drives the in-level HUD and gives other code one static access point to it. When LevelManager
 * finishes initializing, Init sets the intro text, the challenge coin and the highlight sprites,
 * subscribes to the player's score, coin, special-coin and color events, and starts the intro
 * fade. The HUD also handles pause and resume, the delayed end menu, the screen flash, tutorial
 * panels and the boss health bar. Its tweens are fields so later calls can stop or replace the
 * running ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Handles everything in game UI related
/// </summary>
public class GameUI : MonoBehaviour
{
    public Text scoreText;
    public Text coinText;
    public GameObject pauseBtn;
    public GameObject playBtn;
    public Image cogRenderer;
    public Sprite[] cogRotateSprites;
    public float timeToRotate = 2f;
    bool _cogRotateFlip;
    public Animator bgEffectAnimator;

    public SimpleMenu simpleMenu;
    public EndMenuUI endMenu;

    public Text introLabel;
    public Text introChallengeLabel;
    public Image introChallengeCoin;
    public Image screenFlash;

    [Header("Tutorial")]
    public GameObject tutorialParent;
    public Image tutorialLeftSideBar;
    public Image tutorialRightSideBar;
    public Text tutorialText;
    public Image[] highlights;
    public Sprite[] highlightsPerColor;

	[Header("Boss Health Bar")]
	public GameObject bossHealthBarHolder;
	public Image bossHealthBar;

    bool _isChallengeLevel;

	static GameUI _instance;
	public static GameUI Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		// The newest instance becomes the shared one; OnDestroy clears it so the static accessor
		// does not keep a destroyed object.
		_instance = this;

		introLabel.gameObject.SetActive(false);
		introChallengeLabel.gameObject.SetActive(false);
		introChallengeCoin.gameObject.SetActive(false);
		bossHealthBarHolder.SetActive(false);
	}

	void OnDestroy()
	{
		_instance = null;
	}

    void Start()
    {
        LevelManager.Instance.OnInitialized += Init;
        // Swaps between the two cog sprites every timeToRotate seconds, which makes the cog look
        // like it is turning.
        InvokeRepeating("RotateCog", 0f, timeToRotate);
    }

	ZTweenFloat _tweenFloat;
	Vector2 _bossHealthBarSize;
	ZTweenFloat _bossHealthBarTween;
    void Init()
    {
        // Level ids missing from the GameManager dictionary show the label "Test Level".
        if (GameManager.Instance.dictOfLevelData.ContainsKey(LevelManager.Instance.levelDataId))
        {
            introLabel.text = GameManager.Instance.dictOfLevelData[LevelManager.Instance.levelDataId].levelName;
        }
        else
        {
            introLabel.text = "Test Level";
        }

		Coin.TYPE currentCoinType = LevelManager.Instance.currentCoinType;
		// Same challenge test as the end menu: any coin type except EMPTY and ALL.
		_isChallengeLevel = currentCoinType != Coin.TYPE.EMPTY && currentCoinType != Coin.TYPE.ALL;
		if (_isChallengeLevel)
		{ // if its a the challenge mode
            ShowIntroChallengeUI(currentCoinType);
        }

        coinText.text = "0";
        scoreText.text = "0";



        // The highlight sprites are picked by coin type only when the type is not ALL; the
        // highlights themselves stay hidden until a special coin is earned.
        if (currentCoinType != Coin.TYPE.ALL)
        {
            for (int i = 0; i < highlights.Length; i++)
            {
                SetSpriteForHighlight(highlights[i]);
            }
        }


        // These subscriptions are made on each initialization, and nothing in this class removes
        // them.
        LevelManager.Instance.playerInstance.OnChangeColor += HandleOnChangeColor;
		LevelManager.Instance.playerInstance.OnCoinEarned += HandleOnCoinEarned;
        LevelManager.Instance.playerInstance.OnSpecialCoinEarned += HandleOnSpecialCoinEarned;
        LevelManager.Instance.playerInstance.OnScoreUpdated += HandleOnScoreUpdated;
        StartCoroutine("FadeOutText");
    }


    void ShowIntroChallengeUI(Coin.TYPE coinType)
    {
        // The sprite array is indexed by the coin type's integer value, so its order has to follow
        // the enum.
        introChallengeCoin.sprite = highlightsPerColor[(int)coinType];
    }

    void SetSpriteForHighlight(Image img)
    {

        int index = (int)LevelManager.Instance.currentCoinType;
        img.sprite = highlightsPerColor[index];
    }

    public void Reset()
    {
        for (int i = 0; i < highlights.Length; i++)
        {
            highlights[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits 0.5 s, fades the intro in by steps of 0.05 every 0.05 s (about one second), holds it
    /// for 1 s, then fades it out the same way. The challenge label and coin are shown and faded
    /// only on challenge levels.
    /// </summary>
    IEnumerator FadeOutText()
    {
        yield return new WaitForSeconds(0.5f);
        introLabel.gameObject.SetActive(true);
        if (_isChallengeLevel)
        {
            introChallengeLabel.gameObject.SetActive(true);
            introChallengeCoin.gameObject.SetActive(true);
        }

        float i = 0f;
        while (i <= 1f)
        {
            i += 0.05f;
            introLabel.color = Color.Lerp(Color.clear, Color.white, i);
            if (_isChallengeLevel)
            {
                introChallengeLabel.color = Color.Lerp(Color.clear, Color.white, i);
                introChallengeCoin.color = Color.Lerp(Color.clear, Color.white, i);
            }
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(1f);


        i = 0f;
        while (i <= 1f)
        {
            i += 0.05f;
            introLabel.color = Color.Lerp(Color.white, Color.clear, i);

            if (_isChallengeLevel)
            {
                introChallengeLabel.color = Color.Lerp(Color.white, Color.clear, i);
                introChallengeCoin.color = Color.Lerp(Color.white, Color.clear, i);
            }

            yield return new WaitForSeconds(0.05f);
        }
    }

    void HandleOnScoreUpdated(int val)
    {
        scoreText.text = val.ToString();
    }

    void HandleOnCoinEarned(int val)
    {
        coinText.text = val.ToString();
    }

    /// <summary>
    /// The slot number indexes the highlights array directly, so it needs to be below
    /// highlights.Length.
    /// </summary>
    void HandleOnSpecialCoinEarned(int slot)
    {
        highlights[slot].gameObject.SetActive(true);
    }

    /// <summary>
    /// Only BLUE and RED trigger a background effect; other colors leave the animator as it is.
    /// </summary>
    void HandleOnChangeColor(Platform.COLOR_TYPE color)
    {
        if (color == Platform.COLOR_TYPE.BLUE)
        {
            bgEffectAnimator.Play("BlueEffect");
        }
        else if (color == Platform.COLOR_TYPE.RED)
        {
            bgEffectAnimator.Play("RedEffect");
        }
    }

    /// <summary>
    /// On the Pause Button is called
    /// </summary>
    public void OnPausePressed()
    {
        pauseBtn.SetActive(false);
        playBtn.SetActive(true);
        simpleMenu.Show(true);
        // The game is paused at once, while resuming in OnPlayPressed waits 0.25 s after the menu
        // starts to close.
        LevelManager.Instance.PauseGame(true);
        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
    }

    /// <summary>
    /// On the Play Button is called
    /// </summary>
    public void OnPlayPressed()
    {
        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
        pauseBtn.SetActive(true);
        playBtn.SetActive(false);
        simpleMenu.Show(false);
        // The delay gives the menu's fade-out time to play before gameplay resumes.
        CallbackManager.Instance.doLater(delegate
        {
            LevelManager.Instance.PauseGame(false);
        }, 0.25f, false);
    }

    void RotateCog()
    {
        _cogRotateFlip = !_cogRotateFlip;
        cogRenderer.sprite = _cogRotateFlip ? cogRotateSprites[0] : cogRotateSprites[1];
    }

    /// <summary>
    /// Shows the end game UI based on win lose
    /// </summary>
    /// <param name="isWin">If set to <c>true</c> is win.</param>
    public void ShowEndGameUI(LevelData levelData, bool isWin)
    {
        // The end menu appears one second after the level ends.
        CallbackManager.Instance.doLater(delegate
        {
            endMenu.Show(levelData, isWin);
        }, 1f, false);
    }

    public void DoScreenFlash()
    {
        StartCoroutine(DoFlashCoroutine());
    }

    /// <summary>
    /// Raises alpha by 0.2 roughly each frame to full white, then lowers it the same way; the
    /// 0.0001 s wait amounts to about one frame.
    /// </summary>
    IEnumerator DoFlashCoroutine()
    {
        screenFlash.gameObject.SetActive(true);
        float i = 0f;
        while (i < 1f)
        {
            i += 0.2f;
            screenFlash.color = new Color(1f, 1f, 1f, i);
            yield return new WaitForSeconds(0.0001f);
        }

        i = 1f;
        while (i > 0f)
        {
            i -= 0.2f;
            screenFlash.color = new Color(1f, 1f, 1f, i);
            yield return new WaitForSeconds(0.0001f);
        }

        screenFlash.gameObject.SetActive(false);
    }

	public enum TUTORIAL_TYPE
	{
		NONE,
		JUMP,
		DOUBLE_JUMP,
		SWITCH_COLOR
	}

    /// <summary>
    /// Shows the tutorial.
    /// </summary>
    /// <param name="tutorialString">Tutorial string.</param>
    /// <param name="useLeftSprite">If set to <c>true</c> shows the left side bar.</param>
    /// <param name="useRightSprite">If set to <c>true</c> shows the right side bar.</param>
    public void ShowTutorial(string tutorialString, bool useLeftSprite, bool useRightSprite)
    {
        tutorialParent.SetActive(true);
        tutorialText.text = tutorialString;
        tutorialRightSideBar.gameObject.SetActive(useRightSprite);
        tutorialLeftSideBar.gameObject.SetActive(useLeftSprite);
    }

    /// <summary>
    /// Tweens alpha from 0 to 0.5 over 0.35 s and starts again on completion, so the flash repeats.
    /// Only the newest tween is kept in _tweenFloat, which EndTutorial ends.
    /// </summary>
    void FlashLoop(Image img)
    {
		Color originalColor = img.color;
		_tweenFloat = new ZTweenFloat(0f, 0.5f, 0.35f, EasingEquations.Ease.Linear, 0f, true);
		_tweenFloat.onUpdateFunc = delegate(float val)
		{
            img.color = new Color(originalColor.r, originalColor.g, originalColor.b, val);
		};
        _tweenFloat.OnCompleteFunc = delegate
        {
			FlashLoop(img);
		};
		_tweenFloat.Start();
    }

    public void EndTutorial()
    {
		tutorialParent.gameObject.SetActive(false);
		if (_tweenFloat != null)
		{
			_tweenFloat.End();
		}

    }

	public void ShowBossUI()
	{
		bossHealthBarHolder.SetActive(true);
		// The original size is kept so that later width tweens keep its height.
		_bossHealthBarSize = bossHealthBar.rectTransform.sizeDelta;
		// animate the boss health to full with time delay
		bossHealthBar.rectTransform.sizeDelta = new Vector2(0.05f, _bossHealthBarSize.y);
		// After a 0.65 s delay the bar grows from 0 to 1835 wide over 0.5 s.
		_bossHealthBarTween = new ZTweenFloat(0f, 1835f, 0.5f, EasingEquations.Ease.EaseInExpo, 0.65f, false);
		_bossHealthBarTween.onUpdateFunc = delegate(float val)
		{
			bossHealthBar.rectTransform.sizeDelta = new Vector2(val, _bossHealthBarSize.y);
		};
		_bossHealthBarTween.Start();
	}

	public void UpdateBossHealth(float percent)
	{
		// The width is proportional to health, so 0.5 gives 915 and 1.0 gives 1830.
		float val = 1830 * percent; // slider box is at 1830
		if (_bossHealthBarTween != null)
		{
			// The running tween is removed first so the old and new tweens don't both set the
			// width.
			ZTweenManager.Instance.RemoveTween(_bossHealthBarTween);
		}
		// The new tween starts from the bar's current width, so a hit during a running animation
		// continues smoothly.
		_bossHealthBarTween = new ZTweenFloat(bossHealthBar.rectTransform.sizeDelta.x, val, 0.25f, EasingEquations.Ease.EaseInExpo, 0f, false);
		_bossHealthBarTween.onUpdateFunc = delegate (float value)
		{
			bossHealthBar.rectTransform.sizeDelta = new Vector2(value, _bossHealthBarSize.y);
		};
		_bossHealthBarTween.Start();
	}
}
