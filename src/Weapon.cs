/*
 * Plain weapon data: index, category, type and body enums, plus four integer stats, all set once
 * by the constructor.
 */
using UnityEngine;

public class Weapon
{
	public int index;

	public enum Category { primary, secondary };
	public Category category;

	public enum Type { projectile, hitscan, premium };
	public Type type;

	public enum Body { single, dual };
	public Body body;

	/// <summary>
	/// LoadoutInfo reads these stats divided by 100 as bar widths, so values from 0 to 100 map to
	/// an empty to full bar.
	/// </summary>
	public int damageStat;
	public int firerateStat;
	public int reloadStat;
	public int clipsizeStat;

	public Weapon(int _index, Category _category, Type _type, Body _body, int _dmgStat, int _rateStat, int _reloadStat, int _clipsizeStat)
	{
		index = _index;
		category = _category;
		type = _type;
		body = _body;
		damageStat = _dmgStat;
		firerateStat = _rateStat;
		reloadStat = _reloadStat;
		clipsizeStat = _clipsizeStat;
	}
}
