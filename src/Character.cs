/*
 * Drives the player piece in two modes split by the static Main.Play flag. Before a run, Update
 * lets swipes cycle through the prefabs in myObjects, and StartPlay buys locked characters with
 * saved coins and gems. During a run, FixedUpdate turns presses into lane-switching jumps.
 * OnCollisionEnter and OnTriggerEnter handle landings, deaths and pickups, and GoHome reloads the
 * scene. Progress is saved in PlayerPrefs under CharacterName, Character, coins, gems and
 * DeathCount, plus one key per prefab name holding "purchased". CharacterLane is set by landing on
 * an up or down surface and cleared by each jump, so each landing allows one jump.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TapjoyUnity;
using TapjoyUnity.Internal;

public class Character : MonoBehaviour {

    private string direction;
    //mouse things
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    public static ESwipeDirection swipeDirection;
    private bool tapped;
    /// <summary>
    /// Static so Main can read it without a reference. Statics also keep their value across the
    /// scene reload done by the restarts, which is why NormalRestart clears it.
    /// </summary>
    public static bool dead;
    public static bool preDeath;
    public static bool coinError;
    /// <summary>
    /// Copy of the saved death total, re-read from PlayerPrefs on each enemy hit.
    /// </summary>
    public static int DeathCount;
    public GameObject Shatter;
    public Text CharacterName;
    public Text PlayButtonText;
    /// <summary>
    /// Selectable character prefabs. An index into this array is the character number shown and
    /// saved, and each prefab's name is both its purchase key and its saved CharacterName.
    /// </summary>
    public GameObject[] myObjects;
    public GameObject[] section;
    private float TrackSpawnPosition;
    /// <summary>
    /// Index of the previewed prefab in myObjects. The swipe checks in Update keep it between 0 and
    /// CharacterMax.
    /// </summary>
    private int CharacterID;
    private string CharacterNameID;
    /// <summary>
    /// Last valid index of myObjects, so a list of five prefabs gives 4.
    /// </summary>
    private int CharacterMax;
    public GameObject PlayNow;
    public GameObject UnlockNow;
    public GameObject StartGame;
    public GameObject Price;
    public Text CoinPrice;
    public Text GemPrice;
    /// <summary>
    /// Holds "up" or "down" after landing on a surface with that tag, and is empty once a jump has
    /// used it.
    /// </summary>
    public string CharacterLane;
    /// <summary>
    /// Handles returned by AudioCenter.loadSound in Start and passed back to AudioCenter.playSound.
    /// </summary>
    private int swipe;
    private int unlock;
    private int plop;
    private int hit;
    private int coincollect;
    private int gemcollect;
    private int home;
    private int error;

    /// <summary>
    /// Set in Awake, so other objects reach the last Character to wake.
    /// </summary>
    public static Character instance;
    
    void Awake () {   
        instance = this;
    }

    public float minSwipeLength = 200f;
    void Start () {
        // Game time runs at seven times real time here; a death drops it to 3 and Main.AddToScore
        // raises it during a run.
        Time.timeScale = 7f;
        TrackSpawnPosition = -30;
        swipe = AudioCenter.loadSound( "Resources/Audio/Swipe2.mp3" );
        unlock = AudioCenter.loadSound( "Resources/Audio/Notification.mp3" );
        plop = AudioCenter.loadSound( "Resources/Audio/Plop1.wav" );
        hit = AudioCenter.loadSound( "Resources/Audio/Hit.wav" );
        coincollect = AudioCenter.loadSound( "Resources/Audio/PopClick1.mp3");
        gemcollect = AudioCenter.loadSound( "Resources/Audio/PopClick2.mp3");
        home = AudioCenter.loadSound( "Resources/Audio/Swipe.mp3");
        error = AudioCenter.loadSound( "Resources/Audio/Error.mp3");

        CharacterID = PlayerPrefs.GetInt("Character");
        CharacterNameID = PlayerPrefs.GetString("CharacterName");
		CharacterMax = myObjects.Length-1;
        Vector3 pos = new Vector3( 2f, 4f, -5f );

        // An empty saved name means none was stored yet, so Wormy is saved, owned and shown.
        if (CharacterNameID == string.Empty)
        {
            CharacterNameID = "Wormy";
            PlayerPrefs.SetString("CharacterName", "Wormy");
            PlayerPrefs.SetString("Wormy", "purchased");
        }

        // Clears any preview left under this object before the saved character is spawned as a
        // child.
        foreach (Transform child in transform) {
            Destroy(child.gameObject);
        }
     
        // Looks the saved name up among the prefab names. If none matches, nothing is spawned and
        // the labels and buttons keep their scene state.
        for (int x = 0; x < myObjects.Length; x++) { 
            if (CharacterNameID == myObjects[x].name) {
                GameObject character = (GameObject)Instantiate(myObjects[x], pos, Quaternion.identity);
                character.transform.parent = transform;
                PlayerPrefs.SetInt("Character", x);
				int maxDisplay = CharacterMax +1;
				int numDisplay = x+1;
				// Shows a one-based position, so a match at index 2 of five prefabs reads "3 / 5
				// " followed by its name.
				CharacterName.text = numDisplay.ToString() + " / " + maxDisplay.ToString() + "  " + myObjects[x].name;

                string CharacterPurchase = PlayerPrefs.GetString(myObjects[x].name);
                // Prices come from the single CharacterSettings instance, so every character shows
                // and costs the same two values.
                int coins = CharacterSettings.instance.PriceCoins;
                int gems = CharacterSettings.instance.PriceGems;

                CoinPrice.text = coins.ToString();
                GemPrice.text = gems.ToString();

                // An owned character gets the play button; any other gets the unlock button and
                // its price.
                if (CharacterPurchase != "purchased")
                {
                    PlayNow.SetActive(false);
                    UnlockNow.SetActive(true);
                    Price.SetActive(true);
                }
                else
                {
                    PlayNow.SetActive(true);
                    UnlockNow.SetActive(false);
                    Price.SetActive(false);
                }
                
            }   
        }

        // Both buttons call StartPlay, which decides from the saved purchase flag whether to buy
        // or to start.
        PlayNow.GetComponent<Button>().onClick.AddListener( () => StartPlay() );
        UnlockNow.GetComponent<Button>().onClick.AddListener( () => StartPlay() );
    }

    void FixedUpdate() {
        if (Main.Play == true)
        {
            // A press jumps only when the last landing set a lane. Clearing CharacterLane
            // afterwards stops later fixed steps from jumping again before the next landing.
            if (Input.GetMouseButtonDown (0))
            {
                HasMouseBeenPressed = false;
                if (CharacterLane == "up")
                {
                    AudioCenter.playSound( plop );
                    Vector3 velocity = GetComponent<Rigidbody>().velocity;
                    GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
                    // From an up surface the jump heads toward negative x with upward speed 6,
                    // keeping the z speed read before the reset.
                    velocity.x = -3.5f;
                    velocity.y = 6;
                    
                    GetComponent<Rigidbody>().velocity = velocity;
                    CharacterLane = string.Empty;
                }
                   
                if (CharacterLane == "down")
                {
                    
                    AudioCenter.playSound( plop );
                    Vector3 velocity = GetComponent<Rigidbody>().velocity;
                    // From a down surface the jump heads toward positive x, mirroring the up jump
                    // with the same upward speed.
                    velocity.x = 3.5f;
                    velocity.y = 6;
                    
                    GetComponent<Rigidbody>().velocity = velocity;
                    CharacterLane = string.Empty;
                }
                
            }
       }

       
    }

    public void StartPlay () {

        string CharacterName = PlayerPrefs.GetString("CharacterName");
        string CharacterPurchase = PlayerPrefs.GetString(CharacterName);
        int TotalCoins = PlayerPrefs.GetInt("coins");    
        int TotalGems = PlayerPrefs.GetInt("gems");   
        int CoinPrice = CharacterSettings.instance.PriceCoins;
        int GemsPrice = CharacterSettings.instance.PriceGems;

        // For a locked character, it buys only if both balances cover both prices; otherwise it
        // plays the error sound and changes nothing. Buying only unlocks, and a second call starts
        // the run.
        if (CharacterPurchase != "purchased")
        {
            if (TotalCoins >= CoinPrice && TotalGems >= GemsPrice)
            {
                // For example, 120 coins and 3 gems against prices of 100 and 2 leave 20 and 1.
                TotalCoins = TotalCoins - CoinPrice;
                TotalGems = TotalGems - GemsPrice;
                PlayerPrefs.SetInt("coins", TotalCoins);
                PlayerPrefs.SetInt("gems", TotalGems);
                // Needs active objects tagged CoinCount and GemCount that have a Text component.
                // FindWithTag returns null otherwise, and GetComponent would then throw.
                Text CoinCount = GameObject.FindWithTag("CoinCount").GetComponent<Text>();
                CoinCount.text = TotalCoins.ToString();
                Text GemCount = GameObject.FindWithTag("GemCount").GetComponent<Text>();
                GemCount.text = TotalGems.ToString();

                PlayerPrefs.SetString(CharacterName, "purchased");
                PlayNow.SetActive(true);
                UnlockNow.SetActive(false);
                Price.SetActive(false);
                AudioCenter.playSound(unlock);
            } else
            {
                AudioCenter.playSound(error);
            }
            
        }

        else
        {
            // For an owned character, it starts the run and gives the same opening jump as
            // FirstJump.
            Main.Play = true;
		    Main.StartGame = true;
		    dead = false;
            UI.instance.CheckHome();
            AudioCenter.playSound( plop );
            Vector3 velocity = GetComponent<Rigidbody>().velocity;
            GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
            velocity.x = -3.5f;
            velocity.y = 6;
            
            GetComponent<Rigidbody>().velocity = velocity;
            CharacterLane = string.Empty;
        }
       
    }

    public void FirstJump()
    {
        AudioCenter.playSound( plop );
        Vector3 velocity = GetComponent<Rigidbody>().velocity;
        GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
        velocity.x = -3.5f;
        velocity.y = 6;
        
        GetComponent<Rigidbody>().velocity = velocity;
        CharacterLane = string.Empty;
    }
    
    private void Update(){
        if (Main.Play == false)
        {

            // A left swipe moves to the next character, stopping at CharacterMax; the right swipe
            // below moves back, stopping at 0.
            if (SwipeController.isLeft() && CharacterID != CharacterMax)
            {
                AudioCenter.playSound( swipe );
                Vector3 pos = new Vector3( 2f, 4f, -5f );
                // From CharacterID 0 with five prefabs, one left swipe makes it 1 and the label
                // reads "2 / 5".
                CharacterID = CharacterID+1;

                // Removes the old preview so only one model stays parented here.
                foreach (Transform child in transform) {
                    Destroy(child.gameObject);
                }

                for (int x = 0; x < myObjects.Length; x++) { 
                    if (CharacterID == x)
                    {
                        GameObject character = (GameObject)Instantiate(myObjects[x], pos, Quaternion.identity);
                        character.transform.parent = transform;
						int maxDisplay = CharacterMax +1;
						int numDisplay = CharacterID+1;
						CharacterName.text = numDisplay.ToString() + " / " + maxDisplay.ToString() + "  " + myObjects[x].name;
                        // Saving both name and index makes the choice survive the scene reload,
                        // since Start looks the character up by the saved name.
                        PlayerPrefs.SetString("CharacterName", myObjects[x].name);
                        PlayerPrefs.SetInt("Character", x);

                        int coins = CharacterSettings.instance.PriceCoins;
                        int gems = CharacterSettings.instance.PriceGems;

                        CoinPrice.text = coins.ToString();
                        GemPrice.text = gems.ToString();

                        string CharacterPurchase = PlayerPrefs.GetString(myObjects[x].name);

                        if (CharacterPurchase != "purchased")
                        {

                            PlayNow.SetActive(false);
                            UnlockNow.SetActive(true);
                            Price.SetActive(true);
                        }
                        else
                        {
                            PlayNow.SetActive(true);
                            UnlockNow.SetActive(false);
                            Price.SetActive(false);
                        }
                        
                    }   
                }
            }
            // Same steps as the left swipe, one index lower.
            if (SwipeController.isRight() && CharacterID != 0)
            {
                AudioCenter.playSound( swipe );
                Vector3 pos = new Vector3( 2f, 4f, -5f );
                CharacterID = CharacterID-1;
                
                foreach (Transform child in transform) {
                    Destroy(child.gameObject);
                }
                
                for (int x = 0; x < myObjects.Length; x++) { 
                    if (CharacterID == x)
                    {
                        GameObject character = (GameObject)Instantiate(myObjects[x], pos, Quaternion.identity);
                        character.transform.parent = transform;
						int maxDisplay = CharacterMax +1;
						int numDisplay = CharacterID+1;
						CharacterName.text = numDisplay.ToString() + " / " + maxDisplay.ToString() + "  " + myObjects[x].name;
                        PlayerPrefs.SetString("CharacterName", myObjects[x].name);
                        PlayerPrefs.SetInt("Character", x);

                        int coins = CharacterSettings.instance.PriceCoins;
                        int gems = CharacterSettings.instance.PriceGems;

                        CoinPrice.text = coins.ToString();
                        GemPrice.text = gems.ToString();

                        string CharacterPurchase = PlayerPrefs.GetString(myObjects[x].name);

                        if (CharacterPurchase != "purchased")
                        {
                            PlayNow.SetActive(false);
                            UnlockNow.SetActive(true);
                            Price.SetActive(true);
                        }
                        else
                        {
                            PlayNow.SetActive(true);
                            UnlockNow.SetActive(false);
                            Price.SetActive(false);
                        }
                        
                    }   
                }
            }
        }


    }
    
    bool HasMouseBeenPressed = false;
    private bool hasHit;

    void OnCollisionEnter(Collision collision){
        // Every contact first stops the body. While a run is live and the player alive, it then
        // bounces 4 up and 2 toward negative z.
        GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);

        if (Main.Play == true && dead == false)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(0,4,-2);
        }

        if (collision.gameObject.tag == "up")
        {
            // Snaps to x = 2 and arms a jump toward negative x.
            CharacterLane = "up";
            Vector3 pos = transform.position;
            
            GetComponent<Rigidbody>().MovePosition( new Vector3(2,pos.y,pos.z) );
        }
        if (collision.gameObject.tag == "down")
        {
            // Snaps to x = -2.5 and arms a jump toward positive x.
            CharacterLane = "down";
            Vector3 pos = transform.position;
            
            GetComponent<Rigidbody>().MovePosition( new Vector3(-2.5f,pos.y,pos.z) );
        }
        
        if (collision.gameObject.tag == "enemy")
        {
            AudioCenter.playSound( hit );
            // Freezing every position and rotation axis holds the body where it hit.
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX |
                                     RigidbodyConstraints.FreezeRotationY |
                                     RigidbodyConstraints.FreezeRotationZ |
                                     RigidbodyConstraints.FreezePosition;
            
            dead = true;
            UI.instance.Death();

            // Needs an active object tagged Character; FindWithTag returns null otherwise, and the
            // next line throws.
            GameObject Character = GameObject.FindWithTag("Character");  
            
            Vector3 CharacterPos = Character.transform.position;

            Character.SetActive(false); 
            // The shatter effect spawns at the hidden character's x and z but at height 5, as a
            // child of this object.
            Vector3 pos = new Vector3( CharacterPos.x, 5f, CharacterPos.z );
            Time.timeScale = 3f;
            GameObject instantiatedPrefab = (GameObject)Instantiate(Shatter, pos, transform.rotation);
            instantiatedPrefab.transform.parent = transform;
 
            // Re-reading the stored count before adding one keeps the static field equal to the
            // saved total after each death.
            DeathCount = PlayerPrefs.GetInt("DeathCount");
            DeathCount++;
            PlayerPrefs.SetInt("DeathCount", DeathCount);
        }
    }

    public void GoHome()
    {
        // A living player is exploded before the reload; an already dead one reloads almost at
        // once.
        if (dead == false)
        {
            StartCoroutine(ExplodeRestart());
        } else {
            StartCoroutine(NormalRestart());   
        }
    }

    IEnumerator ExplodeRestart()
    {
        AudioCenter.playSound( hit );
        GameObject Character = GameObject.FindWithTag("Character");  
        
        Vector3 CharacterPos = Character.transform.position;

        Character.SetActive(false); 
        Vector3 pos = new Vector3( CharacterPos.x, 5f, CharacterPos.z );
        Time.timeScale = 3f;
        GameObject instantiatedPrefab = (GameObject)Instantiate(Shatter, pos, transform.rotation);
        instantiatedPrefab.transform.parent = transform;
        // WaitForSeconds counts scaled time, so at timeScale 3 this is about one real second.
        yield return new WaitForSeconds(3f);
        AudioCenter.playSound( home );
        // Static flags keep their values across LoadLevel, so they are reset before the scene
        // reloads.
        Main.Play = false;
		Main.StartGame = false;
		Application.LoadLevel (Application.loadedLevel);
    }

    IEnumerator NormalRestart()
    {
        // Restores the speed of 7, which also makes the 0.1 s wait below about 0.014 real seconds.
        Time.timeScale = 7f;
        AudioCenter.playSound( home );
            dead = false;
           
        yield return new WaitForSeconds(0.1f);
        
        Main.Play = false;
		Main.StartGame = false;
		Application.LoadLevel (Application.loadedLevel);
    }
    
         
    void OnTriggerEnter(Collider collect){

        
        // Each coin or gem adds one to the saved balance that StartPlay spends and refreshes the
        // matching label, which needs the tagged CoinCount or GemCount object.
        if (collect.gameObject.tag == "coin")
		{
			AudioCenter.playSound( coincollect );
			Destroy (collect.gameObject);
			
			int CollectedCoins = PlayerPrefs.GetInt("coins");
			CollectedCoins++;
			PlayerPrefs.SetInt("coins", CollectedCoins);
			
			Text CoinCount = GameObject.FindWithTag("CoinCount").GetComponent<Text>();
			CoinCount.text = CollectedCoins.ToString();
		}
		if (collect.gameObject.tag == "gem")
		{
            AudioCenter.playSound( gemcollect );
			Destroy (collect.gameObject);
			
			int CollectedGems = PlayerPrefs.GetInt("gems");
			CollectedGems++;
			PlayerPrefs.SetInt("gems", CollectedGems);
			
			Text GemCount = GameObject.FindWithTag("GemCount").GetComponent<Text>();
			GemCount.text = CollectedGems.ToString();
		}

        // Touching a SpawnTrack marker removes it and asks Main for the next section, keeping the
        // track growing ahead of the player.
        if (collect.gameObject.tag == "SpawnTrack"){
            Destroy (collect.gameObject);
            Main.instance.SpawnSection();
        }
    }
    

    
}
