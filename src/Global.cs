/*
 * Loads the UI scene additively beside the current one and opens an analytics session. The saved
 * best, coins, gems and character name are logged as one screen entry. Escape quits the
 * application.
 */
using UnityEngine;
using System.Text;

public class Global : MonoBehaviour {

    public GoogleAnalyticsV3 googleAnalytics;
    private string current_level;

    // Use this for initialization
    void Start () {
        Application.LoadLevelAdditiveAsync("UI");

        int totalGems = PlayerPrefs.GetInt("gems");
		int totalCoins = PlayerPrefs.GetInt("coins");
		int Best = PlayerPrefs.GetInt("Best");
		string CharacterName = PlayerPrefs.GetString("CharacterName");

        current_level = Application.loadedLevelName;
		
		googleAnalytics.StartSession();
		googleAnalytics.LogScreen("Best: "+Best+" | Coins: "+totalCoins+" | Gems: "+totalGems+" | Character: "+CharacterName);
    }

      void Update () {
            // On Android the back button arrives as Escape, so it quits too.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
}
