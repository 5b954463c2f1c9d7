using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Point that represents a level. <see cref="NewLevelMap"/>
/// </summary>
public class LevelPoint : MonoBehaviour 
{
    /// <summary>
    /// Number of line segments that are drawn for debug purposes
    /// </summary>
    const int GIZMO_LINE_SEGMENTS = 10;

    /// <summary>
    /// Number of bruteforce points to use for calculating
    /// positions on the level map curve <see cref="LevelPoint.RecalculateDotPositions"/>
    /// </summary>
    const int BRUTEFORCE_NUM_POINTS = 100;

    /// <summary>
    /// How long it takes all of the dots to unlock
    /// </summary>
    const float UNLOCK_TIME = 0.4f;

    /// <summary>
    /// The minimum distance between dots that are a part of a curve
    /// </summary>
    const float DISTANCE_BETWEEN_DOTS = 3.0f;

    #region variables

    /// <summary>
    /// NewLevelMap.Awake sets this through SetLevelStates, so it is in place before Start reads it.
    /// The unlock reset in Start and the reveal in Update then change it again.
    /// </summary>
    public State state;

    /// <summary>
    /// Should the demo end be shown when this point is clicked
    /// </summary>
    public bool showDemoEndOnClick = false;
    
    /// <summary>
    /// Should the lite end be shown when this point is clicked
    /// </summary>
    public bool showLiteOnClick = false;

    /// <summary>
    /// Points that are connected to this point
    /// </summary>
    public LevelPoint[] nextPoints;

    /// <summary>
    /// Curves of this level point. Note that there should be just as many curves as <see cref="nextPoints"/>
    /// because curves are connections to the next points. Curve is represented by two control point. 
    /// Curve calculation should happen from begin control point of this point to curveB control point.
    /// Then the points are recalculated and we will have DOTS. When we delete progress, we will calculate all 
    /// those new points and they will be the big dots that are shown. See <see cref="LevelPoint.GetCurve"/>
    /// </summary>
    public List<LevelMapCurve> curves;

    /// <summary>
    /// The number of dots for each point. This is used to flush out dots.
    /// </summary>
    public List<int> numberOfDotsPerPoint;

    /// <summary>
    /// The offset of dots for each level point. This is so we can store all the dots in one
    /// dots list and know for what level point and curve they belong.
    /// </summary>
    public List<int> offsetPerPoint;

    /// <summary>
    /// True if we are in the animation that unlocks this level.
    /// </summary>
    private bool unlocking;

    /// <summary>
    /// The time elapsed since we start animation that unlock all points with dots
    /// </summary>
    private float unlockTimer;

    /// <summary>
    /// Dots that are created to make painting paths between points (from this to <see cref="nextPoints"/>
    /// not really dots, 3D representation of the curve points. <see cref="LevelPoint.RecalculateDotPositions"/>.
    /// </summary>
    public List<GameObject> dots;

    /// <summary>
    /// The holder for dot prefabs. We use the object pool here since on every
    /// level load a lot of dots are instantiated.
    /// </summary>
    public LevelMapDotPrefabHolder dotPrefabHolder;

    /// <summary>
    /// The level button for this point
    /// </summary>
    public UIImageButton levelButton;

    /// <summary>
    /// The level button sprite
    /// </summary>
    public UISprite levelButtonSprite;

    /// <summary>
    /// The level button label
    /// </summary>
    public UILabel levelButtonLabel;

    /// <summary>
    /// Object that represents hilight around the level button.
    /// Hilight is shown when the level button can be pressed.
    /// </summary>
    public GameObject hilightGO;

    /// <summary>
    /// The level map that owns this level point
    /// </summary>
    private NewLevelMap levelMap;

    #endregion

    /// <summary>
    /// Possible states of the level point. Unlocked means the level can be played. 
    /// Done means the level has been completed and points are shown. Locked means 
    /// the level hasn't been unlocked and one of the connections has dots shown.
    /// </summary>
    public enum State { Locked, Unlocked, Done };

    /// <summary>
    /// Called when level point is awake (after constructor, but before Start.
    /// </summary>
    void Awake()
    {
        dotPrefabHolder = transform.parent.GetComponent<LevelMapDotPrefabHolder>();
        SetLabel();
    }

    /// <summary>
    /// Called when LevelPoint is started. 
    /// </summary>
    void Start() 
    {
        // This is fetched in Start, not Awake. It needs levelToNumber and the point states from
        // the parent's Awake, and every Awake runs before any Start.
        levelMap = transform.parent.GetComponent<NewLevelMap>();

        // We use PlayerPrefs for storing information about  this level, which is here
        // the last completed level. If we just finished that last level, we need to unlock
        // all other levels. We use hardcoded system to start unlocking, so we can animate this.
        if (NewLevelMap.lastCompletedLevel == transform.name)
        {
            // This stays true only when every non-null next point is Unlocked, meaning nothing
            // after this level is completed yet. Replaying a level whose successors are already
            // Done gets no animation. With no next points it stays true.
            bool wasLastLevel = true;

            for (int i = 0; i < nextPoints.Length; i++)
            {
                // If next level is state unlocked, it means that we are not 
                // the last level (we can also check this by checking if the last dot
                // is shown, but states are more reliable).
                if (nextPoints[i] != null && nextPoints[i].state != State.Unlocked)
                {
                    wasLastLevel = false;
                }
            }

            // If this was last level, lock next points, hide dots and start unlocking animation
            if (wasLastLevel)
            {
                // Dots and next points are reset to their locked look so Update can reveal them
                // again. This point's own state becomes Done in StartUnlock, which runs after
                // UNLOCK_TIME + 0.2 = 0.6 s.
                HideDots();

                for (int i = 0; i < nextPoints.Length; i++)
                {
                    // Level points to unlock
                    if (nextPoints[i] != null)
                    {
                        nextPoints[i].state = LevelPoint.State.Locked;
                        nextPoints[i].SetButton();
                    }
                }

                // Wait for some time before unlocking dots, so we can animate the process
                StartCoroutine(WaitAndStartUnlock(UNLOCK_TIME + 0.2f));
            }
        }

        // Do this whereever we move to Done state
        if (state == State.Unlocked)
        {
            iTween.Init(GetComponentInChildren<UIImageButton>().gameObject);

            for (int i = 0; i < dots.Count; i++)
            {
                if (dots[i] != null)
                {
                    iTween.Init(dots[i]); // very slow
                }
            }
        }

        // Hide dots of points that are not completed
        if (state != State.Done) HideDots();

        // Dots of points that are not Done were hidden just above, so paths are drawn only from
        // completed levels. unlocking is still false here, so Update is switched off. The
        // coroutine keeps running on a disabled behaviour and StartUnlock turns Update back on.
        SetHilightIfNeeded();
        SetButton();

        // Disable update to save some resources
        if(!unlocking) enabled = false;

        // If it is the last level 
        string nameWithouPrefix = transform.name.Replace("level_", string.Empty);
        // Keys are level_map entries without the "level_" prefix, numbered from 1. A point whose
        // name is not listed makes the indexer throw KeyNotFoundException.
        int levelNumber = levelMap.levelToNumber[nameWithouPrefix];
        // The game end is shown only on the map load right after the final level was completed,
        // because lastCompletedLevel is cleared in PlayerPrefs once read.
        if (transform.name == levelMap.lastLevel 
            && NewLevelMap.lastCompletedLevel== transform.name)
        {
            levelMap.demoAndGameEnd.ShowGameEnd(gameObject);
        }
        else if (transform.name == NewLevelMap.lastCompletedLevel && levelNumber == LiteBehaviour.MAX_LITE_LEVEL
           || (levelNumber == LiteBehaviour.MAX_LITE_LEVEL && state == State.Done))
        {
            // The view scrolls to the lite end only right after the lite limit level is completed.
            // On later loads, with that level Done, the lite end is shown without scrolling.
            if (transform.name == NewLevelMap.lastCompletedLevel && levelNumber == LiteBehaviour.MAX_LITE_LEVEL)
            {
                levelMap.demoAndGameEnd.ShowLiteEndAndScrollToIt(gameObject);
            }
            else
            {
                levelMap.demoAndGameEnd.ShowLiteEnd(gameObject);
            }
        }
        else if (levelNumber > LiteBehaviour.MAX_LITE_LEVEL)
        {
            // Levels past the lite limit stay on the map, but IsAvailable returns false for them,
            // so a click shows the lite end instead of starting.
            showLiteOnClick = true;
        }
    }

    /// <summary>
    /// Return true if level point is available
    /// </summary>
    public bool IsAvailable()
    {
        // Only the lite flag blocks a level here. Locked points are already filtered out in
        // OnLevelButtonClicked.
        if (showLiteOnClick)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Activates hilight only if the level point is hilightable (all attached level points are still locked)
    /// </summary>
    public void SetHilightIfNeeded()
    {
        // Check if the point is hilightable
        if (state == State.Unlocked)
        {
            // It is hilightable when every next levelpoint (its attached level point to this one)
            // is still Locked
            bool validForHilight = true;
            // With no non-null next points the loop leaves validForHilight true, so an Unlocked
            // point at the end of the map is hilighted.
            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i] != null)
                {
                    if (nextPoints[i].state != State.Locked)
                    {
                        validForHilight = false;
                    }
                }
            }

            if (validForHilight)
            {
                // It is hilightable, then set it active
                hilightGO.SetActiveRecursively(true);
            }
            else
            {
                hilightGO.SetActiveRecursively(false);
            }
        }
        else
        {
            // Deactivate the hilight anyways
            hilightGO.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Waits time and calls unlocking method. <see cref="StartUnlock"/> 
    /// </summary>
    IEnumerator WaitAndStartUnlock(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        StartUnlock();
    }

    /// <summary>
    /// Function that hides dots from all levels attached to this level point
    /// by deactivating them
    /// </summary>
    void HideDots()
    {
        // Dots of curve i occupy dots[offsetPerPoint[i]] to dots[offsetPerPoint[i] +
        // numberOfDotsPerPoint[i] - 1]. Both lists are indexed by position in nextPoints. Null
        // next points are skipped because their entries may be zero padding.
        int numberOfNextPoints = nextPoints.Length;
        for (int i = 0; i < numberOfNextPoints; i++)
        {
            if (nextPoints[i] == null) continue;
            for (int j = offsetPerPoint[i]; j < offsetPerPoint[i] + numberOfDotsPerPoint[i]; j++)
            {
                dots[j].SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Called when user press the level button
    /// </summary>
    public void OnLevelButtonClicked()
    {
        // If we are done loading the level
        if (!LevelMapScroller.movingByUser && state != State.Locked)
        {
            if (XPlay.isPLAY)
            {
                // When XPlay.isPLAY is set, the first three levels open the tutorial chooser
                // instead of starting directly.
                if (transform.name == "level_1_1" || transform.name == "level_1_2" || transform.name == "level_1_3")
                {
                    levelMap.ShowPLAYTutorialChooser(transform.name);
                    return;
                }
            }

            // Start the level
            if (IsAvailable())
            {
                NGUITools.PlaySound(levelMap.buttonAudioClip, levelMap.volume);
                Tutorial.usePLAYTutorial = false;
                levelMap.StartLevel(transform.name);
            }
            else
            {
                if (showLiteOnClick)
                {
                    Debug.Log("Not available in lite");
                    // Show lite end
                    levelMap.demoAndGameEnd.ShowLiteEnd(gameObject);
                }

                Debug.Log("Level hasn't been bought!");

                // Show demo end
                if (showDemoEndOnClick)
                {
                    levelMap.demoAndGameEnd.ShowDemoEnd(gameObject);
                }
            }
        }
    }

    /// <summary>
    ///  Starts the unlocking animation.
    /// </summary>
    public void StartUnlock()
    {
        // Since this call could come from the outside, we need to
        // be sure that Enable parameter is set.
        state = State.Done;

        SetButton();

        // Start disabled this behaviour, so it must be enabled again for Update to run the reveal.
        // state is set first so SetButton shows the done sprite.
        unlocking = true;
        enabled = true;
    }

    /// <summary>
    /// Set level point label
    /// </summary>
    public void SetLabel()
    {
        UILabel label = GetComponentInChildren<UILabel>();

        // "level_1_2" gives "1.2". A fourth part is appended with no separator, so "a_b_c_d" gives
        // "b.cd". Names with fewer than three parts leave the label empty.
        string[] splitted = name.Split('_');
        string labelText = string.Empty;
        if (splitted.Length > 2)
        {
            // Fill the label with appropiate values
            labelText = splitted[1] + "." + splitted[2];

            // When hat level, show hat level number
            if (splitted.Length > 3)
            {
                labelText+= splitted[3];
            }
        }

        label.text = labelText;
    }

    private void DebugCounts()
    {

    }

    /// <summary>
    /// Called when user press the level button
    /// </summary>
    private void LevelButtonPressed()
    {

    }

    /// <summary>
    /// Update animation.
    /// </summary>
    void Update()
    {
        if (unlocking)
        {
            unlockTimer += Time.deltaTime;

            int unlockedNextPoints = 0;

            // Unlock dots of this level
            for (int i = 0; i < nextPoints.Length; i++)
            {
                if (nextPoints[i] != null)
                {
                    int numDots = numberOfDotsPerPoint[i];
                    int dotsOffset = offsetPerPoint[i];
                    // Dots are revealed linearly over UNLOCK_TIME. With 10 dots, after 0.2 s
                    // dotsToDisplay = RoundToInt(10 * 0.5) = 5, so indexes 0 to 5 are shown. Past
                    // 0.4 s the value exceeds the count, and the j loop bound caps it.
                    int dotsToDisplay = Mathf.RoundToInt(numDots * (unlockTimer / UNLOCK_TIME));

                    int actualDotsUnlocked = 0;
                    for (int j = 0; j < numberOfDotsPerPoint[i]; j++)
                    {
                        if (j <= dotsToDisplay)
                        {
                            // Only dots that were already active are counted, so a dot switched on
                            // this frame counts on the next one. The next point therefore unlocks
                            // at least one frame after its last dot appears.
                            if (dots[j + dotsOffset].active)
                            {
                                actualDotsUnlocked++;
                            }
                            else
                            {
                                dots[j + dotsOffset].SetActiveRecursively(true);
                                iTween.PunchScale(dots[j + dotsOffset], new Vector3(2.0f, 2.0f, 2.0f), 0.5f);
                            }
                        }
                    }
                    
                    // The last dot, animate the level
                    if (actualDotsUnlocked == numberOfDotsPerPoint[i])
                    {
                        // Do nothing, we already unlocked this level
                        if (nextPoints[i].state != State.Locked)
                        {
                            // A next point unlocked on an earlier frame counts as finished. One
                            // unlocked in the branch below counts from the next frame.
                            unlockedNextPoints++;
                        }
                        else
                        {
                            iTween.PunchScale(nextPoints[i].GetComponentInChildren<UIImageButton>().gameObject,
                                new Vector3(0.1f, 0.1f, 0.1f), 0.5f);

                            // SetButton and SetHilightIfNeeded read the new state, so they must
                            // come after this assignment.
                            nextPoints[i].state = LevelPoint.State.Unlocked;
                            nextPoints[i].SetButton();
                            nextPoints[i].SetHilightIfNeeded();
                        }
                    }
                }
            }

            // Update stays on until one pass finds every next point non-Locked, which is at least
            // one frame after the last unlock.
            if (unlockedNextPoints == nextPoints.Length)
            {
                enabled = false;
            }
        }
    }

    /// <summary>
    /// Sets the button state
    /// </summary>
    private void SetButton()
    {
        State state = this.state;

        string spritePrefix = "levelbutton_";
        // Only Locked switches the label to white; Unlocked and Done keep black.
        Color color = Color.black;

        switch (state)
        {
            case State.Locked:
                spritePrefix += "locked";
                color = Color.white;
                break;
            case State.Unlocked:
                spritePrefix += "unlocked";
                break;
            case State.Done:
                spritePrefix += "done";
                break;
        }

        levelButtonLabel.color = color;
        // Sprite names take the form levelbutton_<state>, plus a _pressed variant. They are looked
        // up exactly as built here.
        levelButton.normalSprite = spritePrefix;
        levelButton.hoverSprite = spritePrefix;
        levelButton.pressedSprite = spritePrefix + "_pressed";
        levelButtonSprite.spriteName = spritePrefix;
        // This runs after spriteName is set, so the widget is resized to the new sprite.
        levelButtonSprite.MakePixelPerfect();        
    }

    /// <summary>
    /// For debug purposes
    /// </summary>
    void OnDrawGizmoss()
    {   
        int numberOfNextPoints = nextPoints.Length;
        for (int i = 0; i < numberOfNextPoints; i++)
        {
            if (nextPoints[i] != null)
            {
                Gizmos.color = Color.red;

                LevelMapCurve curve = GetCurve(nextPoints[i]);
                for (int j = 1; j <= GIZMO_LINE_SEGMENTS; j++)
                {
                    // The 0.1 step equals 1 / GIZMO_LINE_SEGMENTS only while that constant is 10.
                    // The ten segments cover t = 0 to t = 1.
                    float t = 0.1f * (j-1);
                    float nextT = 0.1f * j;

                    // Control points are stored relative to their own level point, so each is
                    // added to that point's position before evaluation.
                    Vector3 p1 = Bezier.CalculateBezierPoint(t,
                    curve.beginLevelPoint.transform.position,
                    curve.beginLevelPoint.transform.position + curve.beginControlPoint,
                    curve.endLevelPoint.transform.position + curve.endControlPoint,
                    curve.endLevelPoint.transform.position
                    );

                    Vector3 nextP1 = Bezier.CalculateBezierPoint(nextT,
                        curve.beginLevelPoint.transform.position,
                        curve.beginLevelPoint.transform.position + curve.beginControlPoint,
                        curve.endLevelPoint.transform.position + curve.endControlPoint,
                        curve.endLevelPoint.transform.position
                        );

                    Gizmos.DrawLine(p1, nextP1);
                }
                
            }
        }
    }

    /// <summary>
    /// For debugging purposes, when edit time widget is selected
    /// </summary>
    void OnDrawGizmosSelected()
    {
        int numberOfNextPoints = nextPoints.Length;
        for (int i = 0; i < numberOfNextPoints; i++)
        {
            if (nextPoints[i] != null)
            {
                LevelMapCurve curve = GetCurve(nextPoints[i]);

                Gizmos.color = Color.blue;
                Gizmos.DrawLine(transform.position, transform.position + curve.beginControlPoint);
                Gizmos.DrawLine(nextPoints[i].transform.position, 
                    nextPoints[i].transform.position + curve.endControlPoint);
            }
        }
    }

    /// <summary>
    /// Retrieves dot prefab for graphicaly representing a bezier curve
    /// </summary>
    private GameObject GetDotPrefab()
    {
        // The holder is looked up again if it is still null when a dot is needed.
        if (dotPrefabHolder == null)
        {
            dotPrefabHolder = transform.parent.GetComponent<LevelMapDotPrefabHolder>();
        }

        return dotPrefabHolder.GetDotPrefab();
    }

    /// <summary>
    /// Recalculates dot positions from control points to 
    /// position them properly
    /// </summary>
    public void RecalculateDotPositions()
    {
        // Number of dots for every curve
        int numberOfDotsEver = 0;
        // Curves are processed in nextPoints order. Each curve's dots follow the previous curve's
        // dots in the shared dots list.
        for (int i = 0; i < nextPoints.Length; i++)
        {
            if (nextPoints[i] != null)
            {
                // Recalculate the curve
                int numberOfDots = RecalculateDotPositions(nextPoints[i], numberOfDotsEver);
                // For example, two curves with 9 and 5 dots give counts 9 and 5, offsets 0 and 9,
                // and numberOfDotsEver 14.
                numberOfDotsEver += numberOfDots;

                // The per-point lists are padded with zeros so entry i lines up with nextPoints[i]
                // even when earlier next points are null. After padding, Insert at i appends.
                if (numberOfDotsPerPoint.Count >= i + 1)
                {
                    numberOfDotsPerPoint[i] = numberOfDots;
                }
                else
                {
                    while (numberOfDotsPerPoint.Count < i) numberOfDotsPerPoint.Add(0);
                    numberOfDotsPerPoint.Insert(i, numberOfDots);
                }

                if (offsetPerPoint.Count >= i + 1)
                {
                    offsetPerPoint[i] = numberOfDotsEver - numberOfDots;
                }
                else
                {
                    while (offsetPerPoint.Count < i) offsetPerPoint.Add(0);
                    offsetPerPoint.Insert(i, numberOfDotsEver - numberOfDots);
                }
            }
        }

        // if there are more dots than needed, remove them!
        if (dots.Count > numberOfDotsEver)
        {
            Debug.Log("About to destroy " + (dots.Count - numberOfDotsEver) + " dots");
        }

        // Dots beyond the new total belong to no curve, so they are destroyed and their slots
        // removed. When nothing is surplus, RemoveRange with count 0 changes nothing.
        for (int i = numberOfDotsEver; i < dots.Count; i++)
        {
            Debug.Log("Destroying dot");

            DestroyImmediate(dots[i]);
            dots[i] = null;
        }

        dots.RemoveRange(numberOfDotsEver, dots.Count - numberOfDotsEver);
    }

    /// <summary>
    /// Moves and orients(!) already instantiated or new dots from a level map curve.
    /// </summary>
    private int RecalculateDotPositions(LevelPoint levelPoint, int dotsOffset)
    {
        LevelMapCurve curve = GetCurve(levelPoint);

        #region calculate bezier arch length - bruteforce approximation

        float archLength = 0;
        // roughEstimationT[p] holds the length accumulated up to sample t = p / 100, not a t
        // value. Samples run from t = 0 to t = 0.99.
        float[] roughEstimationT = new float[BRUTEFORCE_NUM_POINTS];
        roughEstimationT[0] = 0;

        // This is actually a shortcut from the property 'point'.
        // We calculate it here because we are using it in a loop again and again.
        Vector3 lastPoint = Bezier.CalculateBezierPoint(0.0f,
            curve.beginLevelPoint.transform.position,
            curve.beginLevelPoint.transform.position + curve.beginControlPoint,
            curve.endLevelPoint.transform.position + curve.endControlPoint,
            curve.endLevelPoint.transform.position);

        // We start on 1, not 0, because the first point was
        // assinged to lastPoint variable.
        for (int p = 1; p < BRUTEFORCE_NUM_POINTS; p++)
        {
            float nextT = (float)p / BRUTEFORCE_NUM_POINTS;
            Vector3 nextPoint = Bezier.CalculateBezierPoint(nextT,
                curve.beginLevelPoint.transform.position,
                curve.beginLevelPoint.transform.position + curve.beginControlPoint,
                curve.endLevelPoint.transform.position + curve.endControlPoint,
                curve.endLevelPoint.transform.position);

            float distance = Mathf.Abs(Vector3.Distance(lastPoint, nextPoint));
            archLength += distance;
            roughEstimationT[p] = archLength;

            lastPoint = nextPoint;
        }
        #endregion

        int pRough = 1;

        // Dots are spaced about DISTANCE_BETWEEN_DOTS apart. An arc of 31.5 gives 10 parts, and
        // dots go at 1/10 to 9/10 of the length: 9 dots, with neither end point included. Arcs
        // shorter than 6 produce no dots.
        int numberOfDots = (int)(archLength / DISTANCE_BETWEEN_DOTS);
        
        // We start at 1, not 0, since 0 is the first point, and we don't need to recalculate it
        int dot = 0;
        for (int i = 1; i < numberOfDots; i++)
        {
            float t = 0.0f;
            float targetArchLength = (float)i / numberOfDots * archLength;

            // Continue forwarding until apropirate point
            for (; pRough < BRUTEFORCE_NUM_POINTS; pRough++)
            {
                if (roughEstimationT[pRough] >= targetArchLength)
                    break;
            }

            // t is interpolated linearly inside the sample step. For example, samples at 6.0 and
            // 9.0 with a target of 7.0 give 1/3 of the 0.01 step, so t = previousT + 0.0033.
            if (targetArchLength > roughEstimationT[pRough - 1]) // means it is more than rough, so subdivide.
            {
                float distanceBetweenPoints = roughEstimationT[pRough] - roughEstimationT[pRough - 1];
                float distanceBetweenTargetAndStart = targetArchLength - roughEstimationT[pRough - 1];
                float previousT = (pRough - 1f) / BRUTEFORCE_NUM_POINTS;
                float nextT = pRough / (float)BRUTEFORCE_NUM_POINTS;
                float subdivisionPart = nextT - previousT;

                t = previousT + distanceBetweenTargetAndStart / distanceBetweenPoints * subdivisionPart;
            }
            else
            {
                t = pRough / 1f / BRUTEFORCE_NUM_POINTS;
            }


            // t is the result of our bruteforce calculations, and we use it further
            Vector3 nextDotPosition = Bezier.CalculateBezierPoint(
                            t,
                            curve.beginLevelPoint.transform.position,
                            curve.beginLevelPoint.transform.position + curve.beginControlPoint,
                            curve.endLevelPoint.transform.position + curve.endControlPoint,
                            curve.endLevelPoint.transform.position);
            Vector3 nextDotForward = Bezier.GetDerivate(
                            t,
                            curve.beginLevelPoint.transform.position,
                            curve.beginLevelPoint.transform.position + curve.beginControlPoint,
                            curve.endLevelPoint.transform.position + curve.endControlPoint,
                            curve.endLevelPoint.transform.position);

            // Instantiate the next dot (or use an older one) and orient it
            GameObject dotGO;

            int currentIndex = dot + dotsOffset;
            // A slot that still holds a dot is reused. A new dot is made when the index is past
            // the end or the slot's dot was destroyed. Curves fill the list in order, so Add lands
            // at currentIndex.
            if (currentIndex + 1 > dots.Count || dots[currentIndex] == null)
            {
                dotGO = (GameObject)Instantiate(GetDotPrefab(), nextDotPosition, Quaternion.identity);

                if (currentIndex + 1 > dots.Count)
                {
                    dots.Add(dotGO);
                }
                else
                {
                    dots[currentIndex] = dotGO;
                }
            }
            dots[currentIndex].transform.position = nextDotPosition;
            dots[currentIndex].transform.forward = nextDotForward;
            // Assigning the parent keeps the world position set just above. Reused dots get their
            // position and tangent direction reset as well.
            dots[currentIndex].transform.parent = transform;

            dot++;
        }

        return dot;
    }

    /// <summary>
    /// Gets curve that connects this and given point
    /// </summary>
    public LevelMapCurve GetCurve(LevelPoint levelPoint)
    {
        if (curves == null)
        {
            // A null curves list is created on first use.
            curves = new List<LevelMapCurve>();
        }

        // This returns null when levelPoint is not in nextPoints, so curves are added only for
        // listed next points.
        int numberOfNextPoints = nextPoints.Length;
        for (int i = 0; i < numberOfNextPoints; i++)
        {
            if (nextPoints[i] == levelPoint)
            {
                // Find in list
                for (int j = 0; j < curves.Count; j++)
                {
                    // Curves are matched by end point, not by index, so their order need not
                    // follow nextPoints. Null entries are skipped.
                    if (curves[j] != null && curves[j].endLevelPoint == levelPoint)
                    {
                        return curves[j];
                    }
                }

                // If curve is null, create a new instance
                LevelMapCurve newCurve = new LevelMapCurve();
                newCurve.beginLevelPoint = this;
                newCurve.endLevelPoint = levelPoint;

                // Control points start a third of the way along the straight line. An offset of
                // (9, 0, 0) gives (2.97, 0, 0) from this point and (-2.97, 0, 0) from the end
                // point, which makes a straight path.
                Vector3 posOffset = levelPoint.transform.position - transform.position;
                newCurve.beginControlPoint = posOffset * 0.33f;
                newCurve.endControlPoint = -(posOffset * 0.33f);


                curves.Add(newCurve);

                return newCurve; 
            }
        }

        // Leave it as fallback, however, we don't want to call it explicitly
        return null;
    }
}
