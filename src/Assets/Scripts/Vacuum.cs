using UnityEngine;

public class Vacuum : MonoBehaviour 
{
	//##variables

	public Transform releasePoint;
    public GameObject transportMaterial;

    public float suctionPower = 5f;           //Force of suction 
    public float respawnDelay = 3f;

    public bool	activated = true;				//Flag for enable/disable the vacuum (used in the lab assistant class (use this for the vacuum again)
                                                    //If this is set by default to false, the vacuum fx will not play
    public ParticleSystem[] ptcs;               //The sucking fx 
    public ChangeSirenLightColor[]  lights;     //the emergency lights
    public AudioClip[]	sounds;                 //the sounds used by the vacuum
    public AudioSource[] soundSources;          //the sources where the sounds are played from
    Vector3 adj = new Vector3(0, 1f, 0);        //A vertical adjustment which is made to set the distance from the material to the apex of the path
                                                //Without this apex adjustment, the samples will only move toward the tip of the conical path and will not bypass it

    float audioTimer;

    public bool lockVacuum = false;

    //##functions


    //Main activation callback, vists all vacuum assets and enables or disables them
	private void Start ()
	{
        if (activated)
        {
            for (int i = 0; i < ptcs.Length; i++)             //Play all particles
            {
                ptcs[i].Play();
            }

            for (int i = 0; i < lights.Length; i++)           //Set all lights to pulse
            {
                lights[i].ChangeColorGreen();
            }

            for (int i = 0; i < soundSources.Length; i++)     //Play the audio and set it to loop
            {
                AudioSource.PlayClipAtPoint(sounds[1], soundSources[i].transform.position, 10f);
                soundSources[i].clip = sounds[0];
                soundSources[i].loop = true;
                soundSources[i].pitch = 0.88f;

                soundSources[i].PlayDelayed(8.0f);
            }

            
        }

        else
        {
            suctionPower = 0;                               //Set the sucking power to zero so the assets won't move
            for (int i = 0; i < ptcs.Length; i++)           //Stop all particles
            {
                ptcs[i].Stop();
            }

            for (int i = 0; i < lights.Length; i++)        //Set all lights to red
            {
                lights[i].ChangeColorRed();
            }

        }
	
	}

    void Update()
    {

        //Check if the vacuum is activated and if it is play the audio in that case 
        if (activated && soundSources.Length > 0)
        {
            audioTimer += Time.deltaTime;
            if (audioTimer >= 8f)
            {
                for (int i = 0; i < soundSources.Length; i++)
                {
                    soundSources[i].volume = Mathf.Lerp(soundSources[i].volume, .3f, Time.deltaTime / 2.0f);
                }
            }

            suctionPower = Mathf.MoveTowards(suctionPower, 5, Time.deltaTime / 2.0f);
        }
        else
        {
            for (int i = 0; i < soundSources.Length; i++)
            {
                soundSources[i].volume = Mathf.Lerp(soundSources[i].volume, 0, Time.deltaTime);
            }
            audioTimer = 0;
        }
    }

    void OnTriggerEnter(Collider other)
	{
		if(other != null && activated && other.gameObject.tag == "v_liquid")
		{
			InteractiveCloth interactiveCloth = other.transform.root.GetComponent<InteractiveCloth>();
			interactiveCloth.externalAcceleration = (transform.root.position + adj  - interactiveCloth.renderer.bounds.center) * suctionPower;
			
			if(Vector3.Distance(interactiveCloth.renderer.bounds.center, transform.root.position +adj) <= 2.2f && interactiveCloth.gameObject.activeSelf)
			{
                Destroy(interactiveCloth.transform.root.gameObject);
                interactiveCloth.gameObject.SetActive(false);
				Invoke("RespawnSample", respawnDelay);
			}

		}
	}

	void OnTriggerStay(Collider other) 
	{
		if(other != null && activated)
		{
            if (other.gameObject.tag == "OUTTER_LIQUID_COL")
            {
                InteractiveCloth interactiveCloth = other.transform.root.GetComponent<InteractiveCloth>();
                interactiveCloth.externalAcceleration = (transform.root.position + adj - interactiveCloth.renderer.bounds.center) * suctionPower;

                if (Vector3.Distance(interactiveCloth.renderer.bounds.center, transform.root.position + adj) <= 2.2f && interactiveCloth.gameObject.activeSelf)
                {
                    Destroy(interactiveCloth.transform.root.gameObject);
                    interactiveCloth.gameObject.SetActive(false);
                    Invoke("RespawnSample", respawnDelay);
                }
            }
        }else if(!activated)
        {
            if (other.gameObject.tag == "OUTTER_LIQUID_COL")
            {
                InteractiveCloth interactiveCloth = other.transform.root.GetComponent<InteractiveCloth>();
                interactiveCloth.externalAcceleration = Vector3.zero;
            }
        }
	}

    void OnTriggerExit(Collider other)
    {
        if (other != null)
        {
            if (other.gameObject.tag == "OUTTER_LIQUID_COL")
            {
                InteractiveCloth interactiveCloth = other.transform.root.GetComponent<InteractiveCloth>();
                interactiveCloth.externalAcceleration = Vector3.zero;
            }

        }
    }

	//Spawns a new sample after 3 seconds from the released point
	void RespawnSample()
	{
        Vector3 pos = new Vector3(Random.Range(-0.3f, 0.3f) + releasePoint.position.x, releasePoint.position.y, Random.Range(-0.3f, 0.3f) + releasePoint.position.z);
		Instantiate (transportMaterial, pos, Quaternion.identity);
	}
    public void StopVacuum()
    {
        if (!lockVacuum)
        {
            for (int i = 0; i < ptcs.Length; i++)
            {
                ptcs[i].Stop();
            }

            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].ChangeColorRed();
            }

            for (int i = 0; i < soundSources.Length; i++)     //Play the audio and set it to loop
            {
                AudioSource.PlayClipAtPoint(sounds[2], soundSources[i].transform.position, 20f);
                soundSources[i].clip = sounds[0];
                soundSources[i].loop = true;
            }
            suctionPower = 0;
            activated = false;
        }

    }

    public void StartVacuum()
    {
        if (!lockVacuum)
        {
            for (int i = 0; i < ptcs.Length; i++)             //Play all particles
            {
                ptcs[i].Play();
            }

            for (int i = 0; i < lights.Length; i++)           //Set all lights to pulse
            {
                lights[i].ChangeColorGreen();
            }

            for (int i = 0; i < soundSources.Length; i++)     //Play the audio and set it to loop
            {
                AudioSource.PlayClipAtPoint(sounds[1], soundSources[i].transform.position, 20f);
                soundSources[i].clip = sounds[0];
                soundSources[i].loop = true;
                soundSources[i].pitch = 0.88f;

                soundSources[i].PlayDelayed(8.0f);
            }
            activated = true;
        }
    }
}
