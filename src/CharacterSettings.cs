/*
 * Holds the coin and gem price that Character reads through the static instance set in Awake.
 */
using UnityEngine;

public class CharacterSettings : MonoBehaviour {

    public int PriceCoins;
    public int PriceGems;

    public static CharacterSettings instance;
    
    void Awake () {
        instance = this;

    }
	
    void Start()
    {
         
    }
   
}
