/*
 * Plays a win or lose movie full screen through a coroutine, then raises the static
 * videoFinishedPlaying event so that listeners can continue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Video : MonoBehaviour
{
    /// <summary>
    /// Signature of the handlers subscribed to videoFinishedPlaying.
    /// </summary>
    public delegate void VideoFinishedPlaying();
    public static event VideoFinishedPlaying videoFinishedPlaying;

    public static Video instance;
	
	void Awake()
	{
        instance = this;
	}
	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update() 
	{
	
	}
	
	internal void PlayerWin()
	{
        StartCoroutine("PlayWinVideo");
	}
	
	internal void PlayerLose()
	{
        StartCoroutine("PlayLoseVideo");
	}

    IEnumerator PlayLoseVideo()
    {
        Handheld.PlayFullScreenMovie("you_lose_goleador.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        // The event fires after waiting for the end of the frame in which the movie call was made.
        yield return new WaitForEndOfFrame();
        videoFinishedPlaying();
    }

    IEnumerator PlayWinVideo()
    {
        Handheld.PlayFullScreenMovie("you_win_goleador.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        yield return new WaitForEndOfFrame();
        videoFinishedPlaying();
    }
}
