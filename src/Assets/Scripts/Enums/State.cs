/*
 * A two-member enum with the values HIGH and LOW.
 */
using UnityEngine;

public enum State
{
	HIGH,
	LOW
}
