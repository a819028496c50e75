/*
 * Asset holding description text for six passive stats and four skills, one string each.
 */
using UnityEngine;

public class SkillInfo : ScriptableObject {

	public string passiveDamage;
	public string passiveArmor;
	public string passiveMaxHealth;
	public string passiveRegen;
	public string passiveCrit;
	public string passiveSpeed;
	public string skill1;
	public string skill2;
	public string skill3;
	public string skill4;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
