/*
 * After the screen fade-out finishes, reveals two panels 0.1 s apart; a button choice then plays
 * the start sound, fades in and loads either the story menu or the chosen endless level.
 */
using UnityEngine;
using UnityEngine.UI;


public class EndlessMenuUI : MonoBehaviour 
{
	public CanvasGroup			endless1CG;
	public CanvasGroup			endless2CG;
	public Animation			endless1Anim;
	public Animation			endless2Anim;
	bool						_isStartedTransition;

	void Start()
	{
		ScreenFader.Instance.FadeOut(Init);
	}

	void Init()
	{
		endless1CG.alpha = 1;
		endless1Anim.Play();

		CallbackManager.Instance.doLater(() => {
			endless2CG.alpha = 1;
			endless2Anim.Play();
		}, 0.1f, false);
	}

	public void OnStoryMode()
	{
		// _isStartedTransition blocks repeat presses during the fade and is never reset here, so
		// only the first choice counts.
		if (_isStartedTransition)
			return;
		AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.START_GAME);
		_isStartedTransition = true;
		ScreenFader.Instance.FadeIn( () => {
			//return to story mode menu
			GameManager.Instance.LoadMenuScene();
		});
	}

	public void OnEndlessMode(int index)
	{
		if (_isStartedTransition)
			return;
		AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.START_GAME);
		_isStartedTransition = true;

		ScreenFader.Instance.FadeIn( () => {
			GameManager.Instance.EnterEndlessLevel(index);
		});
	}
}
