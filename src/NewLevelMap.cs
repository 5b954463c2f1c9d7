using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Level map scene behaviour
/// </summary>
public class NewLevelMap : MonoBehaviour
{
    /// <summary>
    /// The ord. of the level upon which we should not go forward
    /// </summary>
    public string lastLevel = "level_6_3";
    
    /// <summary>
    /// The audio clip that is played when we press buttons on the map screen.
    /// </summary>
    public AudioClip buttonAudioClip;
    
    /// <summary>
    /// Volume of the sounds
    /// </summary>
    public float volume = 1.0f;

    /// <summary>
    /// First level from which other levels recursively get information
    /// </summary>
    public LevelPoint firstPoint;

    /// <summary>
    /// Holds the name of the last completed level
    /// </summary>
    public static string lastCompletedLevel = string.Empty;

    /// <summary>
    /// The name of the last started level
    /// </summary>
    public static string lastStartedLevel = string.Empty;

    /// <summary>
    /// Input controller stuff, for switching input
    /// </summary>
    public XPlayLevelMapInputSwitch xInputSwitch;

    /// <summary>
    /// A GameObject containing the controll chooser
    /// </summary>
    public GameObject xPlayTutorialChooser;

    /// <summary>
    /// Target X position of the scroller. We set it from our logic
    /// in SetLevelStates and use it in LevelMapScroller.
    /// </summary>
    private float scrollTargetX;

    /// <summary>
    /// Already visited points. Used in <see cref="SetLevelStates"/> since it is recursive.
    /// </summary>
    private List<LevelPoint> visitedPoints;

    /// <summary>
    /// This is the levelpoint on which LevelMapScroller should focus which is the point 
    /// after the last completed level.
    /// </summary>
    private GameObject focusPoint;

    /// <summary>
    /// Strings of level data
    /// </summary>
    private string[] levelStrings;

    /// <summary>
    /// Stores reference to level string and to integers. We need this so we can set our variable
    /// lastLevel to know when to stop and not continue forward.
    /// </summary>
    public Dictionary<string, int> levelToNumber;

    /// <summary>
    /// The store client
    /// </summary>
    public IAPStore store;

    /// <summary>
    /// The lite behaviour script
    /// </summary>
    public LiteBehaviour lite;

    /// <summary>
    /// The script that takes care of demo and lite end
    /// </summary>
    public DemoAndGameEnd demoAndGameEnd;

    /// <summary>
    /// Did we ever call Update
    /// </summary>
    private bool hadUpdate;

    /// <summary>
    /// Will be called before Start and will set the states for the given and children level points.
    /// </summary>
    void Awake()
    {
        TextAsset text = (TextAsset)Resources.Load("level_map");

        // Entries are split on ';' and numbered by 1-based position. A duplicate entry makes
        // Dictionary.Add throw ArgumentException.
        levelStrings = text.text.Split(";".ToCharArray());
        levelToNumber = new Dictionary<string, int>();
        for (int i = 0; i < levelStrings.Length; i++)
        {
            levelToNumber.Add(levelStrings[i], i + 1);
        }

        // For safety reasons
        Time.timeScale = 1.0f;

        if (firstPoint == null)
        {
            Debug.LogError("No first point! Assign the first point.");
        }

        // The value is read and then cleared, so LevelPoint's unlock animation plays only on the
        // first map load after a completion.
        lastCompletedLevel = PlayerPrefs.GetString("last_completed_level");
        PlayerPrefs.SetString("last_completed_level", string.Empty);

        visitedPoints = new List<LevelPoint>();

        // Progress keys are the child object names. They are deleted before SetLevelStates runs,
        // so every point then reads as not completed.
        if (PlayerPrefs.GetInt("delete_progress") > 0)
        {
            foreach (Transform childTransform in transform)
            {
                PlayerPrefs.DeleteKey(childTransform.name);
            }

            PlayerPrefs.DeleteKey("delete_progress");
        }

        // Our recursive depth-first algorithm
        SetLevelStates(firstPoint, LevelPoint.State.Done);

        // SetLevelStates starts with Done as the previous state, so the first point is at least
        // Unlocked. A scrollTargetX of 0 means no target was chosen, and the scroller keeps its
        // own start position.
        if (scrollTargetX != 0)
        {
            LevelMapScroller.targetStartPositionX = scrollTargetX;
        }
    }

    void Start()
    {
        LoadingScreen.LevelLoaded();
    }

    /// <summary>
    /// Called when we need to go to story screen
    /// </summary>
    private void OnStoryButtonClick()
    {
        LoadingScreen.LoadLevel("story");
    }

    /// <summary>
    /// Starts level with given level name
    /// </summary>
    public void StartLevel(string levelName)
    {
        GridBehavior.levelToLoad = levelName;
        GridBehavior.loadFromWeb = false;

        lastStartedLevel = levelName;

        // GameObject.Find needs an active object named exactly LoadingScreen; if none exists,
        // GetComponent is called on null.
        GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>().StartBigScreen(levelName);
    }
    
    /// <summary>
    /// Shows PLAY tutorial chooser, either "touch" or "swipe" tutorial
    /// </summary>
    /// <param name="levelName">Tutorial level name</param>
    public void ShowPLAYTutorialChooser(string levelName)
    {
        xPlayTutorialChooser.SetActiveRecursively(true);
        xInputSwitch.ActivateTutorialChooseController(levelName);
    }

    /// <summary>
    /// Depth-first algorithm that sets the state of the level points recursively.
    /// It go through all the levels that are completed (Done) and continues to check
    /// every level after. It is a little bit tricky since each Level can have maximum two
    /// connections, so every Level is always connected to exactly two Done points (or just one
    /// if it is start level).
    /// 
    /// Visited points are used so we don't move forward in curves more than once.
    /// </summary>
    private void SetLevelStates(LevelPoint point, LevelPoint.State lastPointState)
    {
        // A point counts as completed when its PlayerPrefs integer is positive. A missing key
        // reads as 0.
        bool pointCompleted = PlayerPrefs.GetInt(point.name) > 0;

        // If last point was done
        if (lastPointState == LevelPoint.State.Done)
        {
            // Was current completed
            if (pointCompleted)
            {
                point.state = LevelPoint.State.Done;
            }
            else
            {
                point.state = LevelPoint.State.Unlocked;

                // The leftmost Unlocked point becomes the scroll target, unless LevelMapScroller
                // already has a start position.
                if (LevelMapScroller.targetStartPositionX == 0)
                {
                    // Set focus point if we didn't set scroll target position manually before
                    if (scrollTargetX == 0 ||
                        point.transform.position.x < scrollTargetX)
                    {
                        scrollTargetX = point.transform.position.x;
                        focusPoint = point.gameObject;
                    }
                }
            }
        }

        // If we didn't already visited the point
        if (!visitedPoints.Contains(point) ||
            point.state == LevelPoint.State.Done)
        {
            // A point is expanded on its first visit and every time it is Done, because a Done
            // point must pass Done on to each of its next points.
            for (int i = 0; i < point.nextPoints.Length; i++)
            {
                if (point.nextPoints[i] != null)
                {
                    SetLevelStates(point.nextPoints[i], point.state);
                }
            }
        }

        // check if this is the last completed level
        if (point.name == lastCompletedLevel)
        {
            // This runs after the recursion, so the last completed level overrides any Unlocked
            // point chosen as focus.
            scrollTargetX = point.transform.position.x;
            focusPoint = point.gameObject;
        }

        visitedPoints.Add(point);
    }

    /// <summary>
    /// Returns gameobject that we should focus on
    /// </summary>
    public GameObject GetFocusPoint()
    {
        return focusPoint;
    }

    private void OnBackButtonClicked()
    {
        LoadingScreen.LoadLevel("menu");
    }

    void Update()
    {
        // Escape is ignored on the first Update and handled from the second frame on.
        if (hadUpdate && Input.GetKeyUp(KeyCode.Escape))
        {
            OnBackButtonClicked();
        }

        if (!hadUpdate)
        {
            hadUpdate = true;
        }
    }
}
