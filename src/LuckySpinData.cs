using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of the rewards the lucky spin can land on.
/// </summary>
public class LuckySpinData : ScriptableObject
{
	public List<SpinRewardItem> listSpinReward;
}

/// <summary>
/// A reward of the wheel: its weight in the draw, its slot on the wheel, what it gives and how much.
/// </summary>
[System.Serializable]
public class SpinRewardItem
{
	public int rate;
	public int positionOnWheel;
	public SpinReward reward;
	public int value;
}

/// <summary>
/// What a wheel slot or an online gift gives; the order indexes the reward sprites.
/// </summary>
public enum SpinReward
{
	GEM, COIN, SWORD, HEALTHSTACK, DAMAGESTACK, ARMORSTACK, SPEEDSTACK, FREESPIN
}
