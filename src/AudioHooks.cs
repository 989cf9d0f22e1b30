/*
 * Holds inspector-filled sound definitions for six categories (UI, level, player, enemy and two
 * named groups), each entry pairing an enum key with clips, a looping flag, a start delay and a
 * volume. Init must run before any getter: it builds one dictionary per category from the matching
 * array, keeping the first entry for each key and logging any later duplicate. Each getter looks
 * up its category's dictionary and returns null for a key that no entry configured, so callers
 * must handle null. The dictionaries start null, so a getter called before Init throws a
 * NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioHooks: ScriptableObject {

	/// <summary>
	/// Each enum value is a lookup key; a value with no matching entry in its array simply makes
	/// the getter return null.
	/// </summary>
	public enum UI_EVENT
	{
		CLICK,
		START_GAME,
		START_LEVEL,
		BUTTON_REVEAL,
		MAP_MENU_TRANSTION,
		CHARACTER_SWITCH,
	}

	public enum ENEMY_EVENT
	{
		DEATH,

		JETPACK_ATTACK,
		LASER_ATTACK,
		GRUNT_FIRE,
		GRUNT_ELECTRICITY,
		BIRDMAN_ATTACK,
		BOMB_WHISTLE,
		BOMB_LAND,
	}

	public enum LEVEL_EVENT
	{
		PLATFORM_RED,
		PLATFORM_BLUE,
		CHECKPOINT,
		COIN_COLLECT,
		SPECIAL_COIN
	}

	public enum PLAYER_EVENT
	{
		DEATH_BY_FIRE,
		DEATH_BY_ELECTRICITY,
		DEATH_BY_WATER,
		DEATH_BY_AIR,

		SWITCH_RED,
		SWITCH_BLUE,
		
		JUMP,
		LAND,
		PULL,
		WALL_JUMP
	}

	public enum CEREBERUS_EVENT
	{
		MELEE_FIRE,
		MELEE_ELECTRIC,
		LASER,
		DIVE_DOWN,
		SWIM,
		RESURFACE,
		LAND,
		TAKE_DAMAGE,
		DEATH,
	}

	public enum POSEIDON_EVENT
	{
		FIRE_CANON,
		DEATH,
	}

	[HeaderAttribute("=============UI=============")]
	public UIEvent[]			uiEvents;
	/// <summary>
	/// Built from uiEvents by Init; the other five dictionaries below follow the same pattern for
	/// their own arrays.
	/// </summary>
	Dictionary<UI_EVENT, UIEvent>	_dictOfUIEvents;

	[HeaderAttribute("============LEVEL============")]
	public LevelEvent[]			levelEvents;
	Dictionary<LEVEL_EVENT, LevelEvent>	_dictOfLevelEvents;
	
	[HeaderAttribute("===========PLAYER===========")]
	public PlayerEvent[]		playerEvents;
	Dictionary<PLAYER_EVENT, PlayerEvent>	_dictOfPlayerEvents;

	[HeaderAttribute("===========ENEMY===========")]
	public EnemyEvent[]		enemyEvents;
	Dictionary<ENEMY_EVENT, EnemyEvent>	_dictOfEnemyEvents;

	[HeaderAttribute("===========CEREBERUS===========")]
	public CereberusEvent[]		cereberusEvents;
	Dictionary<CEREBERUS_EVENT, CereberusEvent>	_dictOfCereberusEvents;

	[HeaderAttribute("===========POSEIDON===========")]
	public PoseidonEvent[]		poseidonEvents;
	Dictionary<POSEIDON_EVENT, PoseidonEvent>	_dictOfPoseidonEvents;

	/// <summary>
	/// Fields shared by every category's entry; Serializable lets Unity edit arrays of the
	/// subclasses in the inspector.
	/// </summary>
	[System.Serializable]
	public class AudioEvent
	{
		public AudioClip[]	audioClips;
		public bool			isLooping;
		public float		startDelay;
		public float		volume = 1;
	}

	/// <summary>
	/// Each subclass only adds the eventType key that Init indexes the entry by.
	/// </summary>
	[System.Serializable]
	public class UIEvent : AudioEvent
	{
		public UI_EVENT		eventType;
	}

	[System.Serializable]
	public class EnemyEvent : AudioEvent
	{
		public ENEMY_EVENT		eventType;
	}

	[System.Serializable]
	public class PlayerEvent : AudioEvent
	{
		public PLAYER_EVENT		eventType;
	}

	[System.Serializable]
	public class LevelEvent : AudioEvent
	{
		public LEVEL_EVENT		eventType;
	}

	[System.Serializable]
	public class CereberusEvent : AudioEvent
	{
		public CEREBERUS_EVENT		eventType;
	}

	[System.Serializable]
	public class PoseidonEvent : AudioEvent
	{
		public POSEIDON_EVENT		eventType;
	}

	/// <summary>
	/// Rebuilds all six dictionaries from new instances, so calling it again drops earlier lookups
	/// and re-reads the arrays. Every array must be non-null, as must each element. Example:
	/// uiEvents holding CLICK, START_GAME, CLICK maps CLICK to element 0, maps START_GAME to
	/// element 1, and logs element 2 as a duplicate.
	/// </summary>
	public void Init()
	{
		_dictOfUIEvents		= new Dictionary<UI_EVENT, UIEvent>();

		for (int i = 0; i < uiEvents.Length; ++i)
		{
			// Checking before Add avoids the ArgumentException that Dictionary.Add throws for a
			// repeated key; the first entry wins.
			if (_dictOfUIEvents.ContainsKey(uiEvents[i].eventType))
			{
				Debug.Log("<color=red>[AUDIO]</color> " + uiEvents[i].eventType + " is a duplicate ui event");
				continue;
			}
			_dictOfUIEvents.Add(uiEvents[i].eventType, uiEvents[i]);
		}

		_dictOfLevelEvents		= new Dictionary<LEVEL_EVENT, LevelEvent>();

		for (int i = 0; i < levelEvents.Length; ++i)
		{
			if (_dictOfLevelEvents.ContainsKey(levelEvents[i].eventType))
			{
				Debug.Log("<color=red>[AUDIO]</color> " + levelEvents[i].eventType + " is a duplicate level event");
				continue;
			}
			_dictOfLevelEvents.Add(levelEvents[i].eventType, levelEvents[i]);
		}

		_dictOfPlayerEvents		= new Dictionary<PLAYER_EVENT, PlayerEvent>();

		for (int i = 0; i < playerEvents.Length; ++i)
		{
			if (_dictOfPlayerEvents.ContainsKey(playerEvents[i].eventType))
			{
				Debug.Log("<color=red>[AUDIO]</color> " + playerEvents[i].eventType + " is a duplicate player event");
				continue;
			}
			_dictOfPlayerEvents.Add(playerEvents[i].eventType, playerEvents[i]);
		}

		_dictOfEnemyEvents		= new Dictionary<ENEMY_EVENT, EnemyEvent>();

		for (int i = 0; i < enemyEvents.Length; ++i)
		{
			if (_dictOfEnemyEvents.ContainsKey(enemyEvents[i].eventType))
			{
				Debug.Log("<color=red>[AUDIO]</color> " + enemyEvents[i].eventType + " is a duplicate enemy event");
				continue;
			}
			_dictOfEnemyEvents.Add(enemyEvents[i].eventType, enemyEvents[i]);
		}

		_dictOfCereberusEvents		= new Dictionary<CEREBERUS_EVENT, CereberusEvent>();

		for (int i = 0; i < cereberusEvents.Length; ++i)
		{
			if (_dictOfCereberusEvents.ContainsKey(cereberusEvents[i].eventType))
			{
				Debug.Log("<color=red>[AUDIO]</color> " + cereberusEvents[i].eventType + " is a duplicate cereberus event");
				continue;
			}
			_dictOfCereberusEvents.Add(cereberusEvents[i].eventType, cereberusEvents[i]);
		}

		_dictOfPoseidonEvents		= new Dictionary<POSEIDON_EVENT, PoseidonEvent>();

		for (int i = 0; i < poseidonEvents.Length; ++i)
		{
			if (_dictOfPoseidonEvents.ContainsKey(poseidonEvents[i].eventType))
			{
				Debug.Log("<color=red>[AUDIO]</color> " + poseidonEvents[i].eventType + " is a duplicate poseidon event");
				continue;
			}
			_dictOfPoseidonEvents.Add(poseidonEvents[i].eventType, poseidonEvents[i]);
		}
	}

	/// <summary>
	/// Returns the base AudioEvent type so callers can treat every category alike; checking
	/// ContainsKey first avoids a KeyNotFoundException for unconfigured keys.
	/// </summary>
	public AudioEvent GetUIAudioEvent(UI_EVENT eventType)
	{
		if (_dictOfUIEvents.ContainsKey(eventType))
		{
			return _dictOfUIEvents[eventType];
		}
		return null;
	}

	/// <summary>
	/// Same lookup as the UI getter over the level dictionary; the remaining getters repeat it for
	/// their own categories.
	/// </summary>
	public AudioEvent GetLevelAudioEvent(LEVEL_EVENT eventType)
	{
		if (_dictOfLevelEvents.ContainsKey(eventType))
		{
			return _dictOfLevelEvents[eventType];
		}
		return null;
	}

	public AudioEvent GetPlayerAudioEvent(PLAYER_EVENT eventType)
	{
		if (_dictOfPlayerEvents.ContainsKey(eventType))
		{
			return _dictOfPlayerEvents[eventType];
		}
		return null;
	}

	public AudioEvent GetEnemyAudioEvent(ENEMY_EVENT eventType)
	{
		if (_dictOfEnemyEvents.ContainsKey(eventType))
		{
			return _dictOfEnemyEvents[eventType];
		}
		return null;
	}

	public AudioEvent GetCereberusAudioEvent(CEREBERUS_EVENT eventType)
	{
		if (_dictOfCereberusEvents.ContainsKey(eventType))
		{
			return _dictOfCereberusEvents[eventType];
		}
		return null;
	}

	public AudioEvent GetPoseidonAudioEvent(POSEIDON_EVENT eventType)
	{
		if (_dictOfPoseidonEvents.ContainsKey(eventType))
		{
			return _dictOfPoseidonEvents[eventType];
		}
		return null;
	}
}
