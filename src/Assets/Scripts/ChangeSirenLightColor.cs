using UnityEngine;

//The siren light on a vacuum, green while it runs and red when it stops
public class ChangeSirenLightColor : MonoBehaviour 
{
    public void ChangeColorGreen()
    {
        light.color = Color.green;
    }

    public void ChangeColorRed()
    {
        light.color = Color.red;
    }
}
