/*
 * Holds an upgrade's coin and gem prices in obscured ints. They are read and set as plain ints
 * through implicit conversion.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public struct UpgradeSuitPrice
{
	[SerializeField] private ObscuredInt coinPrice;
	[SerializeField] private ObscuredInt gemPrice;

	public int CoinPrice{
		get{
			return coinPrice;
		}
		set{
			coinPrice = value;
		}
	}

	public int GemPrice{
		get{
			return gemPrice;
		}
		set{
			gemPrice = value;
		}
	}
}
