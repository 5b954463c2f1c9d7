/*
 * Keeps a single persistent loading overlay with two modes. The static LoadLevel starts a small
 * mode for plain scene switches. StartBigScreen, given a level name, starts a big mode that shows
 * a per-level picture or fan availability plus a tip, then loads the "game" scene after a short
 * real-time delay. EndScreen closes whichever mode is active, and the static LevelLoaded calls it
 * on every instance in the scene. Once the big mode ends it still shows a start button, and only
 * OnStartButtonClick hides the overlay and resumes gameplay.
 */
using System.Xml;
using UnityEngine;
using System.Collections.Generic;


public class LoadingScreen : MonoBehaviour
{
    public GameObject bigPanel;
    public GameObject smallPanel;
    public GameObject startButton;
    public GameObject xPlayIndicator;
    public UILabel label;
    public GameObject loadingSprite;
    public GameObject readySprite;
    public GameObject indicatorParent;
    public GameObject indicatorFan;
    public GameObject indicatorPushFan;
    public GameObject indicatorRotFan;
    public GameObject indicatorPushFanUnavailable;
    public GameObject indicatorRotFanUnavailable;
    public GameObject info;
    public GameObject info2_1;
    public GameObject info2_7;
    public GameObject info3_1;
    public GameObject info3_9;
    public GameObject info4_1;
    public GameObject info5_1;
    public Camera loadingCamera;

    /// <summary>
    /// True between StartSmallScreen and EndSmallScreen; EndScreen uses it to pick which mode to
    /// close.
    /// </summary>
    private bool smallPanelActive;

    /// <summary>
    /// Keyed by level code, the level name without "level_"; a hit makes StartBigScreen show a
    /// picture instead of the fan indicators.
    /// </summary>
    private Dictionary<string, InfoScreen> infoPerLevel;
    /// <summary>
    /// Tip sets numbered by world, flattened into tips in ascending set order during Awake.
    /// </summary>
    private Dictionary<int, string[]> tipsPerSet;
    private List<string> fluffTexts;
    /// <summary>
    /// Level-specific tips that take precedence over both fluff and random tips.
    /// </summary>
    private Dictionary<string, string> forcedTipsPerLevel;
    /// <summary>
    /// Indices into this list are bounded per world by tipOffsets.
    /// </summary>
    private List<string> tips; // calculated
    /// <summary>
    /// Maps a set number to the count of tips in sets 1 through that number: with sets of 4, 7, 3,
    /// 1 and 3 tips this gives 1→4, 2→11, 3→14, 4→15, and 18 for 5, 6 and 7.
    /// </summary>
    private Dictionary<int, int> tipOffsets;

    /// <summary>
    /// Probability that a level without a forced tip shows a fluff line instead of a tip.
    /// </summary>
    private const float FLUFF_CHANCE = 0.1f;

    /// <summary>
    /// Set true by both start methods and false by EndSmallScreen and OnStartButtonClick, so it
    /// stays true through the ready state of the big screen.
    /// </summary>
    public static bool loadingScreenVisible = false;
    /// <summary>
    /// Seconds of real time left before the scene load armed by StartBigScreen; counted down in
    /// Update.
    /// </summary>
    private float loadGameTimer = 0.0f;
    private float lastRealtime;
    private bool preparingToLoadGame;
	
    /// <summary>
    /// Static so it outlives scene loads; the first instance sets it and later ones destroy
    /// themselves.
    /// </summary>
    private static bool created = false;

    void Awake()
    {
        // Any instance after the first is destroyed and skips all setup below.
        if (created)
        {
            Destroy(gameObject);
        }
        else
        {
            // Keeps the first instance alive across Application.LoadLevel calls.
            DontDestroyOnLoad(gameObject);

            created = true;

        // Both panels start active; each mode later hides the panel it does not use.
        bigPanel.SetActiveRecursively(true);
        smallPanel.SetActiveRecursively(true);

        // Index into the movement and rotation tip pairs: 0 selects the touch wording, and 1
        // selects the mouse wording on Windows and OS X editors, players and web players.
        var platformOffset = 0;
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            platformOffset = 1;
        }

        string[] movementTips = new string[] {
            "You can move the camera using one finger.",
            "You can move the camera using the left mouse button."
        };

        string[] rotationTips = new string[] {
            "You can rotate the camera using two fingers.",
            "You can rotate the camera using the right mouse button."
        };

        // Prepare all pictures
        infoPerLevel = new Dictionary<string, InfoScreen>();

        tipsPerSet = new Dictionary<int, string[]>();
        forcedTipsPerLevel = new Dictionary<string, string>();
        tips = new List<string>();
        tipOffsets = new Dictionary<int, int>();

        tipsPerSet.Add(1, new string[] {
            movementTips[platformOffset], 
            rotationTips[platformOffset], 
            "You can undo your moves or nudge placed fans about.",
            "Where a fan is blowing wind, no other can be placed.",
        });
        
        tipsPerSet.Add(2, new string[] {
            "Use the Lift Fan to fly ships over big mountain ranges.",
            "Did you know that your ships can jump over long stretches of mountains?",
            "The Lift Fan makes ships jump two tiles before landing or reaching a mountain.",
            "You can use the Lift Fan to jump over other ships.",
            "You can jump not only over mountains, but also ships, bridges, houses and other fans.",
            "Remember that you can place a lift fan 3 squares away from a mountain range and still jump over it!",
            "You might find yourself re-using a lift-fan.",
        });

        tipsPerSet.Add(3, new string[] {
            "Who says you can only use a Whirlwind once?",
            "Whirlwinds always turns ships 90 degrees clockwise.",
            "Whirlwinds are sometimes required to make a route possible, but sometimes they act like obstacles!",
        });

        tipsPerSet.Add(4, new string[] {
            "Triggers can be approached from all sides, and often not they way you might expect!",
        });

        tipsPerSet.Add(5, new string[] {
            "Red goes with red; Blue goes with blue. Match the ships to their buttons and end points!",
            "The two color's route often block each other. Change one to make the other possible.",
            "If ships collide, see if you can jump over them!",
        });



        // A tip for the first time the player plays level x_y.
        forcedTipsPerLevel.Add("1_1", "Blow the ships from start to end using the fans.");
        // Keys are level names with "level_" stripped, e.g. "level_1_2" becomes "1_2".
        forcedTipsPerLevel.Add("1_2", "Did you notice that the fan buttons have arrows? Each fan blows in a specific direction.");
        forcedTipsPerLevel.Add("1_3", "You can place as many fans as you want, unless there's a number on the button.");
        forcedTipsPerLevel.Add("1_4", "Press the fastforward button in Flying mode to speed up your ships!");

        forcedTipsPerLevel.Add("2_1", "In this level, you have a new fan at your disposal: the Lift Fan!\n\nYou can use it to jump over mountains.");
        forcedTipsPerLevel.Add("2_2", "Remember, such fans often have a maximum number you can place in a level.");
        forcedTipsPerLevel.Add("2_7_a", "Did you know that your ships can jump over long stretches of mountains?!\n\n The Lift Fan is just that awesome!");
        forcedTipsPerLevel.Add("2_7_b", "Did you know that your ships can jump over long stretches of mountains?!\n\n The Lift Fan is just that awesome!");

        forcedTipsPerLevel.Add("3_1", "We've stumbled upon Whirlwinds! Don't worry, they won't hurt you.\n\n Fly into them and your ship will rotate clockwise.");
        forcedTipsPerLevel.Add("3_7", "You have a new Rotating Fan at your disposal for this level.\n\n Like the Whirlwind, it lets your ships turn clockwise.");

        forcedTipsPerLevel.Add("4_1", "Sharp spikes are blocking your way!\n\n Fly over a trigger to lower the spikes so your ships can pass safely.");

        forcedTipsPerLevel.Add("5_1", "To add a little more color, you now have Red and Blue ships!\n\n Send them to their own endpoints.");

        // Fluff lines are shown without the "Tip:" prefix.
        fluffTexts = new List<string>();
        fluffTexts.Add("Did you know that Fluffy, the royal poodle, is overseeing the Ministry of War and Affairs while the king is gone?");
        fluffTexts.Add("The captain got her job by making a map - so that the king could always find his socks.");
        fluffTexts.Add("Did you know that the King's beard is groomed daily by a pack of highly trained eagles?");
        fluffTexts.Add("Every ship is packed with all the necessities: food, water, clothes and 1200 pairs of the King's favorite bunny slippers.");
        fluffTexts.Add("The balloons are only coloured bright red and blue after one time a few thousand seagulls simultaneously tried to rest on a green one.");
        fluffTexts.Add("Since shooting birds from airships has become a popular sport, carrier pigeons are equipped with body armor.");
        fluffTexts.Add("The balloons of the ships are inflated inside the hangar. That's why so many fit inside.");
        fluffTexts.Add("While playing this game in the passenger seat, don't be aggravated that your car is incapable of jumping over obstacles.");
        fluffTexts.Add("Although the King's favorite colour is purple, he likes it better split in two.");
        fluffTexts.Add("Dart games are forbidden on the airships since a certain accident...");
        fluffTexts.Add("Don't worry about crashing ships, they appear to be dispensable.");

        // Both variants of level 2_7 share one picture object.
        infoPerLevel.Add("2_1", new InfoScreen(info2_1));
        infoPerLevel.Add("2_7_a", new InfoScreen(info2_7));
        infoPerLevel.Add("2_7_b", new InfoScreen(info2_7));
        infoPerLevel.Add("3_1", new InfoScreen(info3_1));
        infoPerLevel.Add("3_7", new InfoScreen(info3_9));
        infoPerLevel.Add("4_1", new InfoScreen(info4_1));
        infoPerLevel.Add("5_1", new InfoScreen(info5_1));

        // The info panel stays hidden until SetInfo shows it.
        info.SetActiveRecursively(false);


        // Calculate tip index offsets
        var offset = 0;
        // Sets 1 to 7 are all given an entry so every clamped world number in SetHintText
        // resolves; sets 6 and 7 have no tips and repeat the running total of set 5.
        for (int i = 1; i <= 7; i++)
        {
            if (tipsPerSet.ContainsKey(i))
            {
                string[] tipsStr = tipsPerSet[i];
                for (int j = 0; j < tipsStr.Length; j++)
                {
                    tips.Add(tipsStr[j]);
                    offset++;
                }
            }
            // Recorded after adding set i, so tipOffsets[i] is the exclusive upper bound of the
            // tips of sets 1 through i.
            tipOffsets.Add(i, offset);
        }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Waits out the delay armed in StartBigScreen before loading the "game" scene.
        if (preparingToLoadGame)
        {
            // Checked before decrementing, so the load happens on the first frame after the timer
            // has dropped below zero, at least 0.2 s after arming.
            if (loadGameTimer < 0)
            {
                preparingToLoadGame = false;
                Application.LoadLevel("game");
            }
            // Uses Time.realtimeSinceStartup deltas rather than Time.deltaTime, so the countdown
            // keeps running while Time.timeScale is 0.
            loadGameTimer -= (Time.realtimeSinceStartup - lastRealtime);

            lastRealtime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Wraps the picture object that SetInfo activates for a level.
    /// </summary>
    private class InfoScreen
    {
        public GameObject infoGO;

        public InfoScreen(GameObject infoGO)
        {
            this.infoGO = infoGO;
        }
    }

    /// <summary>
    /// Shows the small overlay and then loads the scene synchronously; it needs a scene object
    /// named "LoadingScreen" that carries this component.
    /// </summary>
    public static void LoadLevel(string level)
    {
        var ls = GameObject.Find("LoadingScreen").GetComponent<LoadingScreen>();
        ls.StartSmallScreen();
        Application.LoadLevel(level);
    }

    public static void LevelLoaded()
    {
        // Ends the screen on each instance found, and each instance picks small or big mode for
        // itself.
        var loadingscreens = (LoadingScreen[])FindObjectsOfType(typeof(LoadingScreen));

        foreach (var ls in loadingscreens)
        {
            ls.EndScreen();
        }
    }

    /// <summary>
    /// Shows the info panel with the level's picture and hides the fan indicator group along with
    /// both unavailable markers.
    /// </summary>
    private void SetInfo(InfoScreen info)
    {
        this.info.SetActive(true);

        indicatorParent.SetActiveRecursively(false);
        indicatorPushFanUnavailable.SetActiveRecursively(false);
        indicatorRotFanUnavailable.SetActiveRecursively(false);

        info.infoGO.SetActiveRecursively(true);
    }

    /// <summary>
    /// Reads Resources/Levels/&lt;code&gt;.tmx as XML and counts a property named pushFan or
    /// rotatingFan as available when its value is nonzero: "2" or "-1" (mapped to 99) count as
    /// available, while "0" or a non-numeric value parse to 0 and count as unavailable.
    /// </summary>
    private void SetFanIndicators(string levelName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        TextAsset res = (TextAsset)Resources.Load("Levels/" + levelName.Replace("level_", string.Empty) + ".tmx");
        var pushFanUsed = false;
        var rotFanUsed = false;
        // If no such resource exists, the indicators and the info panel are left as they were.
        if (res != null)
        {

            xmlDoc.LoadXml(res.text);


            // Every property element in the file is scanned; names other than the two fan names
            // are ignored.
            XmlNodeList fanNodes = xmlDoc.GetElementsByTagName("property");

            for (int j = 0; j < fanNodes.Count; j++)
            {
                var name = fanNodes[j].Attributes.GetNamedItem("name").Value;
                var value = fanNodes[j].Attributes.GetNamedItem("value").Value;

                var iValue = 0;
                int.TryParse(value, out iValue);
                // Negative counts become 99, so they read as nonzero like any positive count.
                if (iValue < 0)
                {
                    iValue = 99;
                }

                if (name == "pushFan")
                {
                    if (iValue != 0)
                    {
                        pushFanUsed = true;
                    }
                }
                else if(name == "rotatingFan")
                {
                    if (iValue != 0)
                    {
                        rotFanUsed = true;
                    }
                }
            }

            // Each fan then shows exactly one of its available or unavailable indicators.
            indicatorFan.SetActiveRecursively(true);
            if (pushFanUsed)
            {
                indicatorPushFan.SetActiveRecursively(true);
                indicatorPushFanUnavailable.SetActiveRecursively(false);
            }
            else
            {
                indicatorPushFan.SetActiveRecursively(false);
                indicatorPushFanUnavailable.SetActiveRecursively(true);
            }
            if (rotFanUsed)
            {
                indicatorRotFan.SetActiveRecursively(true);
                indicatorRotFanUnavailable.SetActiveRecursively(false);
            }
            else
            {
                indicatorRotFan.SetActiveRecursively(false);
                indicatorRotFanUnavailable.SetActiveRecursively(true);
            }
            // The info picture panel is hidden whenever the fan indicators are shown.
            info.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Sets the label to the level's forced tip if one exists, otherwise to a fluff line with
    /// FLUFF_CHANCE probability, otherwise to a random tip from the sets up to the level's world.
    /// </summary>
    private void SetHintText(string levelName)
    {
        int firstDigit = 0;
        var hintCode = levelName.Replace("level_", string.Empty);

        if (forcedTipsPerLevel.ContainsKey(hintCode))
        {
            label.text = "Tip:\n" + forcedTipsPerLevel[hintCode];
        } else if(Random.value < FLUFF_CHANCE) { // fluff
            label.text = fluffTexts[Random.Range(0, fluffTexts.Count)];
        }
        else // random tip
        {
            // The world number comes from the code's first character; a non-digit parses to 0 and
            // is clamped to 1, and anything above 7 becomes 7.
            int.TryParse(hintCode[0].ToString(), out firstDigit);
            firstDigit = Mathf.Clamp(firstDigit, 1, 7);
            var offsetPos = tipOffsets[firstDigit];
            // Integer Random.Range excludes its upper bound: code "3_4" gives offset 14 and a tip
            // index from 0 to 13, covering sets 1 through 3.
            var tipPos = Random.Range(0, offsetPos);
            if (tipPos < tips.Count)
            {
                label.text = "Tip:\n" + tips[tipPos];
            }
        }
    }

    /// <summary>
    /// Closes whichever mode was started last, as recorded in smallPanelActive.
    /// </summary>
    public void EndScreen()
    {
        if (smallPanelActive)
            EndSmallScreen();
        else
            EndBigScreen();
    }

    /// <summary>
    /// Small mode hides only the big panel, leaving the small panel visible through the loading
    /// camera.
    /// </summary>
    public void StartSmallScreen()
    {
        bigPanel.SetActiveRecursively(false);

        loadingCamera.active = true;
        smallPanelActive = true;
        loadingScreenVisible = true;
    }

    /// <summary>
    /// Reverses StartSmallScreen and also hides the info panel.
    /// </summary>
    public void EndSmallScreen()
    {
        bigPanel.SetActiveRecursively(true);
        info.SetActiveRecursively(false);
        loadingCamera.active = false;
        smallPanelActive = false;
        loadingScreenVisible = false;
    }

    /// <summary>
    /// levelName only chooses the picture or fan indicators and the tip; the scene Update loads is
    /// always "game".
    /// </summary>
    public void StartBigScreen(string levelName)
    {
        var hintCode = levelName.Replace("level_", string.Empty);
        if (infoPerLevel.ContainsKey(hintCode))
        {
            SetInfo(infoPerLevel[hintCode]);
        }
        else
        {
            SetFanIndicators(levelName);
        }
        SetHintText(levelName);

        smallPanel.SetActiveRecursively(false);
        // Delivers an OnPress(false) release to the start button's components before the button is
        // deactivated.
        startButton.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver); 
        startButton.SetActiveRecursively(false);
        xPlayIndicator.SetActiveRecursively(false);
        loadingSprite.SetActiveRecursively(true);
        readySprite.SetActiveRecursively(false);

        loadingCamera.active = true;
        loadingScreenVisible = true;

        // Arms the countdown Update uses; resetting lastRealtime makes the first frame's delta
        // start from now.
        loadGameTimer = 0.2f;
        lastRealtime = Time.realtimeSinceStartup;
        preparingToLoadGame = true;
    }

    /// <summary>
    /// Switches from loading to ready by showing the start button and ready sprite, while the
    /// camera and loadingScreenVisible stay on until the player presses start.
    /// </summary>
    public void EndBigScreen()
    {
        startButton.SetActiveRecursively(true);

        // The xPlay indicator is shown only while XPlay.GetKeyboardSlided() returns true.
        if (XPlay.GetKeyboardSlided())
        {
            xPlayIndicator.SetActiveRecursively(true);
        }
        else
        {
            xPlayIndicator.SetActiveRecursively(false);
        }

        loadingSprite.SetActiveRecursively(false);
        readySprite.SetActiveRecursively(true);
    }

    /// <summary>
    /// Closes the big screen when the player presses start, restores the small panel for later use
    /// and resumes play.
    /// </summary>
    void OnStartButtonClick()
    {
        smallPanel.SetActiveRecursively(true);
        startButton.SetActiveRecursively(false);

        loadingCamera.active = false;
        loadingScreenVisible = false;

        // If no CameraController is found, the pause flag and time scale below are left unchanged.
        XPlayGameInputSwitch xPlaySwitch = (XPlayGameInputSwitch)FindObjectOfType(typeof(XPlayGameInputSwitch));
        if (xPlaySwitch)
        {
            xPlaySwitch.GameplayActivated();
        }
        
        info.SetActiveRecursively(false);

        CameraController camera = (CameraController)FindObjectOfType(typeof(CameraController));
        if (camera)
        {
            InputHandlerBehaviour helper = (InputHandlerBehaviour)camera.GetComponentInChildren<InputHandlerBehaviour>();
            // Clears the pause flag and restores normal time scale before notifying the input
            // handler.
            CameraController.gameIsPaused = false;
            Time.timeScale = 1;
            helper.LoadingScreenStartClicked();
        }
    }

}
