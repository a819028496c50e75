using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Stat bonuses for a suit, held in obscured fields so the values are not stored as plain numbers
/// in memory.
/// </summary>
[System.Serializable]
public struct SuitStaff
{
	[SerializeField] private ObscuredInt damagePlus;
	[SerializeField] private ObscuredInt armorPlus;
	[SerializeField] private ObscuredInt maxHealthPlus;
	[SerializeField] private ObscuredFloat speedPlus;
	[SerializeField] private ObscuredFloat critPlus;
	/// <summary>
	/// Getters cast back to plain int and setters implicitly re-obscure, so callers only see
	/// ordinary types.
	/// </summary>
	public int DamagePlus{
		get{
			return (int)damagePlus;
		}

		set{
			damagePlus = value ;
		}
	}

	public int ArmorPlus{
		get{
			return (int)armorPlus;
		}

		set{
			armorPlus = value ;
		}
	}

	public int MaxHealthPlus{
		get{
			return (int)maxHealthPlus;
		}

		set{
			maxHealthPlus = value ;
		}
	}

	public float SpeedPlus{
		get{
			return speedPlus;
		}

		set{
			speedPlus = value;
		}
	}

	public float CritPlus{
		get{
			return critPlus;
		}
		set{
			critPlus = value;
		}
	}
}
