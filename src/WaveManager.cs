using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of units spawned together.
/// </summary>
[System.Serializable]
public class Wave {
	public List<Unit> listUnits;
	public Wave() {}
}

/// <summary>
/// An ordered list of waves; endless marks levels whose waves do not run out.
/// </summary>
[System.Serializable]
public class Level {
	public bool	endless;
	public	List<Wave>	listWaves;
	public Level() {}
}

/// <summary>
/// Asset holding the waves for every level plus boss spawn data.
/// </summary>
public class WaveManager : ScriptableObject {
	public	List<Level>	waveLevel;
	public List<BossInvokerData> bossInvokeInfo;

}

/// <summary>
/// One enemy of a wave: its spawn delay, its level and its type (0 to 4).
/// </summary>
[System.Serializable]
public class Unit {
	public float delay;
	public int level;
	public int enemyID;
}

/// <summary>
/// Brings boss number type into the level when wave invokeAtWave starts.
/// </summary>
[System.Serializable]
public class BossInvokerData {
	public int invokeAtWave;
	public int type;
	public int delay;
}
