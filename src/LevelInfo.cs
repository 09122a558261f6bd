/*
 * Plain data record for one level. Level.Initialize copies movesCount and timeCount into
 * Level.moves and Level.time, and GetStarsCount reads scoresStars.
 */
using System;

public class LevelInfo
{
	public int id;
	public int episodeId;

	public long[] scoresStars;

	public string[][][] levelMap;
	public int[] creationCells;
	public uint topScore;
	public int ballsCount = 5;
	public int movesCount;
	public int timeCount;
	public TaskManager.Type taskType;
	public uint taskId;

	public uint bestScore;

	public uint seed;
	public bool firstTime = true;

	//Ingradients
	public int[] ingradients;
	public int[] ingradientsOnField;

	public int licoriceSpawn;
	public int licoriceMax;

	public int timebombExplosionTurns;
	public int timebombSpawn;
	public int timebombMax;

    public int lastScores;
}
