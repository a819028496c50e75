using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asset holding the list of tips shown to the player.
/// </summary>
public class TipsAndTricks : ScriptableObject
{
	public List<HuongDan> listTipsAndTricks = new List<HuongDan>();
}

/// <summary>
/// One tip shown on the loading screen.
/// </summary>
[System.Serializable]
public class HuongDan
{
	public string tipContent;
}
