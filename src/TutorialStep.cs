/*
 * Base tutorial step: a UI popup with a dark overlay that guides one action on the game field. A
 * step is configured by one of the Initialize methods (swap, cell click or any click). StartStep
 * then highlights cells, limits allowed swaps, subscribes to the matching game event and shows
 * localized text. When the required action happens, or after 15 seconds for a tap step, Done logs
 * analytics, runs DestroyObject to undo highlights and unsubscribe, and asks Tutorial.Instance for
 * the next step. The popup switches between horizontal and vertical layouts as the screen changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStep : MonoBehaviour
{
    [Header("TutorialStep")]
    public Image darkArea;

    public Image panda;

    public Image popupBG;
    public Text tf_title;
    public Text tf_discription;

#region vertical layout
    public Text tf_titleVertical;
    public Text tf_discriptionVertical;
#endregion

    public GameObject Horiz;
    public GameObject Vertical;

    /// <summary>
    /// A tap step shows Tutorial's popup background and closes itself by timer after 15 seconds if
    /// it has not finished earlier.
    /// </summary>
    public bool tapStep = false;
    public int levelKey;

    protected int currentLevel = 0;
    protected int subStep = 0;

    /// <summary>
    /// Chooses whether StartStep listens to swap start or swap end.
    /// </summary>
    bool initSwapBegin = false;

    public List<Vector2> highlightCells;
    public List<Vector2> allowedSwitch;
    public List<Vector2> clickCells;
    public bool anyClick = false;

    public SimpleTimer closeTapStepTimer;

    void Awake()
    {
        tf_title = transform.Find("popupHoriz/tf_title").GetComponent<Text>();
        tf_titleVertical = transform.Find("popupVertical/tf_title").GetComponent<Text>();

        GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;

        darkArea = GetComponent<Image>();
        darkArea.enabled = false;
        

        // Applying the layout once here shows the right popup before any resize event arrives.
        OnScreenSizeChanged();
    }

    void OnDestroy()
    {
        GameEvents.OnScreenSizeChanged -= OnScreenSizeChanged;
    }

    public void OnScreenSizeChanged()
    {
        if (Screen.width < Screen.height)
        {
            Vertical.SetActive(true);
            Vertical.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);
            Horiz.SetActive(false);
        }
        else
        {
            // The landscape popup grows with the aspect ratio: at 1920x1080, x = 1.778 / 5 = 0.356
            // and the scale is about 1.16. Portrait uses a fixed 0.8.
            float x = ((float)Screen.width / (float)Screen.height / 5f);

            Vertical.SetActive(false);
            Horiz.SetActive(true);
            Horiz.GetComponent<RectTransform>().localScale = new Vector3(0.8f + x, 0.8f + x, 1f);
        }
    }

    public void SetSkip(UnityEngine.Events.UnityAction action)
    {
        Button buttonSkip;

        // One closure serves both skip buttons. It logs the skip with a 1-based step number, then
        // calls the caller's action, which may be null.
        UnityEngine.Events.UnityAction selfAction = () =>
        {
            EventAnalysis.Events("Tutorial", new string[] 
            {
                "level", currentLevel.ToString(),
                "step", (subStep+1).ToString(),
                "complite", ("skip")
            });

            if (action != null)
                action();
        };

        buttonSkip = Horiz.transform.FindChild("buttonSkip").GetComponent<Button>();
            // Each call to SetSkip adds one more listener to each button.
            buttonSkip.onClick.AddListener(selfAction); 
        buttonSkip = Vertical.transform.FindChild("buttonSkip").GetComponent<Button>(); 
            buttonSkip.onClick.AddListener(selfAction);

        Horiz.transform.FindChild("buttonSkip/textFieldNext").GetComponent<Text>().text = Localization.t("button_tutorial_skip");
        Vertical.transform.FindChild("buttonSkip/textFieldNext").GetComponent<Text>().text = Localization.t("button_tutorial_skip");
    }
    
    public void InitializeSwapEnd(List<Vector2> highlightCells, List<Vector2> allowedSwitch, bool tapStep = false)
    {
        this.highlightCells = highlightCells;
        this.allowedSwitch = allowedSwitch;
        this.tapStep = tapStep;
    }

    public void InitializeSwapBegin(List<Vector2> highlightCells, List<Vector2> allowedSwitch, bool tapStep = false)
    {
        this.highlightCells = highlightCells;
        this.allowedSwitch = allowedSwitch;
        this.tapStep = tapStep;
        initSwapBegin = true;
    }

    public void InitializeClick(List<Vector2> highlightCells, List<Vector2> clickCells)
    {
        this.highlightCells = highlightCells;
        this.clickCells = clickCells;

        // When neither list is given, the step completes on any selection.
        if (highlightCells == null && clickCells == null)
        {
              InitializeAnyClick();

        }
    }

    public void InitializeAnyClick()
    {
        // With the lists cleared, StartStep sets up no swap restriction, and anyClick alone routes
        // selections to OnSelectedHandler.
        clickCells = null;
        highlightCells = null;
        allowedSwitch = null;
        anyClick = true;
    }
    
    public void DrawCellsWholes()
    {
    }

    internal virtual void StartStep(int step, int substep, int currentLevel)
    {
        this.currentLevel = currentLevel;
        subStep = substep;
        
        gameObject.SetActive(true);
        Tutorial.HighlightCells(highlightCells);

        if (allowedSwitch != null)
        {
            Tutorial.SetFieldObjectHiglight(allowedSwitch, true);
            Tutorial.EnableClickOneForCells(allowedSwitch);
            // A new list replaces any earlier restriction; it holds the objects found in the
            // allowed cells when the step starts.
            Globals.field.allowedSwitches = new List<FieldObject>();
            for (int i = 0; i < allowedSwitch.Count; i++)
            {
                Globals.field.allowedSwitches.Add(GameCell.GetCell(allowedSwitch[i]));
            }


            if (initSwapBegin)
            {
                GameEvents.OnCellSwapStart += OnCellsSwappedHandler;
            }
            else 
            {
                GameEvents.OnCellSwapEnd += OnCellsSwappedHandler;
            }

            

        }


        // With anyClick set, clickCells may be null and is still passed to the highlight helpers.
        if (clickCells != null || anyClick)
        {
            Tutorial.SetFieldObjectHiglight(clickCells, true);
            Tutorial.EnableClickOneForCells(clickCells);

            GameEvents.OnFieldObjectSelected += OnSelectedHandler;
        }



        Tutorial.Instance.popupBG.gameObject.SetActive(tapStep);
        Globals.tutorialTapStep = tapStep;

        if (tapStep == true)
        {
            // The timer handle is kept so Done can cancel it if the step finishes first.
            closeTapStepTimer = SimpleTimer.SetTimeout(Done, 15f);
        }

        InitText(currentLevel, subStep);
    }

    protected void InitText(int currentLevel, int substep)
    {
        // Keys use a 1-based sub-step: level 3, substep 0 gives tutorial_3.1_title.
        tf_title.text = Localization.t("tutorial_" + currentLevel + "." + (substep + 1) + "_title");
        tf_titleVertical.text = tf_title.text;

        // The description fields are optional; an unassigned one is left as it is.
        if (tf_discription) tf_discription.text = Localization.t("tutorial_" + currentLevel + "." + (substep + 1) + "_description");
        if (tf_discriptionVertical) tf_discriptionVertical.text = Localization.t("tutorial_" + currentLevel + "." + (substep + 1) + "_description");
    }

    /// <summary>
    /// Rebuilds the allowed objects from the same cells, because the objects in those cells can
    /// change after a move.
    /// </summary>
    protected void OnMoveEndHandler()
    {
        if (allowedSwitch != null)
        {
            Globals.field.allowedSwitches = new List<FieldObject>();
            for (int i = 0; i < allowedSwitch.Count; i++)
            {
                Globals.field.allowedSwitches.Add(GameCell.GetCell(allowedSwitch[i]));
            }
        }
    }

    protected void OnSelectedHandler(FieldObject selected)
    {
        if (selected == null)
            return;

        if (anyClick)
        {
            Done();
            return;
        }

        GameCell cell = null;
        // The selection counts when it matches the object in any listed cell.
        for (int i = 0; i < clickCells.Count; i++)
        {
            cell = GameCell.GetCell(clickCells[i]);
            if (cell != null && cell.FieldObjectEquals(selected))
            {
                Done();
            }
        }
    }

    protected void OnCellsSwappedHandler(FieldObject selected, FieldObject target)
    {
        // An empty allowed list never completes the step; otherwise both swapped objects must be
        // allowed, in either order.
        if (Globals.field.allowedSwitches.Count > 0)
        {
            if (Globals.field.allowedSwitches.Contains(selected) && Globals.field.allowedSwitches.Contains(target))
            {
                Done();
            }          
        }
    }

    internal void Done()
    {
        EventAnalysis.Events("Tutorial", new string[] 
        {
            "level", currentLevel.ToString(),
            "step", (subStep+1).ToString(),
            "complite", ("complite")
        });

        // The timer is removed before cleanup so that a tap-step timeout cannot call Done a second
        // time.
        SimpleTimer.RemoveTimer(closeTapStepTimer);
        DestroyObject();
        Tutorial.Instance.SetNextStep();
    }

    internal virtual void DestroyObject()
    {
        Tutorial.SetFieldObjectHiglight(highlightCells, false);
        Tutorial.SetFieldObjectHiglight(clickCells, false);
        Tutorial.SetFieldObjectHiglight(allowedSwitch, false);

        // All three events are unsubscribed, whichever one was subscribed; removing a handler that
        // was never added has no effect.
        GameEvents.OnCellSwapStart -= OnCellsSwappedHandler;
        GameEvents.OnCellSwapEnd -= OnCellsSwappedHandler;
        GameEvents.OnFieldObjectSelected -= OnSelectedHandler;

        try
        {
            gameObject.SetActive(false);
        }
        catch(Exception)
        {
        }
    }


    protected void SetFirstInHeararchy()
    {
        // All step objects are detached, then this step is reattached first and the rest after it.
        // Among them it becomes the earliest sibling under the parent, so it is drawn beneath the
        // others.
        Transform parent = transform.parent;
        for (int j = 0; j < Tutorial.Instance.steps.Count; j++)
        {
            for (int i = 0; i < Tutorial.Instance.steps[j].Count; i++)
            {
                Tutorial.Instance.steps[j][i].transform.parent = null;
            }
        }
        transform.SetParent(parent);
        for (int j = 0; j < Tutorial.Instance.steps.Count; j++)
        {
            for (int i = 0; i < Tutorial.Instance.steps[j].Count; i++)
            {
                if (Tutorial.Instance.steps[j][i].transform != transform)
                {
                    Tutorial.Instance.steps[j][i].transform.SetParent(parent);
                }
            }
        }  
    }

}
