using UnityEngine;

public enum MouseAxis 
{
	X,
	Y
}
public enum ObjectType
{
    GAMEOBJECT,
    PARTICLE
}
