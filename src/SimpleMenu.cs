/*
 * Pause menu shown by GameUI. It starts hidden, fades in and out through an optional Animation,
 * and its buttons go to the menu scene, resume through GameUI, or restart the level and then
 * resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleMenu : MonoBehaviour
{
    public Image bg;
    public Text label;
    public GameObject resumeBtn;
    public GameObject menuBtn;
    public GameObject restartBtn;
	Animation _animation;

	void Awake()
	{
		// The menu is disabled in Awake and waits for Show(true) to turn it on.
		gameObject.SetActive(false);
        _animation = GetComponent<Animation>();
    }

    public void Show(bool val)
    {
        label.text = LevelManager.Instance.levelData.levelName;

        if (val)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // Deactivation waits 0.5 s so the FadeOut animation has time to play.
            CallbackManager.Instance.doLater(delegate
            {
                gameObject.SetActive(false);
            }, 0.5f, false);
        }
        if (_animation != null)
        {
            _animation.Play(val ? "FadeIn" : "FadeOut");
        }
    }

    public void MainMenu()
    {
        GameManager.Instance.LoadMenuScene();
    }

    public void Resume()
    {
        GameUI.Instance.OnPlayPressed();
    }
    public void Restart()
    {
		// Pending delayed callbacks are cleared before the restart. The resume call that follows
		// sets up a new delayed unpause.
		CallbackManager.Instance.clearAll();
		LevelManager.Instance.RestartLevel();
        GameUI.Instance.OnPlayPressed();
    }
}
