/*
 * Component exposing one Inspector-assigned Transform, itemContainer.
 */
using UnityEngine;

public class LoadoutItemGroup : MonoBehaviour {

	public Transform itemContainer;

}
