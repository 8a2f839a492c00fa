using System;
using UnityEngine;
using System.IO;
using UniRx;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{
	public static GameManager control;
	public int lastlevel;
	InterstitialAd interstitial;
	int adInt;
	public bool[] level = new bool[100];

	void Awake()
	{
		// Only the first instance survives scene loads; later copies destroy themselves so control
		// always points at one object.
		if(control==null)
		{
			DontDestroyOnLoad(gameObject);
			control=this;
			// Level 0 is always unlocked, so the first level button is playable on a fresh
			// install.
			control.level[0]=true;
			for(int i=1;i<100;i++)
			{
				control.level[i]=false;
				control.lastlevel=0;
			}
		}
		else if(control!=this)
		{
			Destroy(gameObject);
		}

	}

	/// <summary>
	/// Load Game Data && Prepare Interstitial Ad
	/// </summary>
	void Start()
	{
		// Goes through control because this instance may be a duplicate that Awake is destroying.
		control.Load();

		control.RequestInterstitial ();

		// A second load attempt after 5 seconds, skipped if the first request already succeeded.
		Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe (_ =>
		{
			RequestNewInterstitial();
		});
	}
	/// <summary>
	/// Save Game
	/// </summary>
	public void Save()
	{
		PlayerData data = new PlayerData ();
		for(int i=0;i<100;i++)
		{
			data.level [i] = level [i];
			data.lastlevel = lastlevel;
		}
		
		// Saved as JSON under the per-device persistent path; Load reads the same file name.
		File.WriteAllText (Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson (data));
		
	}

	/// <summary>
	///Load Game 
	/// </summary>
	public void Load()
	{
		if (File.Exists (Application.persistentDataPath + "/playerInfo.dat")) {
		
			// Expects exactly 100 entries in the saved array; a shorter array throws on indexing.
			PlayerData data = JsonUtility.FromJson<PlayerData> (File.ReadAllText (Application.persistentDataPath + "/playerInfo.dat"));
			for (int i = 0; i < 100; i++) {
				level [i] = data.level [i];
				lastlevel = data.lastlevel;
			}
		}
		else
		{
			// With no save file the defaults match Awake: only level 0 unlocked and lastlevel 0.
			level[0]=true;
			for(int i =1;i<100;i++)
			{
				level[i]=false;	
				lastlevel=0;
			}
		}

	}

	/// <summary>
	/// Create and Request Interstital Ad
	/// </summary>
	void RequestInterstitial ()
	{
		string adUnitId = "YOUR_AD_UNIT_ID";
		
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd (adUnitId);
		// Reloading after close keeps an ad ready for the next ShowAd.
		interstitial.OnAdClosed += HandleAdEvent;
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}
	
	/// <summary>
	/// Load an interstitial ad
	/// </summary>
	void RequestNewInterstitial()
	{
		if (!interstitial.IsLoaded ()) {
			AdRequest request = new AdRequest.Builder ().Build ();
			interstitial.LoadAd (request);
		} 
	}
	/// <summary>
	/// Events for interstitial ad
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="args">Arguments.</param>
	void HandleAdEvent(object sender, EventArgs args)
	{
		RequestNewInterstitial ();
	}
	/// <summary>
	/// Show an interstitial ad every third call
	/// </summary>
	public void ShowAd()
	{
		// The first two calls only count; the third shows an ad if one is loaded and resets the
		// counter, otherwise the next call tries again.
		if(adInt<2){		
			adInt++;
		}
		else if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			adInt = 0;
		}

	}
}
[System.Serializable]
public class PlayerData
{
	public int lastlevel;
	public bool[] level = new bool[100];
}
