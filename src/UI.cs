/*
 * Handles menu and in-game button actions: quitting, pausing, restarting, moving between numbered
 * levels, tutorials and the main menu, and reloading the last checkpoint. Most actions play the
 * object's AudioSource if it has one, ask GameManager.control to show an ad, set Time.timeScale
 * back to 1, and then start a coroutine that waits half a second before loading the target scene.
 * Pausing sets timeScale to 0, so it must be reset before the wait can finish, because
 * WaitForSeconds counts scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GoogleMobileAds.Api;


public class UI : MonoBehaviour
{








    void Start ()
    {
     


		if (this.gameObject.tag == "GameUI") {

		}

	}
	

	public void Quit()
    {
        Application.Quit();

    }

	public void Restart()
	{	
		Time.timeScale = 1;
		if (GetComponent<AudioSource>() != null) {
			GetComponent<AudioSource>().Play();
		}

		GameManager.control.ShowAd();


		// The current scene is reloaded by name, which resets every object in it.
		StartCoroutine(LoadLevel(SceneManager.GetActiveScene().name,0.5f));
	}

	public void PauseUnpause(){
		// Any non-zero timeScale counts as running. Pausing hides the GameUI canvas and spawns the
		// PauseUI prefab from Resources. Resuming destroys an object tagged PauseUI, so the prefab
		// must carry that tag.
		if (Time.timeScale != 0) {
			GameObject.FindGameObjectWithTag ("GameUI").GetComponent<AudioSource> ().Play ();
			Time.timeScale = 0;
			GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = false;
			Instantiate (Resources.Load ("UI/PauseUI"));
		} else {

			// Resuming is refused while the player's DrawingScript reports draw mode, so the game
			// stays paused.
			if(!GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().drawmodeProp){
			Time.timeScale = 1;	
			GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = true;
			GameObject.FindGameObjectWithTag ("GameUI").GetComponent<AudioSource> ().Play ();
			Destroy(GameObject.FindWithTag("PauseUI"));
			}

		}

	}


    public void MainMenu()
    {	

		Time.timeScale = 1;
		if (GetComponent<AudioSource>() != null) {
            GetComponent<AudioSource>().Play();
        }
		Screen.fullScreen = true;


		GameManager.control.ShowAd();




		
		StartCoroutine(LoadLevelByIndex(0,0.5f));


    }

	public void LoadLevel(int level)
    {	

		GameManager.control.ShowAd();

		if (GetComponent<AudioSource>() != null)
		{

			GetComponent<AudioSource>().Play();
		}

		Time.timeScale = 1;
        StartCoroutine(LoadLevelByIndex(level,0.5f));
    }

	public void LoadLevel(string level){

		GameManager.control.ShowAd();


		if (GetComponent<AudioSource>() != null)
		{

			GetComponent<AudioSource>().Play();
		}

		Time.timeScale = 1;
		StartCoroutine(LoadLevel(level,0.5f));

	}

	public void Next()
	{	

		GameManager.control.ShowAd();
	
		// Scene "14" is treated as the final level. For example, from build index 5 the call loads
		// index 6, while from scene "14" it goes back to StartScene.
		if (SceneManager.GetActiveScene().name != "14" )
		{

			LoadLevel(SceneManager.GetActiveScene().buildIndex + 1);

		}

		if (SceneManager.GetActiveScene().name == "14")
		{

			LoadLevel("StartScene");
		}

	}


	public void Play()
	{
		GameManager.control.ShowAd();
		Screen.fullScreen = true;
		bool inTutorial = SceneManager.GetActiveScene() == SceneManager.GetSceneByName("TutorialKeyBoard") || SceneManager.GetActiveScene() == SceneManager.GetSceneByName("TutorialTouch");
		// Until level[1] is set, Play sends the player to the touch tutorial. The two tutorial
		// scenes always go on to the next level, below.
		if (!GameManager.control.level[1] && !inTutorial)
		{
			HowTo();
			Time.timeScale = 1;

		}
		else if (!inTutorial)
		{
			Time.timeScale = 1;
			// Levels are scenes named by number, and lastlevel holds the last one reached. A
			// lastlevel of 3 loads scene "4", while 14 goes to the Levels scene instead.
			if (GameManager.control.lastlevel != 14)
			{

				StartCoroutine(LoadLevel((GameManager.control.lastlevel + 1).ToString(), 0.5f));

			}

			if (GameManager.control.lastlevel == 14)
			{

				StartCoroutine(LoadLevel("Levels", 0.5f));

			}

		}


		// From either tutorial scene, Play goes on the same way as from the menu, to the level
		// after lastlevel.
		if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("TutorialKeyBoard"))
		{
			Time.timeScale = 1;
			if (GameManager.control.lastlevel != 14)
			{

				StartCoroutine(LoadLevel((GameManager.control.lastlevel + 1).ToString(), 0.5f));

			}

			if (GameManager.control.lastlevel == 14)
			{

				StartCoroutine(LoadLevel("Levels", 0.5f));

			}

		}

		if (SceneManager.GetActiveScene() == SceneManager.GetSceneByName("TutorialTouch"))
		{
			Time.timeScale = 1;
			if (GameManager.control.lastlevel != 14)
			{

				StartCoroutine(LoadLevel((GameManager.control.lastlevel + 1).ToString(), 0.5f));

			}

			if (GameManager.control.lastlevel == 14)
			{
			
				StartCoroutine(LoadLevel("Levels", 0.5f));

			}
		}
    }


	public void HowTo(){
		if (GetComponent<AudioSource>() != null)
          {
           GetComponent<AudioSource>().Play(); 
          }

		StartCoroutine(LoadLevel("TutorialTouch",0.5f));
		// This is set after StartCoroutine but in the same frame, before the coroutine's wait is
		// first checked, so the wait runs in normal time.
		Time.timeScale = 1;

	}


	public void Controls(){
		if (GetComponent<AudioSource> () != null) {
			GetComponent<AudioSource> ().Play ();
		}
		Time.timeScale = 1;
		// Swaps this UI for the touch tutorial overlay without loading a scene.
		Instantiate (Resources.Load ("UI/TouchTutorialUI"));
		Destroy (this.gameObject);
	}


	public void LoadCheckPoint(){
		GameManager.control.ShowAd ();
		GameObject[] checkpoints = GameObject.FindGameObjectsWithTag ("CheckPoint");
		bool loadCheck = false;

		// Every checkpoint flagged isLastCheckpoint is applied in array order, so if several carry
		// the flag, the last one found wins. The player's scripts are re-enabled, the player is
		// moved to the checkpoint, and its ink, erasers and health are restored from the values
		// stored there.
		foreach (GameObject i in checkpoints) {
			if (i.GetComponent<Checkpoint> ().isLastCheckpoint) {
				loadCheck = true;
				GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().enabled = true;
				GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerControl> ().enabled = true;
				GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth> ().enabled = true;
				GameObject.FindGameObjectWithTag ("Player").transform.position = i.transform.position;
				GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().ink = i.GetComponent<Checkpoint> ().ink;
				GameObject.FindGameObjectWithTag ("Player").GetComponent<DrawingScript> ().erasers = i.GetComponent<Checkpoint> ().erasers;
				GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerHealth> ().health = i.GetComponent<Checkpoint> ().health;
				Destroy (GameObject.FindGameObjectWithTag ("FailedUI"));
				GameObject.FindGameObjectWithTag ("GameUI").GetComponent<Canvas> ().enabled = true;


			}
		}
		// If no checkpoint is flagged, the whole scene is restarted instead.
		if (!loadCheck) {
			
			Restart ();
		}

	}

    /// <summary>
    /// The sound plays at once, and the scene loads only after _delay seconds of scaled time.
    /// </summary>
    IEnumerator LoadLevel(string level ,float _delay)
    {
        if (GetComponent<AudioSource>() != null)
        { 
         GetComponent<AudioSource>().Play();
        }

		yield return new WaitForSeconds(_delay);
        SceneManager.LoadScene(level);

    }

	IEnumerator LoadLevelByIndex(int level, float _delay)
	{
        if (GetComponent<AudioSource>() != null)
        {
			GetComponent<AudioSource>().Play();
		}
		yield return new WaitForSeconds(_delay);

		SceneManager.LoadScene(level);
		
	}

}
