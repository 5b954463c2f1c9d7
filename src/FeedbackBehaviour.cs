/*
 * Collects play statistics for a level and posts them as a web form, together with the player's
 * ratings and text. Start resets the public static counters, and UpdatePuzzle and UpdateGameplay
 * add up time per mode. The first Update after GridBehavior.levelDone builds the form once through
 * FetchVars. Send then appends the star ratings and text to that form and starts the request,
 * which Update polls until it is done before dropping both form and request. Nothing is sent
 * unless feedbackEnabled is set.
 */
using UnityEngine;
using System;
using System.Text;

public class FeedbackBehaviour : TemplateBehaviour {
	
	private const int FEEDBACK_NUM_CHOICES = 5;
	
	private const int FEEDBACK_UNIQUE_STRING_SIZE = 8;
	private const int FEEDBACK_VERSION_CODE = 5;
	
	/// <summary>
	/// Gates Send; FinishScreen also reads it to decide whether to drop in the plain finish screen.
	/// </summary>
	public static bool feedbackEnabled;
	
	public GUISkin guiSkin;
	
	private static string FEEDBACK_URL = "http://feedbacktest.example/plays/add";
	
	private string feedbackText = string.Empty;
	
	private bool fetchedVars = false;

	public GridBehavior grid;
	
	private int selectedDifficulty;
	private int selectedClarity;
	private int selectedFunFactor;
	
	public static int minFps = 100;
	public static int maxFps;
	public static int totalFps;
	public static int totalFpsCount;
	public static bool levelIsSkipped;
	public static int placedObjects;
	public static int removedObjects;
	
	private bool hideVictoryScreen = false;
	
	private float puzzleTime;
	private float gameplayTime;
	
	private System.Random random;
	
	private WWWForm form;
	private WWW www;
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		// Static fields keep their values across scene loads, so each level's Start resets them;
		// minFps starts at 100 and maxFps at 0.
		minFps = 100;
		maxFps = 0;
		totalFps = 0;
		totalFpsCount = 0;
		levelIsSkipped = false;
		placedObjects = 0;
		removedObjects = 0;
		
		random = new System.Random();
	}
	
	void OnGUII ()
	{
		int i_ScreenWidth = 1024;
		int i_ScreenHeight = 768;
		
		// Drawn only once the level is finished, and until the first button has sent the form.
		if (GridBehavior.levelDone && !hideVictoryScreen)
		{
			// The layout below uses a fixed 1024 by 768 coordinate space, mapped to the screen
			// through this matrix.
			GUI.matrix = CameraController.GetGui768VerticalScaleMatrix(camera);

			GUISkin tmp = GUI.skin;
			
			GUI.skin = guiSkin;
			
			GUI.Box (new Rect (0f, 0f, i_ScreenWidth, i_ScreenHeight), string.Empty, "feedback_background");
			
			selectedDifficulty = DrawStarsAndGetSelected(selectedDifficulty, "Difficulty", 0, i_ScreenWidth);
			selectedClarity = DrawStarsAndGetSelected(selectedClarity, "Clarity", 1, i_ScreenWidth);
			selectedFunFactor = DrawStarsAndGetSelected(selectedFunFactor, "Fun Factor", 2, i_ScreenWidth);
			
			int i_FeedbackAreaHeight = 300;
			int i_FeedbackAreaWidth = 400;
			feedbackText = GUI.TextArea(new Rect((float)(i_ScreenWidth / 2 - i_FeedbackAreaWidth / 2), 400, i_FeedbackAreaWidth, i_FeedbackAreaHeight), feedbackText);
			
			// Validate runs only after a click because && short-circuits; it returns true
			// unconditionally.
			if (GUI.Button (new Rect (90, i_ScreenHeight - 190, 199, 114), string.Empty, "feedback_sendsolution") && Validate ())
			{
				Send();
				hideVictoryScreen = true;
			}

			if (GUI.Button (new Rect (i_ScreenWidth - 280, i_ScreenHeight - 190, 199, 114), string.Empty, "feedback_sendlevelmap") && Validate ())
			{
				Send();
				LoadingScreen.LoadLevel("levelmap");
			}
		}
	}
	
	private bool Validate ()
	{
		return true;
	}
	
	private int DrawStarsAndGetSelected (int selected, string name, int posI, int screenWidth)
	{
		// Returns a rating from 0 (none) to FEEDBACK_NUM_CHOICES. Stars with an index below the
		// value are drawn as selected, and clicking star i this frame yields i + 1; with selected
		// 3, stars 0 to 2 are lit.
		int finalSelected = selected;
		
		// With width 1024: 512 - (5 * 80) / 2 = 312, the left edge of a row of five 80-unit slots.
		int xLeft = (screenWidth / 2) - (5 * (FeedbackBehaviour.FEEDBACK_NUM_CHOICES * 16)) / 2; 
		
		// Rows sit 100 units apart, starting at y 80, with the label on top and the stars 20 units
		// below it.
		int yPos = posI * 100 + 80;
		string starSkin = "star_unselected";
				
		GUI.Label (new Rect(xLeft, yPos, 200, 20), name);
		
		for(int i = 0; i < FeedbackBehaviour.FEEDBACK_NUM_CHOICES; i++)
		{
			if(finalSelected - 1 >= i)
			{
				starSkin = "star_selected";
			}
			else
			{
				starSkin = "star_unselected";
			}
			
			if (GUI.Button (new Rect(xLeft + 5 + i * 80, yPos + 20, 70, 70), string.Empty, starSkin))
			{
				Debug.Log ("Choice " + i);
				finalSelected = i + 1;
			}
		}
		return finalSelected;
	}
	
	private void FetchVars ()
	{
		Debug.Log("Setting up the form");
		// FetchVars must run before Send, because Send only appends the ratings and text to the
		// form created here.
		form = new WWWForm();

		string os = "default";
		if (Application.platform == RuntimePlatform.Android)
		{
			os = "android";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			os = "iphone";
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			os = "windows";
		}
		else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			os = "windows editor";
		}
		else if (Application.platform == RuntimePlatform.OSXPlayer)
		{
			os = "osx";
		}
		else if (Application.platform == RuntimePlatform.OSXEditor)
		{
			os = "osx editor";
		}
		
		int numFan = 0;
		for (int i = 0; i < 4; i++)
		{
			numFan += PlacerBehaviour.numPlacedFan[i];
		}
		
		// For example, level_12 becomes 12, or web_12 when the level was loaded from the web.
		string s_LevelName = GridBehavior.levelToLoad.Replace("level_", "");

		if (GridBehavior.loadFromWeb)
		{
			s_LevelName = "web_" + s_LevelName;
		}
		
		// This is an integer average, left at 0 when no samples were recorded so that nothing is
		// divided by zero.
		int i_AvgFps = 0;
		if (totalFpsCount > 0)
		{
			i_AvgFps = totalFps / totalFpsCount;
		}
		
		form.AddField ("data[Version][code]", FEEDBACK_VERSION_CODE);
		form.AddField ("data[User][unique_code]", GetUniqueUserCode ());
		form.AddField ("data[Level][name]", s_LevelName);
		
		form.AddField ("data[Play][total_placed]", placedObjects);
		form.AddField ("data[Play][total_removed]", removedObjects);
		
		// Times are truncated to whole seconds.
		form.AddField ("data[Play][puzzle_time]", (int)puzzleTime);
		form.AddField ("data[Play][gameplay_time]", (int)gameplayTime);
		
		form.AddField ("data[Play][num_fan0]", PlacerBehaviour.numPlacedFan[0]);
		form.AddField ("data[Play][num_fan1]", PlacerBehaviour.numPlacedFan[1]);
		form.AddField ("data[Play][num_fan2]", PlacerBehaviour.numPlacedFan[2]);
		form.AddField ("data[Play][num_fan3]", PlacerBehaviour.numPlacedFan[3]);
		form.AddField ("data[Play][num_fan]", numFan);
		form.AddField ("data[Play][num_push_fan]", PlacerBehaviour.numPlacedPushFan);
		form.AddField ("data[Play][num_rotating_fan]", PlacerBehaviour.numPlacedRotatingFan);
		
		form.AddField ("data[Play][fps_min]", minFps);
		form.AddField ("data[Play][fps_max]", maxFps);
		form.AddField ("data[Play][fps_avg]", i_AvgFps);
		form.AddField ("data[Play][skipped]", levelIsSkipped ? 1 : 0);
		
		form.AddField ("data[Play][placements]", grid.GetPlacementsString ());
		
		form.AddField ("data[Screen][width]", Screen.width);
		form.AddField ("data[Screen][height]", Screen.height);
		form.AddField ("data[Screen][wxh]", Screen.width+"x"+Screen.height);
		
		form.AddField ("data[System][os]", os);
	}
	
	private void Send ()
	{
		// Without feedbackEnabled nothing is added or sent, and the form stays as FetchVars left
		// it.
		if (FeedbackBehaviour.feedbackEnabled)
		{
			form.AddField ("data[Play][difficulty]", selectedDifficulty);
			form.AddField ("data[Play][clarity]", selectedClarity);
			form.AddField ("data[Play][fun_factor]", selectedFunFactor);
			
			form.AddField ("data[Play][feedback_text]", feedbackText);
			
			// Constructing the WWW starts the POST; Update watches it until it is done.
			www = new WWW (FEEDBACK_URL, form);
			Debug.Log("Form sent");
		}
	}
	
	private string GetUniqueUserCode ()
	{
		// A code stored earlier in PlayerPrefs is reused, so one device reports the same code
		// across plays.
		string code = PlayerPrefs.GetString ("unique_user_code");
		
		if (code == string.Empty)
		{
			StringBuilder sb = new StringBuilder();
			
			char ch;
			for (int i = 0; i < FeedbackBehaviour.FEEDBACK_UNIQUE_STRING_SIZE; i++)
			{
				// floor(26 * [0,1) + 65) gives 65 to 90, the character codes for A to Z, so the
				// code is eight uppercase letters.
				ch = Convert.ToChar(Convert.ToInt32 (Math.Floor(26 * random.NextDouble() + 65)));
				sb.Append (ch);
			}
			
			code = sb.ToString ();
			
			PlayerPrefs.SetString ("unique_user_code", code);
		}
		
		return code;
	}
	
	protected override void UpdatePuzzle ()
	{
		// Counts scaled frame time while the level is unfinished and not paused.
		if (!GridBehavior.levelDone && Time.timeScale > 0)
		{
			puzzleTime += Time.deltaTime;
		}
	}
	
	protected override void UpdateGameplay ()
	{	
		if (!GridBehavior.levelDone && Time.timeScale > 0)
		{
			// Dividing by timeScale turns scaled frame time back into real seconds, so
			// fast-forward does not lengthen the recorded time. The timeScale > 0 check also
			// prevents dividing by zero.
			gameplayTime += Time.deltaTime / Time.timeScale;
		}
	}
	
	protected override void LateUpdatePuzzle ()
	{
	}
	
	protected override void LateUpdateGameplay ()
	{
	}
	
	protected override void Update()
	{
		base.Update ();
		
		// fetchedVars makes the form get built once per instance, on the first frame the level is
		// done.
		if (!fetchedVars && GridBehavior.levelDone)
		{
			FetchVars ();
			fetchedVars = true;
		}
		
		if (www != null)
		{
			// The request has finished, with or without an error; the error is logged and both
			// references are dropped.
			if (www.isDone)
			{
				Debug.Log ("Form arrived");
				Debug.Log (www.error);
				form = null;
				www = null;
			}
		}
	}
	
	protected override void LateUpdate ()
	{
		base.LateUpdate ();
	}
	
	public override void OnSwitchToPuzzle()
	{
	}
	
	public override void OnSwitchToGameplay()
	{
	}
}
