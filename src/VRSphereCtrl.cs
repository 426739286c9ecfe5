using UnityEngine;
using RenderHeads.Media.AVProVideo;

/// <summary>
/// Empty component, although Unity still calls its empty Start and Update.
/// </summary>
public class VRSphereCtrl : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}

public class YoutubeVideoWrap : MonoBehaviour
{

    void Start () 
    {
    }

    void Update () 
    {
    }

} // - class
