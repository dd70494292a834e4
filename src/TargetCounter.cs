/*
 * Holds a target quantity and a current quantity as plain inspector fields.
 */
using UnityEngine;

[AddComponentMenu("Mibelio/T/Target Counter C#")]
public class TargetCounter : MonoBehaviour 
{
	public int TargetQuantity;
	public int CurrentQuantity;
}
