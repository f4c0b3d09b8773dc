// Small replacement for NGUI (not NGUI): the widgets' alpha, and the widgets the game uses.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIPanel : UIRect { }

public class UITexture : UIRect { }

public class UILabel : UIRect
{
	public string text = "";
}
