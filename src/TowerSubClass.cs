using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector data for one tower kind: identity, stats, projectile pool and spell texts.
/// </summary>
[System.Serializable]

public class TowerSubClass : MonoBehaviour 
{
	
	[Header("General")]
	public string 		towerName;			// name of the tower displayed in game
	/// <summary>
	/// IDs starting 10 are light towers and 20 dark ones.
	/// </summary>
	public int 			towerID;			// used to identify the tower in the campiagn code, 10xxx for light, 20xxx for dark
	/// <summary>
	/// TowerPlacement colours only types 1 to 3; source types leave the slot material unchanged.
	/// </summary>
	public int 			towerType;			// 1 melee, 2 ranged, 3 magic, 4 lightsource, 5 darksource
	public Sprite 		towerIcon;
	/// <summary>
	/// Kept as an int so rarity groups can be compared and ordered.
	/// </summary>
	public int 			rarity;				// common = 1, rare = 2, ultrarare = 3, legenday = 4, mythic = 5, celestial = 6, god = 7
	public bool 		isExoticTower;		// used to randomly select exotic towers for unlock panel (~0.1% chance)

	[Header("Stats")]
	public float 		handicap;			// penalty multiplier for attacks per second and/or attack range, has an inverse effect on BPS calculations
	public EnumSpeed 	enumSpeed;
	public float 		baseRange;			// simply the attack radius of the tower
	public EnumRange 	enumRange;
	public int 			baseCritChance;		// crit chance as a percentage

	[Header("Attacking")]
	public List<Projectile> projectilePool;

	[Header("Spells")]
	public Sprite 	activeSprite;	// spell button image
	public string 	activeTitle;	// spell title text in this button	
	/// <summary>
	/// Text is shown as written, so it must already end with the cooldown wording.
	/// </summary>
	public string 	activeDesc;		// spell description, should end in CD of X more seconds
	public int 		activeCooldownTime;				// number of seconds in spell cooldowm

	[Header("Exotic Stuff")]
	public Sprite 	passiveSprite1;
	public string 	passiveTitle1;					// spell description, passive or active
	public string 	passiveDesc1;					// spell description, passive or active

	public Sprite 	passiveSprite2;
	public string 	passiveTitle2;					// spell description, passive or active
	public string 	passiveDesc2;					// spell description, passive or active

	public Sprite 	passiveSprite3;
	public string 	passiveTitle3;					// spell description, passive or active
	public string 	passiveDesc3;					// spell description, passive or active

	public Sprite 	passiveSprite4;
	public string 	passiveTitle4;					// spell description, passive or active
	public string 	passiveDesc4;					// spell description, passive or active

	public Sprite 	passiveSprite5;
	public string 	passiveTitle5;					// spell description, passive or active
	public string 	passiveDesc5;					// spell description, passive or active
	
	/// <summary>
	/// Designer-facing labels; the numeric stats such as baseRange do the actual work.
	/// </summary>
	public enum EnumSpeed
	{
		VerySlow,
		Slow,
		Average,
		Fast,
		VeryFast
	}

	public enum EnumRange
	{
		VeryShort,
		Short,
		Average,
		Long,
		VeryLong
	}
}
