/*
 * Keeps the player's save state in memory and converts it to and from a WyrmTale JSON tree. The
 * state covers the selected map, the unlocked and last seen levels, the character type, and each
 * level's completion coin type and last coin collection. Serialize writes one note for each level
 * in the completion dictionary and pulls that level's coin array from the second dictionary.
 * Deserialize clears both dictionaries and refills them from those notes, so after a load they
 * share the same level ids.
 */
using UnityEngine;

using System.Collections.Generic;

public class PlayerData 
{
	int									_currentSelectedMap;
	Dictionary<string, Coin.TYPE>		_dictOfLevelCompletion;
	/// <summary>
	/// Keyed by level id, like the completion dictionary, but it can hold ids that have no
	/// completion entry.
	/// </summary>
	Dictionary<string, int[]>			_dictOfLastLevelCoinsCollected;
	int									_lastUnlockedLevel;
	int									_lastSeenLevel;
	LevelManager.PLAYER_TYPE			_currentPlayerType;

	public PlayerData()
	{
		_lastUnlockedLevel						= 0;
		_lastSeenLevel							= 0;
		_currentSelectedMap						= 0;
		_dictOfLevelCompletion					= new Dictionary<string, Coin.TYPE>();
		_dictOfLastLevelCoinsCollected			= new Dictionary<string, int[]>();

		_currentPlayerType	= LevelManager.PLAYER_TYPE.RAVEN;
	}

	public int currentSelectedMap
	{
		get
		{
			return _currentSelectedMap;
		}
	}

	public int lastUnlockedLevel
	{
		get
		{
			return _lastUnlockedLevel;
		}
	}

	public int lastSeenLevel
	{
		get
		{
			return _lastSeenLevel;
		}
	}

	public void SetPlayerType(LevelManager.PLAYER_TYPE playerType)
	{
		_currentPlayerType = playerType;
	}

	public LevelManager.PLAYER_TYPE GetPlayerType()
	{
		return _currentPlayerType;
	}
	
	public void SetCurrentSelectedMap(int currentSelectedMapId)
	{
		_currentSelectedMap = currentSelectedMapId;
	}

	/// <summary>
	/// Only ever raises the value; for example, at 5, a call with 3 leaves it at 5.
	/// </summary>
	public void SetLastUnlockedLevel(int newLevel)
	{
		if (newLevel > _lastUnlockedLevel)
			_lastUnlockedLevel = newLevel;
	}

	/// <summary>
	/// Unlike the unlocked level, any value overwrites this one, including a lower one.
	/// </summary>
	public void SetLastSeenLevel(int newLevel)
	{
		_lastSeenLevel = newLevel;
	}
	
	/// <summary>
	/// Inserts or overwrites, so the most recent coin type wins.
	/// </summary>
	public void SetLevelCompletion(string levelId, Coin.TYPE coinType)
	{
		if (_dictOfLevelCompletion.ContainsKey(levelId))
		{
			_dictOfLevelCompletion[levelId] = coinType;
		}
		else
		{
			_dictOfLevelCompletion.Add(levelId, coinType);
		}
	}
	
	public bool HasLevelProgress(string levelId)
	{
		return _dictOfLevelCompletion.ContainsKey(levelId);
	}

	/// <summary>
	/// An unknown level also reads as YELLOW; use HasLevelProgress to tell it apart from a stored
	/// YELLOW.
	/// </summary>
	public Coin.TYPE GetLevelCompletion(string levelId)
	{
		if (_dictOfLevelCompletion.ContainsKey(levelId))
		{
			return _dictOfLevelCompletion[levelId];
		}
		return Coin.TYPE.YELLOW;
	}

	public void SetLevelCoinCollected(string levelId, int[] coinsCollected)
	{
		if (_dictOfLastLevelCoinsCollected.ContainsKey(levelId))
		{
			_dictOfLastLevelCoinsCollected[levelId] = coinsCollected;
		}
		else
		{
			_dictOfLastLevelCoinsCollected.Add(levelId, coinsCollected);
		}
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException for a level with no stored collection.
	/// </summary>
	public int[] GetLastLevelCoinCollected(string levelId)
	{
		return _dictOfLastLevelCoinsCollected[levelId];
	}
	
	public WyrmTale.JSON Serialize()
	{
		var js = new WyrmTale.JSON();

		var playerDataJs = new WyrmTale.JSON();
		js["playerData"] = playerDataJs;

		playerDataJs["currentSelectedMap"] 	= _currentSelectedMap;
		playerDataJs["lastUnlockedLevel"] 	= _lastUnlockedLevel;
		playerDataJs["lastSeenLevel"] 		= _lastSeenLevel;

		// Sized to the completion count and filled in the dictionary's key enumeration order.
		var levelCompletionNotes = new WyrmTale.JSON[_dictOfLevelCompletion.Count];

		int i = 0;
		foreach(var key in _dictOfLevelCompletion.Keys)
		{
			var levelCompletionNote = new WyrmTale.JSON();
			levelCompletionNote["id"] = key;
			levelCompletionNote["completionCoinType"] = (int)_dictOfLevelCompletion[key];
			// A level with no recorded collection is written as four zeros.
			levelCompletionNote["lastCoinCollection"] = _dictOfLastLevelCoinsCollected.ContainsKey(key)? _dictOfLastLevelCoinsCollected[key] : new int[4];
			levelCompletionNotes[i] = levelCompletionNote;
			++i;
		}

		playerDataJs["levelCompletion"] = levelCompletionNotes;

		playerDataJs["playerType"] = (int)_currentPlayerType;

		return js;
	}

	public void Deserialize(WyrmTale.JSON js)
	{
		var playerDataJs 		= js.ToJSON("playerData");
		_currentSelectedMap 	= playerDataJs.ToInt("currentSelectedMap");
		_lastUnlockedLevel		= playerDataJs.ToInt("lastUnlockedLevel");
		_lastSeenLevel			= playerDataJs.ToInt("lastSeenLevel");

		_dictOfLevelCompletion.Clear();
		_dictOfLastLevelCoinsCollected.Clear();

		var levelCompletionNotes 		= playerDataJs.ToArray<WyrmTale.JSON>("levelCompletion");
		for (int i = 0; i < levelCompletionNotes.Length; ++i)
		{
			var id = levelCompletionNotes[i].ToString("id");
			// Add throws if the same id appears twice in the notes.
			_dictOfLevelCompletion.Add(id, (Coin.TYPE) levelCompletionNotes[i].ToInt("completionCoinType"));
			_dictOfLastLevelCoinsCollected.Add(id, levelCompletionNotes[i].ToArray<int>("lastCoinCollection"));
		}

		_currentPlayerType = (LevelManager.PLAYER_TYPE) playerDataJs.ToInt("playerType");
	}
}
