/*
 * Steps through five tooltips in order, tracked by toolIndex. Each tip shows only after timer
 * passes its delay (2 s, or 3 s for the phase tip) and advances when the player does what it says.
 * The fifth tip advances on its own after 8 s. Advancing resets timer and sets resetPannel, which
 * shrinks the backing and fades the text to zero during the next tip's delay. After index 5 no tip
 * matches, so the panel stays hidden.
 */
using UnityEngine;

public class Tutorials : MonoBehaviour {
	
	public UILabel txt;
	private float timer;
	private int toolIndex;
	public GameObject tooltipBacking;
	
	bool resetPannel;
	
	void Update() {
		
		timer += Time.deltaTime;
		
		if(toolIndex == 0 && timer >= 2) {
			txt.text = "Move around using W A S D.";
			txt.alpha = Mathf.MoveTowards(txt.alpha, 1, Time.deltaTime * 2);
			// While a tip is up, the backing grows toward width 0.3 at 1 unit per second, and the
			// text fades in over half a second.
			tooltipBacking.transform.localScale = Vector3.MoveTowards(tooltipBacking.transform.localScale, new Vector3(0.3f, tooltipBacking.transform.localScale.y, tooltipBacking.transform.localScale.z), Time.deltaTime);
			
			if(Mathf.Abs(Input.GetAxis("Vertical")) >= 0.1f || Mathf.Abs(Input.GetAxis("Horizontal")) >= 0.1f) {
				// The reset finishes well inside the next 2 s delay. Alpha falls at 5 per second
				// (0.2 s from 1), and the backing shrinks 0.3 at 1 per second (0.3 s).
				resetPannel = true;
				timer = 0;
				toolIndex++;
			}
		}
		
		if(toolIndex == 1 && timer >= 2) {
			txt.text = "Jump using the SPACE bar.";
			txt.alpha = Mathf.MoveTowards(txt.alpha, 1, Time.deltaTime * 2);
			tooltipBacking.transform.localScale = Vector3.MoveTowards(tooltipBacking.transform.localScale, new Vector3(0.3f, tooltipBacking.transform.localScale.y, tooltipBacking.transform.localScale.z), Time.deltaTime);
			
			if(Input.GetKeyDown(KeyCode.Space)) {
				resetPannel = true;
				timer = 0;
				toolIndex++;
			}
		}
		
		if(toolIndex == 2 && timer >= 3) {
			txt.text = "Use the Left Mouse Button to change the Viscosium's phase.";
			txt.alpha = Mathf.MoveTowards(txt.alpha, 1, Time.deltaTime * 2);
			tooltipBacking.transform.localScale = Vector3.MoveTowards(tooltipBacking.transform.localScale, new Vector3(0.3f, tooltipBacking.transform.localScale.y, tooltipBacking.transform.localScale.z), Time.deltaTime);
			
			if(Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Mouse0)) {
				resetPannel = true;
				timer = 0;
				toolIndex++;
			}
		}
		
		if(toolIndex == 3 && timer >= 2) {
			txt.text = "Hold the Right Mouse Button to drag the Liquid Viscosium around.";
			txt.alpha = Mathf.MoveTowards(txt.alpha, 1, Time.deltaTime * 2);
			tooltipBacking.transform.localScale = Vector3.MoveTowards(tooltipBacking.transform.localScale, new Vector3(0.3f, tooltipBacking.transform.localScale.y, tooltipBacking.transform.localScale.z), Time.deltaTime);
			
			if(Input.GetKeyDown(KeyCode.Mouse1)) {
				resetPannel = true;
				timer = 0;
				toolIndex++;
			}
		}
		
		if(toolIndex == 4 && timer >= 2) {
			txt.text = "Your crosshair will spin when you're in range of interactive objects.";
			txt.alpha = Mathf.MoveTowards(txt.alpha, 1, Time.deltaTime * 2);
			tooltipBacking.transform.localScale = Vector3.MoveTowards(tooltipBacking.transform.localScale, new Vector3(0.3f, tooltipBacking.transform.localScale.y, tooltipBacking.transform.localScale.z), Time.deltaTime);
			
			// The block is entered at timer 2, so this tip stays up about 6 s before advancing.
			if(timer >= 8) {
				resetPannel = true;
				timer = 0;
				toolIndex++;
			}
		}
		
		if(resetPannel) {
			tooltipBacking.transform.localScale = Vector3.MoveTowards(tooltipBacking.transform.localScale, new Vector3(0, tooltipBacking.transform.localScale.y, tooltipBacking.transform.localScale.z), Time.deltaTime);
			txt.alpha = Mathf.MoveTowards(txt.alpha, 0, Time.deltaTime * 5);
			// Exact comparisons work here because MoveTowards lands exactly on its target.
			if(txt.alpha == 0) {
				if(tooltipBacking.transform.localScale.x == 0) {
					resetPannel = false;
				}
			}
		}
	}
}
