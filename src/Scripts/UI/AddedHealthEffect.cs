/*
 * An empty MonoBehaviour that adds no fields, methods or behaviour to its object.
 */
using UnityEngine;

public class AddedHealthEffect : MonoBehaviour
{
}
