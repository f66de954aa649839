/*
 * Serializable set of challenge goals: survival time, score, jumps, coins and fuel.
 */
using UnityEngine;

[System.Serializable]
public class ChallangeData {
	public int timeToSurvive;
	public int taregetScore;
	public int targetJumps;
	public int targetCoins;
	public int targetFuels;
}
