/*
 * Keeps one persistent Unity Ads manager that shows a rewarded video whenever a
 * "ShowRewardedVideo" message arrives on MessageBroker.Default. It publishes "AdShown" when the
 * viewer watches to the end, and a finished video also starts a 90-second countdown in timer.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;
using UniRx;




public class UnityAdsManager : MonoBehaviour {



    private const string AndroidId = "YOUR_UNITY_ADS_GAME_ID";


    [HideInInspector]
    public float timer;
    CompositeDisposable disposable;

    public static UnityAdsManager Instance
    {
        get;
        private set;

    }

    void Awake()
    {
        // A second copy, such as one created when a scene reloads, destroys itself, so Instance
        // stays the first one, kept across scene loads.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);

        }

        else
        {
            Instance = this;

            DontDestroyOnLoad(gameObject);



        }



    }

    void OnEnable()
    {
        Advertisement.Initialize(AndroidId);
        timer = 0;

        disposable = new CompositeDisposable();
        // The subscription is held in disposable, so it exists only while the component is
        // enabled; OnDisable ends it.
        MessageBroker.Default.Receive<Message>()
            .Where(msg => msg.id == "ShowRewardedVideo")
            .Subscribe(msg => OnMessage(msg))
            .AddTo(disposable);

    }

    void OnDisable()
    {

        disposable.Dispose();

    }

    void OnMessage(Message msg)
    {
        if (msg.id == "ShowRewardedVideo")
        {
            ShowRewardedAd();
        }


    }



    void Update()
    {

        if (timer > 0)
        {
            // Unscaled time keeps the countdown running while the game is paused at timeScale 0.
            // The countdown stops once it reaches or passes zero.
            timer -= Time.unscaledDeltaTime;

        }




    }



    public bool isRewardedVideoAvailable()
    {

        return Advertisement.IsReady();


    }


    void ShowRewardedAd()
    {
        
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(options);
    }


	void HandleShowResult(ShowResult result)
    {

        switch (result)
        {
            // Only a finished video gives the reward; skipped and failed results change nothing.
            case ShowResult.Finished:
                timer = 90f;
                MessageBroker.Default.Publish(Message.Create("AdShown", null));


                break;
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }




    }




}
