/*
 * Runs the in-level GUI and holds shared state. That state is a static instance that Player reads,
 * static sound and music flags that the main menu toggles, and the pause and end-menu flags. Awake
 * lays out buttons from the shorter screen side, finds the Player-tagged object, applies the audio
 * flags and picks texts by system language. Each GUI pass shows the win or loss box, the pause
 * menu, or the pause button, then the banner. Pausing works through Time.timeScale, which Awake
 * resets to 1 because it persists across level loads.
 */
using System;
using System.Linq;
using UnityEngine;

public class UserInterface : MonoBehaviour {
	
	public static UserInterface instance;
	
	public static bool soundEnabled = true;
	public static bool musicEnabled = true;
	
	public bool isGameMenuActive;
	public bool isEndGameMenuActive;
	
	public float defaultButtonSizeX;
	public float defaultButtonSizeY;
	public float bannerSizeX;
	public float bannerSizeY;
	
	public Texture2D playButton;
	public Texture2D closeButton;
	public Texture2D pauseButton;
	public Texture2D menuButton;
	public Texture2D restartButton;
	
	public Texture2D banner;
	
	public Texture2D MusicOnButton;
	public Texture2D SoundOnButton;
	
	Rect centerButton;
	Rect centerLeftButton;
	Rect centerRightButton;
	Rect leftTopButton;
	Rect rightTopButton;
	
	Rect bannerRect;
	
	Rect fullScreen;
	
	Player pl;
	
	bool isEndGameSoundPlayed = false;
	bool isGameMenuMusicPlaying = false;
	
	public GUISkin guiSkin;
	
	public string gameOverRu;
	public string gameOverEn;
	
	string gameOver;
	
	public string youWinRu;
	public string youWinEn;
	
	string youWin;
	
	public string scoreRu;
	public string scoreEn;
	
	string score;
	
	void Awake ()
	{
		instance = this;
		Time.timeScale = 1;
		int minSize = Mathf.Min (Screen.width, Screen.height);
		
		defaultButtonSizeX = minSize / 8f;
		defaultButtonSizeY = minSize / 8f;
		
		bannerSizeX = Screen.width;
		bannerSizeY = minSize*50f/320f;
		
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		centerButton = new Rect(Screen.width/2-defaultButtonSizeX/2, Screen.height/2-defaultButtonSizeY/2, defaultButtonSizeX, defaultButtonSizeY);
		centerLeftButton = new Rect(centerButton.x - defaultButtonSizeX, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		centerRightButton = new Rect(centerButton.x + centerButton.width, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		leftTopButton = new Rect(10, 10, defaultButtonSizeX , defaultButtonSizeY);
		rightTopButton = new Rect(Screen.width - defaultButtonSizeX, 10, defaultButtonSizeX, defaultButtonSizeY);
		
		bannerRect = new Rect(Screen.width/2-bannerSizeX/2, Screen.height - bannerSizeY, bannerSizeX, bannerSizeY);
		
		pl = GameObject.FindGameObjectWithTag ("Player").GetComponent<Player>();
		if(!musicEnabled)
			Camera.mainCamera.audio.enabled = false;
		
		if(!soundEnabled)
			Destroy(GameObject.Find("_Audio"));
		
		if (Application.systemLanguage.Equals(SystemLanguage.Russian))
		{
			gameOver = gameOverRu;
			youWin = youWinRu;
			score = scoreRu;
		}
		else
		{
			gameOver = gameOverEn;
			youWin = youWinEn;
			score = scoreEn;
		}
		// Keeps the device screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	void OnGUI ()
	{
		GUI.skin = guiSkin;
		// The K key forces the end menu. Which box appears then depends on pl.gameWin and
		// pl.gameOver.
		if(Input.GetKey(KeyCode.K))
			isEndGameMenuActive = true;
		
		if(isEndGameMenuActive)
		{

			// Win is checked first, so if both flags are set the win box shows. A win leaves time
			// running, while a loss sets timeScale to 0.
			if(pl.gameWin)
			{
				GUI.Box(new Rect(Screen.width/2-Screen.width*0.7f/2, Screen.height/8, Screen.width*0.7f, Screen.height/6), youWin+"\n"+score+": "+pl.points);
				if (GUI.Button(centerLeftButton, menuButton, new GUIStyle())) {
					//applicationMainMenuButtonPush
					Application.LoadLevel(0);
					Time.timeScale = 1;
				}
				if (GUI.Button(centerButton, restartButton, new GUIStyle())) {
					//applicationRestartButtonPush
					Application.LoadLevel(1);
				}
				
				// OnGUI runs several times per frame, so this flag keeps the end sounds to a
				// single play.
				if(!isEndGameSoundPlayed)
				{
					SoundPlayer.PlaySound("Shute");
					SoundPlayer.PlaySound("Yay1");
					isEndGameSoundPlayed = true;
				}
			}
			else if(pl.gameOver)
			{
				Time.timeScale = 0;
				GUI.Box(new Rect(Screen.width/2-Screen.width*0.7f/2, Screen.height/8, Screen.width*0.7f, Screen.height/6), gameOver+"\n"+score+": "+pl.points);
				if (GUI.Button(centerLeftButton, menuButton, new GUIStyle())) {
					//applicationMainMenuButtonPush
					Application.LoadLevel(0);
				}
				if (GUI.Button(centerButton, restartButton, new GUIStyle())) {
					//applicationRestartButtonPush
					Application.LoadLevel(1);
				}
				if(!isEndGameSoundPlayed)
				{
					SoundPlayer.PlaySound("Bad1");
					isEndGameSoundPlayed = true;
				}
			}
		}
		if(isGameMenuActive)
		{
			Time.timeScale = 0;
			if (GUI.Button(centerLeftButton, menuButton, new GUIStyle())) {
				//applicationMainMenuButtonPush
				Application.LoadLevel(0);
			}
			if (GUI.Button(centerButton, restartButton, new GUIStyle())) {
				//applicationRestartButtonPush
				Application.LoadLevel(1);
			}
			// Resume restores timeScale to 1, which the pause branch sets to 0 on every GUI pass
			// while the menu is open.
			if (GUI.Button(centerRightButton, playButton, new GUIStyle())) {
				//applicationCloseButtonPush
				Time.timeScale = 1;
				isGameMenuActive = false;
			}
		}
		
		// The pause button shows only while neither menu is open.
		if(!isEndGameMenuActive && !isGameMenuActive)
			if (GUI.Button(rightTopButton, pauseButton, new GUIStyle())) {
				//applicationPauseButtonPush
				isGameMenuActive = true;
			}
		
		GUI.DrawTexture(bannerRect, banner, ScaleMode.StretchToFill);
	}
}
