/*
 * Draws the start menu with immediate-mode GUI. Awake sizes every element from the screen's
 * shorter side and picks the play texture by system language. OnGUI then redraws each frame,
 * showing either the main buttons or, while isOptionsWidowActive is set, the options buttons. The
 * options buttons toggle the music and sound flags held as statics on UserInterface. The
 * background is drawn first and the banner last, so the banner covers anything beneath it.
 */
using System;
using System.Linq;
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public bool isOptionsWidowActive;
	
	public float defaultButtonSizeX;
	public float defaultButtonSizeY;
	public float bannerSizeX;
	public float bannerSizeY;
	
	public Texture2D mainMenuBackground;
	
	public Texture2D playButton;
	public Texture2D closeButton;
	
	public Texture2D banner;
	
	public Texture2D musicButton;
	public Texture2D soundButton;
	public Texture2D backButton;
	public Texture2D optionsButton;
	public Texture2D musicOffButton;
	public Texture2D soundOffButton;
	
	Texture2D currentMusicButton;
	Texture2D currentSoundButton;
	
	Rect bannerRect;
	
	Rect fullScreen;
	Rect centerButton;
	Rect centerLeftButton;
	Rect centerRightButton;
	Rect leftTopButton;
	Rect rightTopButton;
	
	public Texture2D PlayButtonRu;
	public Texture2D PlayButtonEn;
	
	Texture2D currentPlayButton;
	Rect playRect;
	
	void Awake ()
	{
		// Everything scales from the shorter side. On a 1280x720 screen the buttons are 90 pixels
		// square and the banner is 1280 wide by 112.5 high.
		int minSize = Mathf.Min (Screen.width, Screen.height);
		
		defaultButtonSizeX = minSize / 8f;
		defaultButtonSizeY = minSize / 8f;
		
		bannerSizeX = Screen.width;
		bannerSizeY = minSize*50f/320f;
		
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		// The center button sits around the screen middle. The left and right option buttons sit
		// flush against it, one button width to each side.
		centerButton = new Rect(Screen.width/2-defaultButtonSizeX/2, Screen.height/2-defaultButtonSizeY/2, defaultButtonSizeX, defaultButtonSizeY);
		centerLeftButton = new Rect(centerButton.x - defaultButtonSizeX, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		centerRightButton = new Rect(centerButton.x + centerButton.width, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		leftTopButton = new Rect(10, 10, defaultButtonSizeX , defaultButtonSizeY);
		rightTopButton = new Rect(Screen.width - defaultButtonSizeX, 10, defaultButtonSizeX, defaultButtonSizeY);
		
		bannerRect = new Rect(0, Screen.height - bannerSizeY, bannerSizeX, bannerSizeY);
		
		float width = minSize/2f;
		float height = minSize/8f;
		// The play button is half the short side wide, with its top 1.5 heights above the
		// five-sixths line. On 1280x720 that is 360 by 90 at (460, 465).
		playRect = new Rect(Screen.width/2-width/2, Screen.height*5f/6f-height*1.5f, width, height);
		
		if (Application.systemLanguage.Equals(SystemLanguage.Russian))
		{
			currentPlayButton = PlayButtonRu;
		}
		else
		{
			currentPlayButton = PlayButtonEn;
		}
	}
	void Start () {
	}
	void Update () {
	}
	void OnGUI() {
		GUI.DrawTexture(fullScreen, mainMenuBackground);
		
		if(!isOptionsWidowActive)
		{
			// An empty GUIStyle draws only the texture, without the skin's button frame or
			// background.
			if (GUI.Button(playRect, currentPlayButton, new GUIStyle())) {
				//applicationPlayButtonPUsh
				Application.LoadLevel(1);
			}
			if (GUI.Button(rightTopButton, closeButton, new GUIStyle())) {
				//applicationQuitButtonPush
				Application.Quit();
			}
			if (GUI.Button(leftTopButton, optionsButton, new GUIStyle())) {
				//applicationOptionsButtonPush
				isOptionsWidowActive = true;
			}
		}
		else
		{
			// The button textures are re-chosen on every GUI pass, so they always match the static
			// flags, even after they change elsewhere.
			if(UserInterface.musicEnabled)
				currentMusicButton = musicButton;
			else
				currentMusicButton = musicOffButton;
			if(UserInterface.soundEnabled)
				currentSoundButton = soundButton;
			else
				currentSoundButton = soundOffButton;
			
			if (GUI.Button(centerLeftButton, currentMusicButton, new GUIStyle())) {
				//applicationMusicButtonPush
				if(UserInterface.musicEnabled)
				{
					UserInterface.musicEnabled = false;
					// Music is the main camera's AudioSource, so disabling it silences the music.
					// The flag is static, so it carries over into the level loaded next.
					Camera.mainCamera.audio.enabled = false;
				}
				else
				{
					UserInterface.musicEnabled = true;
					Camera.mainCamera.audio.enabled = true;
				}
			}
			if (GUI.Button(centerRightButton, currentSoundButton, new GUIStyle())) {
				//applicationSoundButtonPush
				if(UserInterface.soundEnabled)
				{
					UserInterface.soundEnabled = false;
				}
				else
				{
					UserInterface.soundEnabled = true;
				}
			}
			if (GUI.Button(rightTopButton, backButton, new GUIStyle())) {
				//applicationOptionsBackButtonPush
				isOptionsWidowActive = false;
			}
		}
		
		GUI.DrawTexture(bannerRect, banner, ScaleMode.StretchToFill);
	}
}
