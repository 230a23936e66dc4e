/*
 * Serializable record of cumulative play counters and the highest completed stage.
 */
using System;

[Serializable]
class SaveData {

	public int waves;
	public int wins;
	public int kills;
	public int highestCompletedStage;
	public int powerups;
	public int deaths;
}
