/*
 * Pairs one hall player's server data with the avatar object cloned for it.
 */
using UnityEngine;
using GameServer.ShareModel;

public class HallPlayerDictionary {
	
	public HallPlayer hallPlayer;
	
	public GameObject PlayerPrefab;
}
