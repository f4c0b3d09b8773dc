/*
 * A two-member enum naming the matter states SOLID and LIQUID.
 */
using UnityEngine;

public enum V_STATE
{
	SOLID,
	LIQUID
}
