/*
 * Plain data holder for a skin's index and tier, set once by the constructor.
 */
using UnityEngine;

public class Skin
{
	public int index;

	public enum Type { standard, legendary, premium };
	public Type type;

	public Skin(int _index, Type _type)
	{
		index = _index;
		type = _type;
	}
}
