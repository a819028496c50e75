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
	/// Getters and setters convert to and from the obscured fields implicitly, so callers only
	/// see ordinary types.
	/// </summary>
	public int DamagePlus{
		get{
			return damagePlus;
		}

		set{
			damagePlus = value ;
		}
	}

	public int ArmorPlus{
		get{
			return armorPlus;
		}

		set{
			armorPlus = value ;
		}
	}

	public int MaxHealthPlus{
		get{
			return maxHealthPlus;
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
