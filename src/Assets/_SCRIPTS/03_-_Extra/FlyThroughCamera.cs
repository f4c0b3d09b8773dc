/*
 * Flies the object along a list of waypoint paths, keeps it aimed at each path's focus point, and
 * loops forever. Start checks the paths, makes sure a Camera exists, puts the object on the first
 * waypoint and builds a full-screen GUITexture for fades. Each frame, MoveCamera steps toward the
 * current waypoint and advances the path and waypoint indices. Fade then moves the overlay alpha
 * toward opaque while the fade flag is set, and back to clear once it is cleared. The fade starts
 * near the end of each path, measured against the distance recorded when that path began.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FlyThroughTargets
{
    public Transform[] pathPoints;
    public Transform focusPoint;
}

public class FlyThroughCamera : MonoBehaviour 
{

    private Camera cam;
    public List<FlyThroughTargets> paths = new List<FlyThroughTargets>();
    /// <summary>
    /// Index of the path being flown; targetIndex is the waypoint within that path.
    /// </summary>
    private int index;
    public float movementSpeed = 10f;
    private GameObject transition;
    private GUITexture gt;
    public Color transitionColor = Color.black;
    private bool fade;
    /// <summary>
    /// Distance from a path's first position to its last waypoint, recorded when the path starts;
    /// the fade fires at 5% of it.
    /// </summary>
    private float maxDistance;
    private bool validPaths;
    private int targetIndex;

	// Use this for initialization
	void Start () 
    {
        validPaths = CheckForValidPaths(); 

        if(GetComponent<Camera>() != null)
        cam = GetComponent<Camera>();
        else
        {
            cam = gameObject.AddComponent<Camera>();
            // The camera needs a GUILayer to draw the GUITexture overlay.
            gameObject.AddComponent<GUILayer>();
            gameObject.AddComponent<AudioListener>();
        }
        if (validPaths)
        {
            // targetIndex is 0, so the first MoveCamera call is already within 3 units of its
            // target and moves on at once.
            transform.position = paths[0].pathPoints[0].position;
            CreateTransitionObject();
            maxDistance = GetMaximumDistance();
        }
	}
    private void CreateTransitionObject ()
    {
        transition = new GameObject("TRANSITON");
        gt = transition.AddComponent<GUITexture>();
        // GUITexture positions are in viewport space, so 0.5, 0.5 centres the overlay.
        transition.transform.position = new Vector3(0.5f,0.5f, 0.5f);
        gt.color = transitionColor;
        Texture2D t = new Texture2D(256, 256, TextureFormat.ARGB32, false);
        t.name = "tx";
        gt.texture = t;
    }
	// Update is called once per frame
	void Update () 
    {
        if (validPaths)
        {
            MoveCamera();
            Fade();
        }
	}
    private void Fade ()
    {
        if (fade)
        {
            // Alpha moves 2 per second, so a full fade in or out takes 0.5 s; once opaque the flag
            // clears and the else branch fades back.
            if (gt.color.a != 1)
            {
                gt.color = new Color(transitionColor.r, transitionColor.g, transitionColor.b, Mathf.MoveTowards(gt.color.a, 1, Time.deltaTime * 2));
            }else
            {
                fade = false;
            }
        }else
        {
            if (gt.color.a != 0)
            {
                gt.color = new Color(transitionColor.r, transitionColor.g, transitionColor.b, Mathf.MoveTowards(gt.color.a, 0, Time.deltaTime * 2));
            }
        }
    }
    private void MoveCamera ()
    {
        cam.transform.LookAt(paths[index].focusPoint);
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, paths[index].pathPoints[targetIndex].position, Time.deltaTime * movementSpeed);
        float d = Vector3.Distance(gameObject.transform.position, paths[index].pathPoints[targetIndex].position);
        // A waypoint counts as reached within 3 units, not on exact arrival.
        if (d <= 3)
        {
            targetIndex++;
            if (targetIndex >= paths[index].pathPoints.Length)
            {
                targetIndex = 0;
                // After the last waypoint the camera jumps, rather than flies, to the first
                // waypoint of the next path, or of path 0 after the last path.
                index++;
                if (index >= paths.Count)
                {
                    index = 0;
                    this.transform.position = paths[0].pathPoints[0].position;
                }else
                {
                    this.transform.position = paths[index].pathPoints[targetIndex].position;
                }
                maxDistance = GetMaximumDistance();
            }
        }
        // Example: a path that starts 200 units from its last waypoint fades once the camera is
        // within 10 units of it; the flag is set again on each frame this holds.
        if (GetMaximumDistance() <= maxDistance * 0.05f)
        {
            fade = true;
        }
    }
    private float GetMaximumDistance ()
    {
        int l = paths[index].pathPoints.Length - 1;
        return Vector3.Distance(gameObject.transform.position, paths[index].pathPoints[l].position);
    }
    private bool CheckForValidPaths ()
    {
        if (paths.Count == 0)
        {
            Debug.LogError("There are no paths set up on the fly-through camera. Stopping fly-through");
            return false;
        }
        foreach (FlyThroughTargets t in paths)
        {
            // A path with no points or a null point turns off the whole fly-through, because
            // MoveCamera and GetMaximumDistance index into the points without checks.
            if (t.pathPoints.Length == 0)
            {
                Debug.LogError("There is a path that does not contain any transforms! Stopping fly-through");
                return false;
            }
            if (t.focusPoint == null)
            {
                Debug.LogError("There is a path that is missing it's focus point! Stopping fly-through");
            }
            foreach (Transform tf in t.pathPoints)
            {
                if (tf == null)
                {
                    Debug.LogError("There is a path that contains a null transform! Stopping fly-through");
                    return false;
                }
            }
        }
        return true;
    }
}
