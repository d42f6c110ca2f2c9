/*
 * Makes the loadout parent transform bob up and down. Awake registers it as the static current
 * instance and records its starting local position. Update then offsets only y by a sine of time,
 * so x and z stay fixed.
 */
using System.Collections.Generic;

using UnityEngine;

public class LoadoutParent : MonoBehaviour {

	#region Base

	/// <summary>
	/// Set in Awake, so only the most recently awakened instance is reachable here.
	/// </summary>
	public static LoadoutParent current;
	public Transform loadoutParent;

	protected Vector3 originalPos;

	public float moveSpeed;
	public float moveHeight;

	protected List<Transform> parentTransforms = new List<Transform>();
	protected List<Vector3> parentOriginalPositions = new List<Vector3>();

	protected void Awake()
	{
		current = this;

		parentTransforms.Add(loadoutParent);
		// The position is captured once, so the bob always oscillates around where the object
		// started.
		parentOriginalPositions.Add(loadoutParent.transform.localPosition);
	}

	protected void Update()
	{
		// The y offset is sin(time * moveSpeed) * moveHeight, so a moveHeight of 10 swings the
		// object between 10 below and 10 above its original y.
		for (int a = 0; a < parentTransforms.Count; a++)
		{

			//Return if this menu is not enabled
			if (!parentTransforms[a].gameObject.activeInHierarchy)
				return;

			//Final Pos
			parentTransforms[a].localPosition = new Vector3(
				parentOriginalPositions[a].x,
				parentOriginalPositions[a].y + (Mathf.Sin(Time.time * moveSpeed) * moveHeight),
				parentOriginalPositions[a].z
			);
		}
	}

	public Transform GetLoadoutParent()
	{
		return loadoutParent;
	}

	#endregion Base
}
