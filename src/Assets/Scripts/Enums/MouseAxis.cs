/*
 * Names the two mouse axes, X and Y, as enum values.
 */
using UnityEngine;

public enum MouseAxis 
{
	X,
	Y
}
