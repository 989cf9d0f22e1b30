/*
 * Title screen logic. After the intro video it shows the debug reset button in debug mode, unlocks
 * the endless entry once the "CEREBERUS" level has any completion (or in debug mode), fades in the
 * scene and starts the menu music. The story and endless buttons fade out and enter their mode.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// handles the main logo menu.
/// </summary>
public class LogoUI : MonoBehaviour
{
    public Image bg;
    public GameObject resetDataBtn;
    bool _isStarted;

    const string LIVE_RESET = "LIVE_RESET";

    public GameObject endless;
    public GameObject endlessLocked;

    void Start()
    {
        MovieManager.Instance.PlayIntroVideo(StartLogo);
    }

    void StartLogo()
    {
        resetDataBtn.SetActive(GameManager.DEBUG_MODE);

        // Endless stays locked until that level's completion is anything other than EMPTY.
        bool showEndless = GameManager.Instance.Player.GetLevelCompletion("CEREBERUS") != Coin.TYPE.EMPTY || GameManager.DEBUG_MODE;
        endless.SetActive(showEndless);
        endlessLocked.SetActive(!showEndless);

        ScreenFader.Instance.FadeOut(OnFadeCompleted);
    }

    void OnFadeCompleted()
    {
        AudioManager.Instance.PlayMenuMusic();
    }

    /// <summary>
    /// On Start button
    /// </summary>
    public void OnStoryMode()
    {
        // Both mode buttons share this flag, so only the first press starts a fade and a scene
        // entry. Nothing here sets it back.
        if (_isStarted)
        {
            return;
        }

		AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.START_GAME);

        _isStarted = true;
        ScreenFader.Instance.FadeIn(delegate
        {
            GameManager.Instance.EnterStoryMode();
        });
    }

    public void OnEndlessMode()
    {
		if (_isStarted)
		{
			return;
		}

		AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.START_GAME);

		_isStarted = true;
		ScreenFader.Instance.FadeIn(delegate
		{
			GameManager.Instance.EnterEndlessMode();
		});
    }

    /// <summary>
    /// The button hides itself first so it cannot be pressed twice.
    /// </summary>
    public void OnResetData()
    {
        resetDataBtn.SetActive(false);
        GameManager.Instance.ResetData();
        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
    }
}
