/*
 * Loads one sound through AudioCenter at start, then plays either it or SoundCenter's sound 0 when
 * the matching method is called.
 */
using UnityEngine;

public class AudioCenterController : MonoBehaviour {

    private int soundId;
	
    // Use this for initialization
    void Start () {       
	    soundId = AudioCenter.loadSound( "Resources/ExampleSound/enemyKilled.wav" );
    }
   
    
   public void playUnitySound(){
        SoundCenter.Instance.playSound( 0 );
    }

   public void playPluginSound(){
       AudioCenter.playSound( soundId );
    }
}
