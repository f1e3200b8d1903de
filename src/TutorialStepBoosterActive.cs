/*
 * Tutorial step that asks the player to use one booster type. With no cells configured, it skips
 * the base step's field setup and passes the matching booster to
 * MainGame.Instance.SetActivatedBooster. It then waits for a booster click of that exact type.
 * With cells configured, it runs as a swap-end step.
 */
using System;
using UnityEngine;

public class TutorialStepBoosterActive : TutorialStep
{
    public Type boosterType;
    public Booster currentBooster;

    public void Initialize<T>(System.Collections.Generic.List<Vector2> highlightCells, System.Collections.Generic.List<Vector2> allowedSwitch, bool tapStep = false)
        where T: Booster
    {
        InitializeSwapEnd(highlightCells, allowedSwitch, tapStep);
        // The type is stored so later clicks can be matched by runtime type.
        boosterType = typeof(T);
    }

    internal override void StartStep(int step, int substep, int currentLevel)
    {
        if (highlightCells == null && allowedSwitch == null)
        {
            StartStepBooster(step, substep, currentLevel);
            return;
        }

        base.StartStep(step, substep, currentLevel);
    }

    private void StartStepBooster(int step, int substep, int currentLevel)
    {
        this.currentLevel = currentLevel;
        subStep = substep;


        var activeIcons = Main.GetMenuRelativeOrientation();
        // Without a menu, the step returns before it becomes visible or arms any timer.
        if (activeIcons == null)
        {
            return;
        }
        currentBooster = BoosterIcon.FindBooster(activeIcons.BoostersIcons, boosterType);


        gameObject.SetActive(true);
        Tutorial.ShowCellsShadow();

        Tutorial.Instance.popupBG.gameObject.SetActive(tapStep);
        Globals.tutorialTapStep = tapStep;

        if (tapStep == true)
        {
            closeTapStepTimer = SimpleTimer.SetTimeout(Done, 15f);
        }

        // If no icon of the type is found, the step is shown with its shadow and timer but gets no
        // text and no click subscription.
        if(currentBooster == null)
            return;

        InitText(currentLevel, substep);

        MainGame.Instance.SetActivatedBooster(currentBooster);

        
        GameEvents.OnBoosterActiveButtonClick += OnBoosterClickHandler;
    }

    void OnBoosterClickHandler(Booster booster)
    {
        if (booster == null)
            return;
        
        // The match is on exact type: a subclass of the recorded type does not complete the step.
        if(booster.GetType() == boosterType)
            Done();
    }

    internal override void DestroyObject()
    {
        Tutorial.HideCellsShadow();
        base.DestroyObject();
        if(currentBooster != null)
            MainGame.Instance.UnsetActivatedBooster(currentBooster);

        GameEvents.OnBoosterActiveButtonClick -= OnBoosterClickHandler;
    }
}
