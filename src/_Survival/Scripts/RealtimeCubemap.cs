/*
 * Gives cloth a live reflection by rendering a cubemap from the centre of its renderer's bounds
 * into a render texture, bound to the material's "_Cube" property. Start builds the texture and a
 * helper camera that skips the DEBUG and UI layers, then draws all six faces once. It then redraws
 * them every refreshRate seconds. PollQuality must run before InvokeRepeating because the interval
 * is read when the repeat is scheduled. Lower quality levels get longer intervals.
 */
using UnityEngine;


[RequireComponent (typeof (ClothRenderer))]
public class RealtimeCubemap : MonoBehaviour {

    RenderTexture rt;
    Camera renderCam;
    GameObject camMount;
    ClothRenderer cr;

    public int resolution = 64;
    
    public bool updateRealtime = true;
    float refreshRate = 5.0f;


	void Start () {
        cr = GetComponent<ClothRenderer>();
        // A 16-bit depth buffer is used. resolution is read only here, so changing it after Start
        // has no effect.
        rt = new RenderTexture(resolution, resolution, 16);
        rt.isCubemap = true;
        rt.hideFlags = HideFlags.HideAndDontSave;

        camMount = new GameObject("CM_MOUNT_REALTIME");
        renderCam = camMount.AddComponent<Camera>();
        renderCam.farClipPlane = 100f;
        // The camera stays disabled between draws, so it renders only through RenderToCubemap and
        // never to the screen.
        renderCam.depth = -2f;

        renderCam.cullingMask &= ~(1 << LayerMask.NameToLayer("DEBUG"));
        renderCam.cullingMask &= ~(1 << LayerMask.NameToLayer("UI"));

        UpdateCameraPosition();
        PollQuality();
       
        // Each of the six low bits selects one cube face, so 63 (binary 111111) draws them all.
        DrawCubemap(63); //63 = All faces.
        InvokeRepeating("PrepareMap", 0, refreshRate);


    }

    // Draw cubemap in 6 steps
    void PrepareMap() {
        if (!updateRealtime) return;
        for (int i = 0; i < 6; ++i) {
            UpdateCameraPosition();
            // Faces are drawn one per call, e.g. i = 3 gives mask 8, and the camera is recentred
            // before each face.
            int faceMask = 1 << i;
            DrawCubemap(faceMask);
        }
    }

    void DrawCubemap(int faceMask) {
        renderCam.enabled = true;
        renderCam.RenderToCubemap(rt, faceMask);
        // The material is shared, so every renderer using it shows this same cubemap.
        cr.renderer.sharedMaterial.SetTexture("_Cube", rt);
        renderCam.enabled = false;
    }



    void UpdateCameraPosition() {
        camMount.transform.position = cr.renderer.bounds.center;
        camMount.transform.rotation = Quaternion.identity;
    }

    void PollQuality() {

        // Quality levels outside 0 to 5 keep the default interval of 5 seconds.
        switch (QualitySettings.GetQualityLevel()) {
            case 0://Fastest
                refreshRate = 27;
                break;
            case 1://Fast
                refreshRate = 19;
                break;
            case 2://Simple
                refreshRate = 14;
                break;
            case 3://Good
                refreshRate = 10;
                break;
            case 4://Beautiful
                refreshRate = 7;
                break;
            case 5://Fantastic
                refreshRate = 5;
                break;
        }



    }

    public void DestroyCam() {
        Destroy(camMount);
    }


}
