/*
 * Downloads a fixed list of image files one at a time from the server's assets/Tutorial/ folder
 * into a folder under the temporary cache. When all files are saved, it plays the intro movie and
 * loads either Tut1 or Home. The folder path is stored in PlayerPrefs under AssetPath, and both
 * HasAssets and the file writes read it back from there. Each finished file starts the next
 * request from WaitTilFileFinish, with currentDownloadCount as the shared index into fileNames.
 * Update turns that index and the live request's progress into the loading text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

public class DownloadManager : MonoBehaviour {
	public static DownloadManager instance;
	
	private string assetPath;
	private List<string> fileNames;
	
	private float pixelInsetHeight;
	
	private int currentDownloadCount;
	
	private string assetUrl;
	
	private WWW downloader;
	
	private int maxProgress;
	
	public bool ShowTutorial;
	
	public bool isDownloading;
	
	public TextMesh loadingText;
	
	void Awake()
	{
		instance = this;
		
		assetPath = string.Format("{0}/Assets", Application.temporaryCachePath);
		
		PlayerPrefs.SetString("AssetPath", assetPath);
		
		// The folder is created here if it is missing, so later writes into it have a directory to
		// land in.
		if(!Directory.Exists(assetPath))
		{
			Directory.CreateDirectory(assetPath);
		}
		
		downloader = null;
		
		fileNames = new List<string>();
		
		assetUrl = ServerHelper.serverUrl + "assets/Tutorial/";
		
		//ITALIAN CONTENTS
		fileNames.Add("0_tutorial_1_it.png");
		fileNames.Add("0_tutorial_2_it.png");
		fileNames.Add("0_tutorial_3_it.jpg");
		fileNames.Add("0_tutorial_4_it.jpg");
		fileNames.Add("0_tutorial_5_ITA.jpg");
		fileNames.Add("3_open_pack_ITA.png");
		
		fileNames.Add("SignIn_bg_it.png");
		fileNames.Add("lobby_new_it.png");
		fileNames.Add("score_board_it.png");
		fileNames.Add("save_def.png");
		
		fileNames.Add("dialog_noconnection_it.png");
		fileNames.Add("paused_it.png");
		
		//ENGLISH CONTENTS
		fileNames.Add("0_tutorial_1.png");
		fileNames.Add("0_tutorial_2.png");
		fileNames.Add("0_tutorial_3.png");
		fileNames.Add("0_tutorial_4.png");
		fileNames.Add("0_tutorial_5.jpg");
		
		
		fileNames.Add("open_pack_bg.png");
		fileNames.Add("SignIn_bg.png");
		fileNames.Add("lobby_new.png");
		fileNames.Add("score_board.png");
		fileNames.Add("save_def_it.png");
		
		fileNames.Add("dialog_noconnection.png");
		fileNames.Add("paused.png");	
		
		fileNames.Add("trade_bg_top.png");
		fileNames.Add("choose_username_bg.png");
		fileNames.Add("border_bottom.png");
		fileNames.Add("border_top.png");
		fileNames.Add("home_bg_new.png");
		fileNames.Add("game_bg_new.png");
		
		
		
		currentDownloadCount = 0;
	}

	public bool HasAssets()
	{
		// Returns true only when every listed file exists in the asset folder. An empty list, as
		// left after a finished run, also returns true.
		for(int i = 0; i < fileNames.Count; ++i){
			if(!File.Exists(PlayerPrefs.GetString("AssetPath")+ "/" + fileNames[i]))
				return false;
		}
		
		return true;
	}
	
	public void StartDownload()
	{
		// A restart always begins again with the first file, so files already written are fetched
		// again.
		currentDownloadCount = 0;
		
		DownloadFile();
	}
	
	void DownloadFile()
	{
		isDownloading = true;
		
		downloader = new WWW(assetUrl + fileNames[currentDownloadCount]);
		
		StartCoroutine("WaitTilFileFinish");
	}
	
	void Update()
	{
		if(isDownloading && downloader != null)
			loadingText.text = "Loading..." + currentDownloadCount + " of " + fileNames.Count + " " + Convert.ToInt32(downloader.progress * 100f) + "%"; 
		else
			loadingText.text = string.Empty;
	}
	
	private IEnumerator showProgress()
	{
		EtceteraAndroid.hideProgressDialog();
		EtceteraAndroid.showProgressDialog("Loading...", currentDownloadCount + " of " + fileNames.Count + " " + downloader.progress + "%");
		
		yield return new WaitForSeconds(0.01f);
		
		// Re-launches itself every 0.01 seconds until the request's progress reaches 1. It reads
		// downloader, so it needs that field to be non-null for as long as it runs.
		if(downloader.progress < 1)
			StartCoroutine(showProgress());
	}
	
	IEnumerator WaitTilFileFinish()
	{
		//NO CONNECTION HAPPENS
		
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			StopCoroutine("WaitTilFileFinish");
			
			currentDownloadCount = 0;
			
			downloader.Dispose();	
			
			downloader = null;
			
			isDownloading = false;
			
			fileNames.Clear();
			
			EtceteraAndroid.showAlertPrompt("Error", "Please make sure you have data connection", string.Empty,string.Empty, "Ok",string.Empty);
		}
		
		Debug.Log("Receiving Data");
		
		yield return downloader;
		
		if(downloader == null) //CHECKS IF ITS NULL
		{
			Debug.Log("Receiving Data - 1");
			
			currentDownloadCount = 0;
			
			if(downloader != null)
			{
				downloader.Dispose();
				downloader = null;
			}
			
			EtceteraAndroid.showAlertPrompt("Error", "Please make sure you have data connection", string.Empty,string.Empty, "Ok",string.Empty);
			
			fileNames.Clear();
		}
		else if(string.IsNullOrEmpty(downloader.error)) //CHECKS IF NO ERROR HAPPENS
		{
			Debug.Log("Receiving Data - 2");
			
			byte[] file = downloader.bytes;
		
			// Each file is saved under its own listed name. The index then advances before the
			// next request, which is what moves the download loop along.
			File.WriteAllBytes(PlayerPrefs.GetString("AssetPath")+ "/" + fileNames[currentDownloadCount], file);
		
			file = null;
		
			currentDownloadCount++;
		
			downloader.Dispose();
		
			downloader = null;
			
			
			if(currentDownloadCount < fileNames.Count)
			{
				Debug.Log("Receiving Data - 3");
				DownloadFile();
			}
			else
			{
				Debug.Log("Receiving Data - 4");
				
				isDownloading = false;
				
				fileNames.Clear();
				currentDownloadCount = 0;
			
				//PLAY INTRO VIDEO
				StartCoroutine("PlayIntroVideo");
			}
				
		}
		else if(!string.IsNullOrEmpty(downloader.error)) //AN ERROR HAPPENS
		{
			Debug.Log("Downloading ERROR " + downloader.error);
			
			EtceteraAndroid.showAlertPrompt("Error", "Please make sure you have data connection", string.Empty,string.Empty, "Ok",string.Empty);
			
			downloader.Dispose();
			
			downloader = null;
			
			isDownloading = false;
		}
	}
	
	IEnumerator PlayIntroVideo()
	{	
			// With ShowTutorial set, the movie plays with hidden controls and Tut1 follows it.
			// Otherwise input can cancel the movie, and Home follows it.
			if(instance.ShowTutorial)
				Handheld.PlayFullScreenMovie("IntroVideo.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
			else
				Handheld.PlayFullScreenMovie("IntroVideo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		
		yield return new WaitForEndOfFrame();
		
		yield return new WaitForEndOfFrame();
		
		if(instance.ShowTutorial)
			Application.LoadLevel("Tut1");
		else
			Application.LoadLevel("Home");
	}
}
