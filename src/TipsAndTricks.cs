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
