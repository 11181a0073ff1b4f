/*
 * Each frame puts the camera at one of two fixed x/y spots, a run view or a menu view chosen by
 * Main.Play. It then moves both the camera and ColliderTrack to the player's z, so both follow the
 * player along the track.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

    public GameObject player;
    public GameObject ColliderTrack;
	private Color topColor = new Color(0.84705883f, 0.827451f, 0.78431374f, 1f);
	private Color bottomColor = new Color(0.8901961f, 0.78431374f, 0.7058824f, 1f);
	public int gradientLayer = 7;

    void Awake () {
       
        
    }


    // Update is called once per frame
    void Update () {

        if (Main.Play == true)
        {
            transform.position = new Vector3(-12f,10.7f,0f);
        } else {
            transform.position = new Vector3(-2.74f,6.5f,5.19f);
        }

        Vector3 pos = player.transform.position;
        Vector3 colliderpos = ColliderTrack.transform.position;
        Vector3 camera = transform.position;
        transform.position = new Vector3(camera.x,camera.y,pos.z);
        ColliderTrack.transform.position = new Vector3(colliderpos.x,colliderpos.y,pos.z);
    }
}
