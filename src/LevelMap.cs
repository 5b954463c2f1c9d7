/*
 * Draws the level selection screen with Unity's immediate-mode GUI, in one of two modes chosen by
 * a static flag that outlives this component when the scene reloads. Web mode shows a grid of
 * levels for four user folders. Local mode shows a scrolling list of levels read from a
 * semicolon-separated text resource. Picking a level stores its path and source in GridBehavior's
 * static fields and then loads the "game" scene, and a loading flag blocks further picks. The
 * local list locks every level after the one following the last completed level saved in
 * PlayerPrefs, and scrolls once to that point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelMap : MonoBehaviour
{
    //-------------------------------------------------------------------------
    #region VARS

    protected const string INFO_DIR = "Textures/info/";

    public  GUISkin  guiSkin;
    /// <summary>
    /// Static, so the chosen mode survives a reload of this scene; the Switch button toggles it.
    /// </summary>
    static bool guiModeIsLocal = false;

    /// <summary>
    /// Set once a level load starts; it replaces the GUI with the loading box and makes LoadLevel
    /// ignore further picks.
    /// </summary>
    bool  loading;
    /// <summary>
    /// True once the local list has jumped to the first locked level, so the jump happens only once
    /// until Switch or unlock clears it.
    /// </summary>
    bool  hasSetScrollPosition;
    Vector2  scrollPosition = Vector2.zero;
    string  userCode = string.Empty;
    /// <summary>
    /// Level names in play order; String.Split keeps empty entries, so a trailing ';' in the
    /// resource yields a blank button.
    /// </summary>
    string[]  levelStrings;
    bool  displaySkipButton;
    bool  displaySwitchButton;
    /// <summary>
    /// Maps a level name to the texture name under INFO_DIR that is shown before that level loads.
    /// </summary>
    Dictionary<string, string>  levelsWithInfo;
    bool  displayInfoBox;
    Texture  infoBoxTexture;
    #endregion
    //-------------------------------------------------------------------------
    #region MONO

    void Start()
    {
        // If the level_map resource is missing, Resources.Load returns null and the next line
        // throws.
        TextAsset textAsset = (TextAsset)Resources.Load("level_map");
        levelStrings = textAsset.text.Split(";".ToCharArray());

        // GetString returns an empty string when the key has never been saved.
        userCode = PlayerPrefs.GetString("unique_user_code");

        levelsWithInfo = new Dictionary<string, string>();

        LoadingScreen.LevelLoaded();
    }
    void Update()
    {
    }
    void OnGUI()
    {
        GUI.skin = guiSkin;

        // Branch order matters: the loading box wins over the info box, which wins over both
        // lists, so no level buttons are drawn once a load has started.
        if(loading)
        {
            // Centres a 665x212 box by subtracting roughly half of each size (332, 106) from the
            // screen centre.
            GUI.Box(new Rect((float)(Screen.width / 2 - 332), (float)(Screen.height / 2 - 106), 665.0f, 212.0f), string.Empty, "loading");
        }
        else if(displayInfoBox)
        {
            // info box
            GUI.Box(new Rect(0.0f, 0.0f, (float)Screen.width, (float)Screen.height), infoBoxTexture);
            // LoadLevel has already stored the level name, so this only needs to start the game
            // scene.
            if(GUI.Button(new Rect((float)(Screen.width - 140), (float)(Screen.height - 90), 130.0f, 80.0f), "Okay!"))
            {
                loading = true;
                Application.LoadLevel("game");
            }
        }
        else if(guiModeIsLocal)
        {
            OnGUILocal();
        }
        else
        {
            OnGUIWeb();
        }

        // Android reports its back button as Escape; it returns to the menu from any mode.
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape))
        {
            LoadingScreen.LoadLevel("menu");
        }

        // switch button
        if(displaySwitchButton && GUI.Button(new Rect(0.0f, 0.0f, 100.0f, 40.0f), "Switch"))
        {
            guiModeIsLocal = !guiModeIsLocal;
            PlayerPrefs.SetInt("guiModeIsLocal", guiModeIsLocal ? 1 : 0);
            // Resetting both values makes the newly chosen mode start at the top and lets the
            // local list compute its scroll jump again.
            scrollPosition = Vector2.zero;
            hasSetScrollPosition = false;
        }
    }
    #endregion
    //-------------------------------------------------------------------------
    #region FUNCTIONS

    void OnGUIWeb()
    {
        // Every coordinate below is laid out on a 1024x768 canvas drawn through this matrix.
        GUI.matrix = CameraController.GetGui768VerticalScaleMatrix(camera);
        GUI.skin = guiSkin;

        const int BUTTON_WIDTH = 106;
        const int BUTTON_HEIGHT = 110;

        // background
        GUI.BeginGroup(new Rect(0.0f, 0.0f, 1024.0f, 768.0f), string.Empty, "background");

        // back button
        if(GUI.Button(new Rect(89.0f, 606.0f, 116.0f, 64.0f), string.Empty, "back") && !loading)
        {
            Application.LoadLevel("menu");
        }

        string[] users = new string[]{ "user1", "user2", "user3", "user4" };
        for(int user = 0; user < users.Length; user++)
        {
            for(int level = 0; level < 10; level++)
            {
                // Columns step 80 px from x 50 and rows step 100 px from y 80; for example, user
                // index 2 with level index 3 sits at (290, 280) with the caption "user3 4".
                if(GUI.Button(new Rect((float)(50 + level * 80), (float)(80 + user * 100), 70, 80), (users[user] + " " + (level + 1)).ToString()))
                {
                    // Builds the path as folder plus 1-based level, e.g. "user1/level10" for the
                    // last column.
                    GridBehavior.levelToLoad = users[user] + "/level" + (level + 1);
                    GridBehavior.loadFromWeb = true;

                    loading = true;
                    // Here name is this GameObject's name, not the level path.
                    GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>().StartBigScreen(name);
                    Application.LoadLevel("game");
                }
            }
        }

        GUI.EndGroup();
    }
    void OnGUILocal()
    {
        // Empty when nothing has been completed, which leaves only the first level open.
        string lastCompletedLevelName = PlayerPrefs.GetString("last_completed_level");
        // Turns true at the first open but uncompleted level; every button after it is locked.
        bool skipInteractionLevels = false;

        GUI.skin = guiSkin;

        // background, no input for now
        GUI.Box(new Rect(0.0f, 0.0f, (float)Screen.width, (float)Screen.height), string.Empty);

        // level buttons
        float setScollPositionAtY = 0;
        // The view is the screen width minus 200, and the content is 100 px per level, so the list
        // scrolls vertically.
        scrollPosition = GUI.BeginScrollView(new Rect(0.0f, 0.0f, (float)(Screen.width - 200), (float)Screen.height), scrollPosition, new Rect(0.0f, 0.0f, (float)(Screen.width - 300), (float)(levelStrings.Length * 100)));
        for(int i = 0; i < levelStrings.Length; i++)
        {
            // Buttons are 105 px tall on a 100 px pitch, so neighbours overlap by 5 px.
            if(GUI.Button(new Rect(200, i * 100, 295, 105), levelStrings[i]))
            {
                // Tested before this iteration can set the flag, so the frontier level itself
                // stays clickable.
                if(!skipInteractionLevels)
                {
                    LoadLevel(levelStrings[i]);
                }
            }

            // Also tested before the flag is set, so lock icons start on the level after the
            // frontier.
            if(skipInteractionLevels)
            {
                GUI.Label(new Rect(450, i * 100 + 20, 49, 69), string.Empty, "lock");
            }

            // The && binds tighter than ||. Example: with levels "a;b;c" and last completed "a",
            // the test matches at i=1, so a and b are clickable and c is locked. With no progress,
            // the right-hand test matches at i=0.
            if(i > 0 && levelStrings[i - 1] == lastCompletedLevelName || lastCompletedLevelName == string.Empty)
            {
                if(!skipInteractionLevels)
                {
                    skipInteractionLevels = true;

                    if(!hasSetScrollPosition)
                    {
                        // Targets the bottom edge of the frontier button at mid-screen; for
                        // example, frontier i=4 on an 800 px screen gives 500-400=100.
                        setScollPositionAtY = (i + 1) * 100 - Screen.height / 2;
                    }

                    // Marks the frontier as completed, so on the next frame the frontier moves
                    // down one level and the scroll jump is recomputed.
                    if(displaySkipButton && GUI.Button(new Rect(0.0f, (i + 1) * 100 + 20, 100.0f, 50.0f), "unlock"))
                    {
                        PlayerPrefs.SetString("last_completed_level", levelStrings[i]);
                        hasSetScrollPosition = false;
                    }
                }
            }
        }
        GUI.EndScrollView();

        // -- scroll position fix
        if(setScollPositionAtY > 0.0f)
        {
            scrollPosition = new Vector2(0.0f, setScollPositionAtY);
            hasSetScrollPosition = true;
        }

        // -- bottom buttons

        // reset button
        if(GUI.Button(new Rect(0.0f, Screen.height - 60, 180, 40), "Reset progress"))
        {
            // An empty string restores the fresh-start state, where only the first level is open.
            PlayerPrefs.SetString("last_completed_level", string.Empty);
        }

        // new button
        if(GUI.Button(new Rect((float)(Screen.width - 180), (float)(Screen.height / 2), 180, 40), "New"))
        {
            Application.LoadLevel("levelmap");
        }

        GUI.Label(new Rect(Screen.width - 200, Screen.height - 20, 200, 20), userCode);
    }
    void LoadLevel(string levelName)
    {
        // Ignores picks while a load is running or an info box is showing.
        if(!loading && !displayInfoBox)
        {
            GridBehavior.levelToLoad = levelName;
            GridBehavior.loadFromWeb = false;

            // Levels with an info entry show the image first, and its Okay button then loads the
            // game.
            if(levelsWithInfo.ContainsKey(levelName))
            {
                // has info box
                displayInfoBox = true;
                infoBoxTexture = (Texture)Resources.Load(INFO_DIR + levelsWithInfo[levelName]);
            }
            else
            {
                // no info box, load right away
                loading = true;
                Application.LoadLevel("game");
            }
        }
    }
    #endregion
}
