/*
 * Runs at startup: starts an analytics session, marks a first run for the tutorial, keeps the
 * screen awake, and then either starts the asset download or plays the intro video and loads the
 * next scene.
 */
using UnityEngine;
using System.Collections;

public class VideoIntro : MonoBehaviour {
	// Use this for initialization
	void Start () 
    {
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);

        // A first run is detected by the missing UDID key, which is then filled with the device's
        // unique identifier, so later runs find the key and skip the tutorial.
        if (!PlayerPrefs.HasKey("UDID"))
        {
            PlayerPrefs.SetString("UDID", CreatePlayerUDID());
            DownloadManager.instance.ShowTutorial = true;
        }
        else
        {
            DownloadManager.instance.ShowTutorial = false;
        }

		Screen.sleepTimeout=SleepTimeout.NeverSleep;
	    
		checkAssets();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    IEnumerator PlayIntroVideo()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (DownloadManager.instance.ShowTutorial)
        {
            Application.LoadLevel("Tut1");
        }
        else
        {
            Application.LoadLevel("Home");
        }
    }

    void loadNextScene()
    {
        if (DownloadManager.instance.ShowTutorial)
        {
            Application.LoadLevel("Tut1");
        }
        else
        {
            Application.LoadLevel("Home");
        }
    }

    void checkAssets()
    {
        if (!DownloadManager.instance.HasAssets()) 
        {
            DownloadManager.instance.isDownloading = true;
            DownloadManager.instance.StartDownload();
        }
        else
        {
            DownloadManager.instance.isDownloading = false;
            // The next scene, Tut1 for a first run and Home otherwise, loads three seconds after
            // this call, which is scheduled before the movie starts.
            Invoke("loadNextScene", 3.0f);
            Handheld.PlayFullScreenMovie("IntroVideo.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        }
    }

    string CreatePlayerUDID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

}
