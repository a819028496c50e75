using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level asset: a shared factor plus one DanTruyen entry per level.
/// </summary>
public class LevelData : ScriptableObject
{
	public float factor;
	public List<DanTruyen> listLevelData = new List<DanTruyen>();
}

/// <summary>
/// One level's story: its map name, its text and the bonus of its first clear.
/// </summary>
[System.Serializable]
public class DanTruyen
{
	public string mapName;
	public string levelContent;
	public int bonusCoinOnFirstClear;
	public int bonusExpOnFirstClear;
}
