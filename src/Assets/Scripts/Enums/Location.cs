/// <summary>
/// Where material is being tracked; PTC is the pump itself.
/// </summary>
public enum Location
{
    INNER,          //Inner channel of the device, track the material from base (hardware core) to tip within the device
    OUTER,          //The outer tip, track the material from the tip to material release point outside of the device
    PTC             //The peristaltic pump in the base (hardware core)
}
