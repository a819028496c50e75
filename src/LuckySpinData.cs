using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of the rewards the lucky spin can land on.
/// </summary>
public class LuckySpinData : ScriptableObject
{
	public List<SpinRewardItem> listSpinReward;
}
