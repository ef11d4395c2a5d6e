/*
 * Draws a level-select screen with Unity's immediate-mode GUI. Start loads textures from Resources
 * into the GUIStyles, builds the label style and full-screen rects, marks level 1 unlocked in
 * PlayerPrefs, and plays or stops the AudioSource according to MainMenuNew.IsSound. Each OnGUI
 * pass draws the frame and background, then MapMenu lays out the level buttons for the current
 * Page, and each button goes through createLevelItem, which reads that level's unlock flag and
 * star score from PlayerPrefs. Every position is written for an 800x480 layout and scaled to the
 * real screen by GetWidth and GetHeight. Escape or the back button loads the MainMenu scene.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class LevelsMenuScript : MonoBehaviour
{
	public GUISkin newSkin;
	public Texture2D MenuBackgroundTexture;

	public Rect levelFramePos;
	public Rect menuPos;

	public Texture2D levelFrame;
	public GUITexture gui_Texture;

	public GUIStyle
		level1Texture,
		level2Texture,
		level3Texture,
		level4Texture,
		level5Texture,
		level6Texture,
		level7Texture,
		level8Texture,
		level9Texture,
		level10Texture,
		level11Texture,
		level12Texture,
		level13Texture,
		level14Texture,
		level15Texture,
		level16Texture,
		level17Texture,
		level18Texture,
		level19Texture,
		level20Texture;
		
	private	float screenWidth;
	private	float screenHeight;
	
	public Rect backgroundScreenPos1;

	public GUIStyle buttonStyle;
	public GUIStyle backButtonStyle;
	public GUIStyle backgroundTexture;
	public Texture
	StarTexture;
	public Texture
	StarActiveTexture;
	public Texture
	LevelLockedTexture;
	public Texture
	LoadingLevelTexture;
	
	
	public Texture2D backgroundScreen1;

	
	private AsyncOperation asyncOperation;
	private bool isLoadingLevel = false;

	/// <summary>
	/// Selects the layout MapMenu draws: 1 and 2 each draw a set of level buttons, and any other
	/// value draws only the back button.
	/// </summary>
	public int Page = 1;
	public GUIStyle NextStyle;
	public GUIStyle BackStyle;
	
	public GUIStyle labels;
	
	public void Start()
	{
	
		// The interstitial is requested before any asset loading, so it is shown each time this
		// menu starts.
		AdsManager.SharedObject ().ShowAdmobInterstitial ();
		backgroundScreen1 = (Texture2D)Resources.Load("LevelsMenu/LevelScreen");
		
		NextStyle.normal.background = (Texture2D)Resources.Load("LevelsMenu/back arrow");
		NextStyle.hover.background = (Texture2D)Resources.Load("LevelsMenu/back arrow");
		NextStyle.active.background = (Texture2D)Resources.Load("LevelsMenu/fback arrow");
		
		BackStyle.normal.background = (Texture2D)Resources.Load("LevelsMenu/forword arrow");
		BackStyle.hover.background = (Texture2D)Resources.Load("LevelsMenu/forword arrow");
		BackStyle.active.background = (Texture2D)Resources.Load("LevelsMenu/forword arrow");
		
		backButtonStyle.normal.background = (Texture2D)Resources.Load("LevelsMenu/back");
		backButtonStyle.hover.background = (Texture2D)Resources.Load("LevelsMenu/Back_h");
		backButtonStyle.active.background = (Texture2D)Resources.Load("LevelsMenu/Back_h");
		
		// Each level style gets a plain texture for normal and an "-ON" texture for hover and
		// active; levels 9 and 10 use one texture for all three states, and levels 11 to 20 get no
		// texture here.
		level1Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level1");
		level1Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level1-ON");
		level1Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level1-ON");
		
		level2Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level2");
		level2Texture.hover.background =  (Texture2D)Resources.Load("LevelsMenu/level2-ON");
		level2Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level2-ON");
		
		level3Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level3");
		level3Texture.hover.background =  (Texture2D)Resources.Load("LevelsMenu/level3-ON");
		level3Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level3-ON");
		
		level4Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level4");
		level4Texture.hover.background =  (Texture2D)Resources.Load("LevelsMenu/level4-ON");
		level4Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level4-ON");
		
		level5Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level5");
		level5Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level5-ON");
		level5Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level5-ON");
		
		level6Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level6");
		level6Texture.hover.background =  (Texture2D)Resources.Load("LevelsMenu/level6-ON");
		level6Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level6-ON");
		
		level7Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level7");
		level7Texture.hover.background =  (Texture2D)Resources.Load("LevelsMenu/level7-ON");
		level7Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level7-ON");
		
		level8Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level8");
		level8Texture.hover.background = (Texture2D)Resources.Load("LevelsMenu/level8-ON");
		level8Texture.active.background =(Texture2D)Resources.Load("LevelsMenu/level8-ON");
		
		level9Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level9");
		level9Texture.hover.background =  (Texture2D)Resources.Load("LevelsMenu/level9");
		level9Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level9");
		
		level10Texture.normal.background = (Texture2D)Resources.Load("LevelsMenu/level10");
		level10Texture.hover.background =  (Texture2D)Resources.Load("LevelsMenu/level10");
		level10Texture.active.background = (Texture2D)Resources.Load("LevelsMenu/level10");
		
		LoadingLevelTexture = (Texture)Resources.Load("loading");
		LevelLockedTexture = (Texture)Resources.Load("LevelsMenu/locked");
		
		
		levelFrame = (Texture2D)Resources.Load("bg-frame");
		
		
		StarTexture = (Texture)Resources.Load("off-stars");
		StarActiveTexture = (Texture)Resources.Load("on-stars");


		labels.normal.textColor=Color.yellow;
		// The size is the shorter screen side divided by 15, so a 800x480 screen gives 480 / 15 =
		// 32.
		labels.fontSize=GetFontSize(15);
		labels.alignment=TextAnchor.MiddleCenter;
		labels.font = (Font)Resources.Load("28 Days Later_0");
		
		// All three rects span the 800x480 design size, so after scaling each covers the whole
		// screen.
		menuPos = new Rect(0,0,GetWidth(800),GetHeight(480));
		levelFramePos = new Rect(0,0,GetWidth(800),GetHeight(480));
		backgroundScreenPos1 = new Rect(0,0,GetWidth(800),GetHeight(480));
		
		Screen.orientation = ScreenOrientation.Landscape;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		// Level 1 is unlocked every time the menu starts; createLevelItem treats a flag of 0,
		// which PlayerPrefs.GetInt returns for a missing key, as locked.
		PlayerPrefs.SetInt("LockedLevel1",1);
		
		PlayerPrefs.Save();
		
		if (MainMenuNew.IsSound) {
			this.GetComponent <AudioSource> ().Play ();
		} else {
			this.GetComponent <AudioSource> ().Stop ();
		}
	}
	
	public void Update(){
		
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("MainMenu");
		
	}
	
	public void MapMenu()
	{
		
		// Page 1 shows levels 1 to 6 as small 60x90 buttons; page 2 shows 5 and 6 again with 7 and
		// 8 as larger 220x120 buttons.
		if(Page==1){
		
		createLevelItem(1,GetWidth(160),GetHeight(135),GetWidth(60),GetHeight(90), level1Texture);
		createLevelItem(2,GetWidth(220),GetHeight(70),GetWidth(60),GetHeight(90), level2Texture);
		createLevelItem(3,GetWidth(360),GetHeight(45),GetWidth(60),GetHeight(90), level3Texture);
		createLevelItem(4,GetWidth(320),GetHeight(145),GetWidth(60),GetHeight(90), level4Texture);
		createLevelItem(5,GetWidth(350),GetHeight(250),GetWidth(60),GetHeight(90), level5Texture);
		createLevelItem(6,GetWidth(580),GetHeight(90),GetWidth(60),GetHeight(90), level6Texture);
		}
		
		if(Page==2){
			createLevelItem(5,GetWidth(130),GetHeight(130),GetWidth(220),GetHeight(120), level5Texture);
			createLevelItem(6,GetWidth(430),GetHeight(130),GetWidth(220),GetHeight(120), level6Texture);
			createLevelItem(7,GetWidth(130),GetHeight(300),GetWidth(220),GetHeight(120), level7Texture);
			createLevelItem(8,GetWidth(430),GetHeight(300),GetWidth(220),GetHeight(120), level8Texture);
		}
		
		// Design position (40,350), size 60x70; it is drawn on every page.
		if(GUI.Button(new Rect(GetWidth(40),GetHeight(350),GetWidth(60),GetHeight(70)),string.Empty, backButtonStyle))
		Application.LoadLevel("MainMenu");
		
	}
	

	
	public void createLevelItem(int level,float x, float y, float w, float h, GUIStyle levelStyle) {
		// A level never played has no key, so starCount is 0 and it shows no lit stars.
		int starCount=PlayerPrefs.GetInt("level"+level);
		bool isLocked;
		if(PlayerPrefs.GetInt("LockedLevel"+level)==0)
		isLocked=true;
		else
		isLocked=false;
		
		
		Rect r = new Rect(x,y,w,h);
		
		
		
		// GUI.Button is evaluated before the lock test, so the button is always drawn; swapping
		// the operands would hide locked levels entirely.
		if( GUI.Button(r,string.Empty, levelStyle) && !isLocked)
		{
			
			// Starts the activity indicator, then loads scene index 1, and records the chosen
			// level under the single key "level", separate from the per-level "level"+n score
			// keys.
			StartCoroutine(Load());
			Application.LoadLevel(1);
			PlayerPrefs.SetInt("level",level);
			
		}
		
		
		
		// Stars are chosen by score: 50 or more lights three, 30 to 49 two, 10 to 29 one, under 10
		// none; for example 35 draws two lit and one unlit. They sit 150 design units below the
		// button, 30 units apart.
		if(!isLocked){
		if(starCount>=50)
		{
		GUI.DrawTexture(new Rect(x+GetWidth(3),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarActiveTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(33),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarActiveTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(63),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarActiveTexture);
		}
		
		if(starCount>=30 && starCount<50)
		{
		GUI.DrawTexture(new Rect(x+GetWidth(3),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarActiveTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(33),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarActiveTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(63),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarTexture);
		}
		
		if(starCount>=10 && starCount<30)
		{
		GUI.DrawTexture(new Rect(x+GetWidth(3),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarActiveTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(33),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(63),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarTexture);
		}
		
		if(starCount<10)
		{
		GUI.DrawTexture(new Rect(x+GetWidth(3),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(33),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarTexture);
		GUI.DrawTexture(new Rect(x+GetWidth(63),y+GetHeight(150),GetWidth(30),GetHeight(30)),StarTexture);
		}
		
		}
		
		
		
		// Locked levels get a lock icon at design offset (25,25) over the button; clicking it runs
		// an empty block. buttonStyle's background is reassigned on every call.
		if(isLocked)
		{
			
			buttonStyle.normal.background=(Texture2D)LevelLockedTexture;
			if( GUI.Button(new Rect(x+GetWidth(25),y+GetHeight(25),GetWidth(25),GetHeight(35)), string.Empty,buttonStyle))
			{
			
			}
			
		}
		
		
		
	}
	
	
	
	/// <summary>
	/// Loads the scene asynchronously; after each yielded frame it looks up the "ProgressBar"
	/// object and passes the 0-to-1 load progress to its material's "_Progress" shader property.
	/// </summary>
	public IEnumerator	startLevel(int level){
		asyncOperation =  Application.LoadLevelAsync(level);
		while (!asyncOperation.isDone) {
			yield return null;
			
			GameObject progressBar = GameObject.Find("ProgressBar");
			progressBar.GetComponent<Renderer>().material.SetFloat("_Progress", asyncOperation.progress);
			
		}
		
	}
	
	

    public void OnGUI()
	{
		// The background texture is drawn over the frame, and the skin is applied only after both,
		// so it affects only the controls drawn later in this pass.
		GUI.DrawTexture(levelFramePos ,levelFrame);
		GUI.DrawTexture(backgroundScreenPos1 , backgroundScreen1 );
		
		
		
		GUI.skin = newSkin;
		
		if(isLoadingLevel)GUI.DrawTexture(new Rect(GetWidth(600),GetHeight(410),GetWidth(150),GetHeight(33)) ,LoadingLevelTexture);
		
		MapMenu();
		
		
		
	}
	
	/// <summary>
	/// Result is the shorter screen side divided by Ratio, truncated to int.
	/// </summary>
	public int	 GetFontSize(float Ratio){
		
		return	 (int)(Mathf.Min(Screen.width, Screen.height) / Ratio);
		
	}
    /// <summary>
    /// Integer math truncates the percentage first: 135 gives 13500 / 480 = 28, so on a 1080-high
    /// screen the result is 1080 * 28 / 100 = 302 rather than about 303.
    /// </summary>
    public int GetHeight(int value)
    {
        int heightPercent = (value * 100) / 480;
        return Screen.height * heightPercent / 100;
    }
    
    
    /// <summary>
    /// The percentage stays a float and only the final value is truncated; for example 160 on a
    /// 1920-wide screen is 20%, giving 384.
    /// </summary>
    public int GetWidth(float value)
    {
        float widthPercent = (value * 100) / 800;
        return (int)(Screen.width * widthPercent / 100);
    }
    
    /// <summary>
    /// Starts the large Android activity indicator; WaitForSeconds(0) only makes the coroutine
    /// yield once before it ends, and nothing here stops the indicator.
    /// </summary>
    public	 IEnumerator Load()
    {
 	  	Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
 		Handheld.StartActivityIndicator();
 		yield return new WaitForSeconds(0);
 		
	}


}
