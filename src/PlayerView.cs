/*
 * Maps each character state to an animator clip name and plays it, and keeps one of two colour
 * particle trails running to match the character colour. Pull hides the current trail until the
 * next run. Death stops both trails, spawns a death effect chosen by player type and coloured by
 * the character, then hides the sprite a few frames later; Revive undoes this.
 */
using UnityEngine;

public class PlayerView : CharacterView
{
    public RuntimeAnimatorController regularController;
    public RuntimeAnimatorController deathController;
    public ParticleSystem blueEffect;
    public ParticleSystem redEffect;

    /// <summary>
    /// The trail for the current colour, set only by UpdateEffects; Pull stops it and the next Run
    /// restarts it.
    /// </summary>
    private ParticleSystem _currentEffect;
    private SpriteRenderer _renderer;
    private bool _temporarilyTurnOffFx;

    protected override void OnChangeColor(Platform.COLOR_TYPE newColor)
    {
        base.OnChangeColor(newColor);

        UpdateEffects(newColor);
        // The renderer is assigned only here, so the death callback and Revive need at least one
        // colour change to have run before them.
        _renderer = GetComponentInChildren<SpriteRenderer>();
    }

    protected override void OnChangeState(CharacterInstance.STATE newState)
    {
        if (newState == CharacterInstance.STATE.IDLE || newState == CharacterInstance.STATE.SPAWN)
        {
            _currentAnim = "Idle";
        }
        else if (newState == CharacterInstance.STATE.RUN)
        {
            _currentAnim = "Run";

            if(_temporarilyTurnOffFx)
            {
                // Only a trail stopped by a Pull is restarted here.
                _currentEffect.Play();
                _temporarilyTurnOffFx = false;
            }
        }
        else if (newState == CharacterInstance.STATE.JUMP)
        {
            _currentAnim = "Jump";
        }
        else if (newState == CharacterInstance.STATE.DOUBLE_JUMP)
        {
            _currentAnim = "DoubleJump";
        }
        else if (newState == CharacterInstance.STATE.FALL)
        {
            _currentAnim = "Fall";
        }
        else if (newState == CharacterInstance.STATE.LAND)
        {
            _currentAnim = "Land";
        }
        else if (newState == CharacterInstance.STATE.PULL)
        {
            _currentAnim = "Pull";
            _temporarilyTurnOffFx = true;
            _currentEffect.Stop();
        }
        else if (newState == CharacterInstance.STATE.ATTACK)
        {
            _currentAnim = "Attack";
        }
        else if (newState == CharacterInstance.STATE.BOUNCE_LEFT)
        {
            _currentAnim = "Bounce_FaceLeft";
        }
        else if (newState == CharacterInstance.STATE.BOUNCE_RIGHT)
        {
            _currentAnim = "Bounce_FaceRight";
        }
        else if (newState == CharacterInstance.STATE.RUN_ATTACK)
        {
            // The clip name is picked from the character colour at the moment the state is
            // entered.
            _currentAnim = _characterInstance.color == Platform.COLOR_TYPE.BLUE ? "Run_Attack_Blue" : "Run_Attack_Red";
        }
        else if (newState == CharacterInstance.STATE.JUMP_ATTACK)
        {
            _currentAnim = _characterInstance.color == Platform.COLOR_TYPE.BLUE ? "Jump_Attack_Blue" : "Jump_Attack_Red";
        }
        else if (newState == CharacterInstance.STATE.DEATH)
        {
            blueEffect.Stop();
            redEffect.Stop();

            GameObject deathEffect = null;

            LevelManager.PLAYER_TYPE type = GameManager.Instance.Player.GetPlayerType();
            if (type == LevelManager.PLAYER_TYPE.RAVEN)
            {
                deathEffect = LevelManager.SpawnGameObject("Effects/RavenDeathEffect", _characterInstance.CharTransform.position, false);
            }
            else
            {
                deathEffect = LevelManager.SpawnGameObject("Effects/OrionDeathEffect", _characterInstance.CharTransform.position, false);
            }

            // The death effect plays "Blue" for blue and "Red" for any other colour, and
            // Effect2D.Init then schedules the effect's own removal.
            deathEffect.GetComponent<Effect2D>().Init(_characterInstance.color == Platform.COLOR_TYPE.BLUE ? "Blue" : "Red");
            // The sprite is hidden three frames later rather than at once.
            CallbackManager.Instance.playAfterNthFrame(() =>
            {
                _renderer.enabled = false;
            }, 3);
        }

        _animator.Play(_currentAnim);
        _currentState = newState;

        // Spawn also switches the animator back to the regular controller.
        if (newState == CharacterInstance.STATE.SPAWN)
        {
            _animator.runtimeAnimatorController = regularController;
        }
    }

    public override void Revive()
    {
        _renderer.enabled = true;

        blueEffect.Stop();
        redEffect.Stop();

        UpdateEffects(Platform.COLOR_TYPE.BLUE);
    }

    private void UpdateEffects(Platform.COLOR_TYPE color)
    {
        ParticleSystem currEffect = color == Platform.COLOR_TYPE.BLUE ? blueEffect : redEffect;
        // For blue, blue plays and red stops; for red, the reverse.
        ParticleSystem otherEffect = color == Platform.COLOR_TYPE.RED ? blueEffect : redEffect;

        currEffect.Play();
        otherEffect.Stop();

        _currentEffect = currEffect;
    }
}
