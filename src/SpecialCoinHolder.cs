/*
 * Keeps one holder object per coin type and hides all of them at Awake. Init shows the holder for
 * the chosen type and records its coins, so Reset can reactivate them after they have been
 * collected.
 */
using System.Collections.Generic;
using UnityEngine;
using static Platform;

public class SpecialCoinHolder : MonoBehaviour {

  [System.Serializable]
  public struct CoinHolder {
    public Coin.TYPE type;
    public GameObject holder;
  }

  public CoinHolder[] coinHolders;

  Dictionary<Coin.TYPE, GameObject> _dictOfCoinHolders;
  Coin[] _activeCoins;


  void Awake() {
    _dictOfCoinHolders = new Dictionary<Coin.TYPE, GameObject>();
    for(int i = 0; i < coinHolders.Length; i++) {
      // Two entries with the same type make Add throw.
      _dictOfCoinHolders.Add(coinHolders[i].type, coinHolders[i].holder);
      coinHolders[i].holder.SetActive(false);
    }
  }

  public void Init(Coin.TYPE coinType) {
    // An unknown type leaves the previously recorded coins in place; Init never hides a holder
    // shown by an earlier call.
    if(!_dictOfCoinHolders.ContainsKey(coinType)) { return; }
    if(_dictOfCoinHolders.Count > 0) {
      _dictOfCoinHolders[coinType].SetActive(true);
      // Coins already inactive are left out, because GetComponentsInChildren skips inactive
      // objects by default.
      _activeCoins = _dictOfCoinHolders[coinType].transform.GetComponentsInChildren<Coin>();
    }
  }

  public void Reset() {
    // Before any successful Init there are no coins to restore.
    if(_activeCoins == null) { return; }
    for(int j = 0; j < _activeCoins.Length; j++) {
      _activeCoins[j].gameObject.SetActive(true);
    }
  }
}
