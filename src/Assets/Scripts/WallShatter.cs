/*
 * When a collider tagged WallRam enters this trigger, the wall spawns a shattered model and dust
 * at its own pose, detaches the ram's joints, then destroys itself.
 */
using UnityEngine;

public class WallShatter : MonoBehaviour {
	public GameObject shatteredModel, dust;

	void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.tag == "WallRam")
        {
            Instantiate(shatteredModel, this.gameObject.transform.position, this.gameObject.transform.rotation);
            GameObject instance = Instantiate(dust, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
            // Only the dust copy is timed for removal, after ten seconds; the shattered model is
            // left in the scene.
            Destroy(instance, 10);
            other.GetComponent<RamControl>().DetatchJoints();
            Destroy(this.gameObject);
           
        }
		
	}
}
