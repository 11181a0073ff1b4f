/*
 * Builds and scores the run. It seeds first-launch save data, lays track sections along negative
 * z, spawns background clouds on a timer and adds a point on each repeating tick. Play and
 * StartGame are static flags shared with Character and MainCamera; Character sets them to start a
 * run and clears them before reloading the scene. Character's SpawnTrack triggers call
 * SpawnSection, and each call places the next section 30 units beyond the previous one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TapjoyUnity;
using TapjoyUnity.Internal;

public class Main : MonoBehaviour {

    private string direction;
    //mouse things
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    public static ESwipeDirection swipeDirection;
    private bool tapped;
    private int TapCount;

    public GameObject section1;
    public GameObject section2;
    public GameObject section3;
    public GameObject section4;
    public GameObject section5;
    public GameObject section6;
    public GameObject[] section;
    public GameObject CloudBackground;
    public GameObject Cloud;
    public GameObject UIStart;
    private float TrackSpawnPosition;
    private Vector3 CameraPosition;
    public int CurrentScoreInt;

    public static Main instance;
    public static bool Play;
    public static bool StartGame;
    public GameObject CurrentScoreCanvas;
    
    void Awake () {
        instance = this;
        // -1 leaves the frame rate to the platform default.
        Application.targetFrameRate = -1;
        

        string init = PlayerPrefs.GetString("init");
		// An empty init key marks a first launch; the values written here make Sheepy the selected
		// and owned character.
		if (init == string.Empty)
		{
			PlayerPrefs.SetString("CharacterName", "Sheepy");
			PlayerPrefs.SetInt("Character", 0);
			PlayerPrefs.SetString("init", "false");
            PlayerPrefs.SetString("Sheepy", "purchased");
		}
    }

    public float minSwipeLength = 200f;
    private float TreeSpawnPosition = -30;
    private float TreeSpawnPosition2 = -30;

	void Start(){
        
        StartCoroutine(SpawnInitialSection());
        StartCoroutine(SpawnCloudBackground());
        // Invoke timing follows game time, so while timeScale is 7 a tick comes about once a real
        // second.
        InvokeRepeating("AddToScore", 1.0f, 7.0f);
        CameraPosition = Camera.main.transform.position;
    }

    public void AddToScore() {
        if (StartGame != false && Character.dead != true)
        { 
            // Needs an active object tagged CurrentScore with a Text component.
            Text CurrentScore = GameObject.FindWithTag("CurrentScore").GetComponent<Text>();
            CurrentScoreInt = CurrentScoreInt + 1;
            CurrentScore.text = CurrentScoreInt.ToString();
            // Scores 11 through 39 each add 0.07 to the speed, 29 steps or about 2.03 in all.
            if (CurrentScoreInt > 10 && CurrentScoreInt < 40)
            {
                Time.timeScale = Time.timeScale + 0.07f;
            }
        }
    }

    public void AddToBest(){
        int Best = PlayerPrefs.GetInt("Best");
        
        // Stores the score only when it beats the saved best.
        if (CurrentScoreInt > Best) {
            PlayerPrefs.SetInt ("Best", CurrentScoreInt);
        }
    }

    public void SpawnSection(){
        // Integer Random.Range excludes the upper bound, so this picks 0 to 17 and section needs
        // at least 18 entries. After the start at -30, sections land at z = -60, -90 and so on.
        int RandomSection = UnityEngine.Random.Range(0,18);
        TrackSpawnPosition = TrackSpawnPosition - 30f;
        Vector3 pos = new Vector3( 0f, 0f, TrackSpawnPosition );
        Instantiate(section[RandomSection],pos,Quaternion.identity);
    }
   
    IEnumerator SpawnInitialSection(){
        // The opening section is drawn only from the first 16 entries and placed at z = -30.
        int RandomSection = UnityEngine.Random.Range(0,16);
        TrackSpawnPosition = -30f;
        Vector3 pos = new Vector3( 0f, 0f, TrackSpawnPosition );
        Instantiate(section[RandomSection],pos,Quaternion.identity);
            yield return false;
    }

    IEnumerator SpawnCloudBackground(){
        while (true) {
            // The zero wait defers the first cloud by one frame. After that, one cloud spawns at
            // one of two fixed points every 90 game-time seconds for as long as this object runs
            // coroutines.
            yield return new WaitForSeconds(0f);
            Vector3 pos1 = new Vector3(1615f,-82f,-370f);
            Vector3 pos2 = new Vector3(184.4f,-90.3f,-370f);

            Vector3[] pos = { pos1, pos2 };
            
            int RandomPosition = UnityEngine.Random.Range(0,2);
            GameObject instantiatedPrefab = (GameObject)Instantiate(Cloud, pos[RandomPosition], Quaternion.identity);
            instantiatedPrefab.transform.parent = CloudBackground.transform;
            yield return new WaitForSeconds(90f); 
        }
    }

    public void ShowUIStart() {
        UIStart.SetActive(true);
    }

    public void HideUIStart() {
        UIStart.SetActive(false);
    }
}
