/*
 * Shows a damage overlay. While activated, its UITexture alpha follows the public alpha field,
 * which other code sets. Otherwise the alpha is cleared to 0, unless the player is dead, so the
 * overlay stays after death.
 */
using UnityEngine;

public class UIDamageHook : MonoBehaviour {

	UITexture ui;
	public float alpha;
	public bool activated = false;
	
	Player p;
	
	void Awake(){
		
		p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		ui = GetComponent<UITexture>();
		
	}
	
	void Update(){
		
		if(activated){
			ui.alpha = alpha;
		}else if(ui.alpha != 0 && !p.isDead) {
			ui.alpha = 0;
		}
	}
}
