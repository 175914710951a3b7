/*
 * Holds fixed difficulty settings as four static clDifficultyDef entries, gathered in order in
 * Levels so that Levels[n] is Leveln.
 */
using UnityEngine;

public class clLevelDefs {

    /// <summary>
    /// Plain data record; the constructor copies each argument into the field of the same name.
    /// </summary>
    public class clDifficultyDef {
		public float difficultyLevelTimeToLive;
		public float minTimeToNewEnemy;
		public float rangeTimeToNewEnemy;
		public int maxEnemyCount;
		public int minEnemyLevelAllowed;
		public int maxEnemyLevelAllowed;
		public bool allowBoss;
		public float bossTimeInterval;
		public int maxBossAppear;
		public float defaultScrollFactor;
		public int waveEnemyCount;
		 
		 
		public clDifficultyDef(float difficultyLevelTimeToLive, float minTimeToNewEnemy, float rangeTimeToNewEnemy, 
								int maxEnemyCount, int minEnemyLevelAllowed, int maxEnemyLevelAllowed, bool allowBoss, 
								float bossTimeInterval, int maxBossAppear, float defaultScrollFactor, int waveEnemyCount)
		{
			this.difficultyLevelTimeToLive = difficultyLevelTimeToLive;
			this.minTimeToNewEnemy = minTimeToNewEnemy;
			this.rangeTimeToNewEnemy = rangeTimeToNewEnemy;
			this.maxEnemyCount = maxEnemyCount;
			this.minEnemyLevelAllowed = minEnemyLevelAllowed;
			this.maxEnemyLevelAllowed = maxEnemyLevelAllowed;
			this.allowBoss = allowBoss;
			this.bossTimeInterval = bossTimeInterval;
			this.maxBossAppear = maxBossAppear;
			this.defaultScrollFactor = defaultScrollFactor;
			this.waveEnemyCount = waveEnemyCount;	 
		}
	}
	
	public const float cDIFFICULTY_CHANGE_TIME_GAP = 0.0f; // value is in TIME travelled
	
	public const float cSTATIC_MOTION_SPEED = 1.0f; // value is in TIME travelled
	
	
	/// <summary>
	/// Arguments follow the constructor order: lifetime, minimum spawn time and its range, enemy
	/// cap, enemy level range, boss flag, boss interval, boss cap, scroll factor and wave size.
	/// Across the levels, only the minimum spawn time, its range, the level range and the boss cap
	/// differ.
	/// </summary>
	public static clDifficultyDef Level0			= new clDifficultyDef(16F, 0.6F , 0.1F, 20, 100, 100, false, 0.0F, 0, 1.5f, 2);
	public static clDifficultyDef Level1			= new clDifficultyDef(16F, 0.7F , 0.1F, 20, 0, 1, false, 0.0F, 0, 1.5f, 2);	
	public static clDifficultyDef Level2			= new clDifficultyDef(16F, 0.8F , 0.1F, 20, 0, 1, false, 0.0F, 1, 1.5f, 2);	
	public static clDifficultyDef Level3			= new clDifficultyDef(16F, 0.9F , 0.2F, 20, 0, 1, false, 0.0F, 1, 1.5f, 2);	
	
	/// <summary>
	/// Indexed by level number, so the order must stay Level0 to Level3.
	/// </summary>
	public static clDifficultyDef[] Levels = {Level0, Level1, Level2, Level3};
}
