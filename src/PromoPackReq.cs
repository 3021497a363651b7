/*
 * Serializable thresholds for sessions, games and game balance, plus maxSessionAsks.
 */
using UnityEngine;

[System.Serializable]
public class PromoPackReq
{
	public int minimumSession;
	public int minimumGames;
	public int minimumGameBalance;

	public int maxSessionAsks;
}
