/*
 * Shows the end-of-level panel and records the outcome of the run. Show branches on the level kind
 * held by LevelManager (scripted, endless, or neither, which is handled as a boss level) to fill
 * the win or lose texts, the coin or score figures and the star display. It then writes completion
 * and per-level coin progress to the player data and saves it before showing one of the three
 * sub-panels. Show also keeps the LevelData it was given, and the restart handler uses that to
 * reload the same level; the other button handlers either go to a menu scene or restart the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndMenuUI : MonoBehaviour
{
    public Text title;
    public Text winLostText;
    public Text coinText;
    public Text resumeText;
    public StarsUI starsUI;
    
    [Header("Scripted Level")]
    public GameObject levelUI;

    [Header("Boss Level")]
    public GameObject bossUI;
    public Text bossTitle;
    public Text bossWinLostText;

    [Header("Endless Level")]
    public GameObject endlessUI;
    public Text endlessTitle;
    public Text coins;
    public Text enemy;
    public Text score;

    public GameObject menuBtn;
    public GameObject restartBtn;
    public GameObject retryBtn;

    LevelData _levelData;

    public void Show(LevelData levelData, bool isWin)
    {
        gameObject.SetActive(true);

        // title always the same
        title.text = levelData.levelName;

        // Win lose text
        if (LevelManager.Instance.isScriptedLevel)
        {
			// Scripted levels get the stage text and a resume label that reads Next after a win
			// and Retry after a loss.
			winLostText.text = isWin ? "STAGE COMPLETE" : "STAGE FAILED";
			resumeText.text = isWin ? "Next" : "Retry";
        }
        else
        {
			// Outside scripted levels the star display is never shown, so it is hidden before the
			// other texts are filled.
			starsUI.gameObject.SetActive(false);
            if (LevelManager.Instance.isEndless)
            {
				winLostText.text = string.Empty;
            }
            else
            {
				winLostText.text = isWin ? "STAGE COMPLETE" : "STAGE FAILED";
            }
			// In this branch the resume label is only rewritten for boss levels; an endless level
			// keeps the label's current text.
			if (LevelManager.Instance.bossType != LevelManager.BOSS_TYPE.NONE)
			{
				resumeText.text = isWin ? "Next" : "Retry";
			}
        }

        // Stored for the restart button, which reloads the level after Show has returned.
        _levelData = levelData;

        // coins
        int coinCount = LevelManager.Instance.playerInstance.GetYellowCoins();
        int enemyKills = LevelManager.Instance.playerInstance.GetEnemiesKilled();
		if (LevelManager.Instance.isEndless)
		{
			// Each kill is worth five coins, so 12 coins and 3 kills give a score of 12 + 15 = 27.
			int scoreCalc = coinCount + (enemyKills * 5);
            coins.text = coinCount.ToString();
            enemy.text = enemyKills.ToString();
			score.text = scoreCalc.ToString();

            // The endless score is handed to the persistent store under this level's id each time
            // the panel is shown for an endless run.
            PersistantDataManager.Instance.SetEndlessScore(_levelData.levelId, scoreCalc);
		}
        else
        {
			coinText.text = coinCount.ToString();
        }


        // challenge modes
		if (LevelManager.Instance.isScriptedLevel)
		{
			starsUI.gameObject.SetActive(false);
			// A challenge run is one whose coin type is neither EMPTY nor ALL; only then are the
			// stars shown and the per-level coin record updated.
			if (LevelManager.Instance.currentCoinType != Coin.TYPE.EMPTY && LevelManager.Instance.currentCoinType != Coin.TYPE.ALL)
			{
                starsUI.gameObject.SetActive(true);
				starsUI.Init(LevelManager.Instance.playerInstance.GetLevelCoinsEarned(), LevelManager.Instance.currentCoinType, false);
				if (isWin)
				{
					// True only when every slot of the earned-coins array is non-zero, meaning
					// every special coin of this challenge was collected.
					bool allAttemptsCompleted = HasAllStarsBeenCompleted();

					if (allAttemptsCompleted)
					{
						if (LevelManager.Instance.currentCoinType != Coin.TYPE.WHITE)
						{
                            // The next challenge is chosen by the enum's integer order, so
                            // completing one coin type unlocks the type after it. The
                            // collected-coin record is then reset to four zeros so the new
                            // challenge starts empty.
                            int coinTypeInt = (int)LevelManager.Instance.currentCoinType;
                            GameManager.Instance.Player.SetLevelCompletion(levelData.levelId, (Coin.TYPE)(coinTypeInt + 1));

                            // clear out the player data per level
                            GameManager.Instance.Player.SetLevelCoinCollected(levelData.levelId, new int[4]);
						}
						else
						{ // all challenge modes have been completed
							// WHITE is treated as the last challenge, so finishing it marks the
							// level as ALL instead of advancing further.
							GameManager.Instance.Player.SetLevelCompletion(levelData.levelId, Coin.TYPE.ALL);
						}
					}
					else
					{
						// On a win without every coin collected, the partial coin progress is
						// stored so it is not lost.
						GameManager.Instance.Player.SetLevelCoinCollected(levelData.levelId, LevelManager.Instance.playerInstance.GetLevelCoinsEarned());
					}
				}
			}else{
				// basic level complete
				if (isWin)
				{
					// A plain scripted win records BLUE as the completion level.
					GameManager.Instance.Player.SetLevelCompletion(levelData.levelId, Coin.TYPE.BLUE);
					// When the level unlocks challenge modes, the coin record is set to four zero
					// slots so the first challenge starts with nothing collected.
					if (levelData.UnlocksChallengeModes()) // only unlocks when not in challenge mode
					{
						GameManager.Instance.Player.SetLevelCoinCollected(levelData.levelId, new int[4]);
					}
				}
			}
		}
		else if (isWin)
		{ // not scripted level, tends to be bosses
			// Boss and endless wins also record BLUE; a loss records nothing here.
			GameManager.Instance.Player.SetLevelCompletion(levelData.levelId, Coin.TYPE.BLUE);
		}


        // Record Level Complete 
        if (isWin)
        {
            // Any win, in every mode, unlocks the level whose number follows this one.
            GameManager.Instance.Player.SetLastUnlockedLevel(levelData.levelNumber + 1); // set level you are going to unlock        
        }

        // Saving happens after all completion and coin updates, so one save holds the whole
        // result.
        GameManager.Instance.SavePersistantData();

		// buttons -----------------------------------------
		if (!LevelManager.Instance.isScriptedLevel || LevelManager.Instance.currentCoinType != Coin.TYPE.EMPTY)
        {
			// Outside plain scripted levels, and in challenge runs, the menu button is shown and
			// the retry button hidden.
			menuBtn.SetActive(true);
			retryBtn.SetActive(false);
        }
        else
        {
			// For a plain scripted level the menu button shows only while LevelManager reports the
			// level as not completed; the retry button is left unchanged.
			menuBtn.SetActive(!LevelManager.Instance.IsCompleted());
        }

        // UI
        // hide all
        levelUI.SetActive(false);
		// All three sub-panels are hidden first, so exactly one is active after the branch below.
		endlessUI.SetActive(false);
		bossUI.SetActive(false);

		if (LevelManager.Instance.isScriptedLevel)
        {
			levelUI.SetActive(true);
        }
        else if (LevelManager.Instance.isEndless)
		{
			endlessUI.SetActive(true);
			endlessTitle.text = "Infinity Mode";
		}
        else
        {
			// Any level that is neither scripted nor endless uses the boss panel.
			bossUI.SetActive(true);
            bossTitle.text = _levelData.levelName;
            bossWinLostText.text = isWin ? "BOSS DEFEATED" : "YOU DIED";
        }
    }

    /// <summary>
    /// Scans the earned-coin slots and stops at the first zero. An empty array counts as complete.
    /// </summary>
    bool HasAllStarsBeenCompleted()
    {
        int[] stars = LevelManager.Instance.playerInstance.GetLevelCoinsEarned();
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] == 0)
            {
                return false;
            }
        }
        return true;
    }

    public void Hide()
    {
        // Reset plays the click sound, so every call to Hide plays it.
        Reset();
        gameObject.SetActive(false);
    }

    void Reset()
    {
		starsUI.Reset();
		AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
    }

    /// <summary>
    /// On Menu button.
    /// </summary>
    public void OnMenuBtn()
    {
        if (LevelManager.Instance.isEndless)
        {
            GameManager.Instance.LoadEndlessScene();
        }
        else
        {
            // An end movie plays only when the level is completed and has a movie path; the menu
            // scene loads once the movie's callback runs.
            if (LevelManager.Instance.IsCompleted() && !string.IsNullOrEmpty(LevelManager.Instance.levelData.endMoviePath))
            {
                MovieManager.Instance.PlayCutsceneVideo(LevelManager.Instance.levelData.endMoviePath, () =>
                {
                    GameManager.Instance.LoadMenuScene();
                });
            }
            else
            {
                GameManager.Instance.LoadMenuScene();
            }
        }
        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
    }

    /// <summary>
    /// On Restart button.
    /// </summary>
    public void OnRestartBtn()
    {
        // When a screen fader exists, the level reloads after the fade-in finishes; without one it
        // reloads at once.
        if (ScreenFader.Instance != null)
        {
            ScreenFader.Instance.FadeIn(delegate
            {
                GameManager.Instance.LoadLevel(_levelData, true);
                AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
            });
        }
        else
        {
            GameManager.Instance.LoadLevel(_levelData, true);
            AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
        }
    }

    /// <summary>
    /// On Try Again. If you fail to finish a challenge mode
    /// </summary>
    public void OnTryAgainBtn()
    {
		// Pending delayed callbacks are cleared first so none of them runs during the restart or
		// scene load.
		CallbackManager.Instance.clearAll();
        Hide();
		AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
        // A completed scripted level goes back to the menu instead of replaying.
        if (LevelManager.Instance.isScriptedLevel && LevelManager.Instance.IsCompleted())
        {
            GameManager.Instance.LoadMenuScene();
        }
        else
        {
            LevelManager.Instance.RestartLevel();
        }
    }
}
