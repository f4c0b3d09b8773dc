public enum ObjectType
{
    GAMEOBJECT,
    PARTICLE
}
