/*
 * Plays all game sound through one instance that persists across scenes and is reached through the
 * static themeHolder field. One-shot effects and voice lines go through PlaySingle, which hands
 * each clip to the first idle source of three. Each car has its own source, fed by PlayCar1 or
 * PlayCar2, which restart playback only when the requested clip changes. Each clip's volume comes
 * from its paired vl_ field set in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Stays null until the first AudioManager's Start runs; any later instance destroys its own
	/// object, so the first one keeps serving calls.
	/// </summary>
	public static AudioManager themeHolder = null;

	[Header("Sources")]
	//Audio Sources
	public AudioSource musicSource;
	public AudioSource car1Source;
	public AudioSource car2Source;
	public AudioSource efxSource1;
	public AudioSource efxSource2;
	public AudioSource efxSource3;

	[Header("Car Volume")]
	//Car Volume
	public float vl_car1Engine;
	public float vl_car2Engine;

	[Header("Clips")]
	//Clips
	public AudioClip idle;
	public AudioClip driving;
	public AudioClip playerDeath;
	public float vl_playerDeath;
	public AudioClip menuMove;
	public float vl_menuMove;
	public AudioClip menuSelect;
	public float vl_menuSelect;
	public AudioClip powerUpPickup;
	public float vl_powerUpPickup;
	public AudioClip powerUpUse;
	public float vl_powerUpUse;
	public AudioClip collision;
	public float vl_collision;
	public AudioClip explosion;
	public float vl_explosion;
	public AudioClip vo_TasteMetal;
	public float vl_vo_TasteMetal;
	public AudioClip vo_GetBrutal;
	public float vl_vo_GetBrutal;
	public AudioClip vo_GearUp;
	public float vl_vo_GearUp;

	//Previous Clips
	AudioClip car1Clip;
	AudioClip car2Clip;

	// Use this for initialization
	void Start () {

		// Destroy takes effect at the end of the frame, not at once.
		if(themeHolder != null){
			Destroy (this.gameObject);
		}else{
			themeHolder = this;
		}
		DontDestroyOnLoad (this.gameObject);
		
	}

	//o---------PLay a Single Audio Clip--------o
	public void PlaySingle (AudioClip clippy, float volume){

		//Check Sources. if One Is Free Play
		if(efxSource1.isPlaying == false){
			// Sources are tried in the fixed order 1, 2, 3; for example, with source 1 busy and
			// source 2 idle, the clip goes to source 2 at the given volume.
			efxSource1.clip = clippy;
			efxSource1.volume = volume;
			efxSource1.Play();
		
		}else if(efxSource1.isPlaying == true && efxSource2.isPlaying == false){
			efxSource2.clip = clippy;
			efxSource2.volume = volume;
			efxSource2.Play();

		}else if(efxSource1.isPlaying == true && efxSource2.isPlaying == true && efxSource3.isPlaying == false){
			efxSource3.clip = clippy;
			efxSource3.volume = volume;
			efxSource3.Play();
		
		}else{
			// With all three sources busy the clip is not played; only a log line is written.
			Debug.Log("FUCK MY LIFE");
		}

	}




	//o---------PLay a CAR AUDIO--------o
	public void PlayCar1(AudioClip car1){
		// Reference comparison against the last clip, so repeated calls with the same clip leave
		// the running sound untouched instead of restarting it.
		if(car1 != car1Clip){
			car1Source.clip = car1;
			car1Source.volume = vl_car1Engine;
			car1Source.Play();
			car1Clip = car1;
		}
	}

	/// <summary>
	/// Same rule as PlayCar1, using car 2's own source, volume and last clip.
	/// </summary>
	public void PlayCar2(AudioClip car2){
		if(car2 != car2Clip){
			car2Source.clip = car2;
			car2Source.volume = vl_car2Engine;
			car2Source.Play();
			car2Clip = car2;
		}
	}

	//o---------PLay Sounds From List--------o
	//MenuSounds
	public void PlayMenuSelect(){
		// Each helper pairs a clip with its own volume field so callers pass no arguments.
		PlaySingle(menuSelect, vl_menuSelect);
	}

	public void PlayMenuMove(){
		PlaySingle(menuMove, vl_menuMove);
	}

	public void PlayPickupPowerUP(){
		PlaySingle(powerUpPickup, vl_powerUpPickup);
	}

	public void PlayCollision(){
		PlaySingle(collision, vl_collision);
	}

	public void PlayPowerUp(){
		PlaySingle(powerUpUse, vl_powerUpUse);
	}


	public void PlayPlayerDeath(){
		PlaySingle(playerDeath, vl_playerDeath);
	}


	//Car1
	public void PlayIdle1(){
		// Both cars share the idle and driving clips; only the source and volume differ.
		PlayCar1(idle);
	}

	public void PlayDrive1(){
		PlayCar1(driving);
	}


	//Car 2
	public void PlayIdle2(){
		PlayCar2(idle);
	}

	public void PlayDrive2(){
		PlayCar2(driving);
	}


	//Voice Over
	public void VO_GetBrutal(){
		// Voice lines share the three-source pool with the effects, so they are skipped when all
		// three are busy.
		PlaySingle(vo_GetBrutal, vl_vo_GetBrutal);
	}

	public void VO_GearUp(){
		PlaySingle(vo_GearUp, vl_vo_GearUp);
	}

	public void VO_TasteOfMetal(){
		PlaySingle(vo_TasteMetal, vl_vo_TasteMetal);
	}

}
