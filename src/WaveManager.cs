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
