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
