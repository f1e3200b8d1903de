/*
 * A tutorial step on the pre-game LevelStart screen that waits for the player to click either a
 * given UI button or a booster of a given type. Call InitializeButton or InitializeBooster<T>
 * before StartStep; a set button takes precedence. A matching click calls Done, and tap steps also
 * get a 15 timeout that calls Done. DestroyObject removes the highlights and listeners that
 * StartStep added.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TutorialStepPreGame : TutorialStep {
    Type boosterType;
    Booster currentBooster;
	Button button;
	GameObject parrentButton;

    public void InitializeBooster<T>() where T : Booster {
        boosterType = typeof(T);
    }

	public void InitializeButton(Button button){
		this.button = button;
	}

    /// <summary>
    /// Shadows LevelStart, shows the text and arms the tap-step timeout before starting the button
    /// or booster wait.
    /// </summary>
    internal override void StartStep(int step, int substep, int currentLevel) {
		LevelStart.Instance.SetShadow (true);
		
		this.currentLevel = currentLevel;
		subStep = substep;

        InitText(currentLevel, substep);
        gameObject.SetActive(true);

		Tutorial.Instance.popupBG.gameObject.SetActive(tapStep);

		Globals.tutorialTapStep = tapStep;

		if (tapStep) {
			closeTapStepTimer = SimpleTimer.SetTimeout(Done, 15f); //генирируем событие по таймаут, которое помечает обучение выполненным
		}



        if(button!=null){
			StartStepClickButton ();
		} else {
			StartStepClickBooster ();
		}
    }

	private void StartStepClickBooster(){
		// When no booster icon matches boosterType, nothing is highlighted or subscribed, and only
		// the tap-step timeout can end the step.
		currentBooster = BoosterIcon.FindBooster(LevelStart.Instance.boostersIcons, boosterType);

		if (currentBooster == null) {
			return;
		}

		LevelStart.Instance.SetActivatedBooster(currentBooster);

		GameEvents.OnBoosterActiveButtonClick += OnBoosterClickHandler;
	}

	private void StartStepClickButton(){
		// The parent is kept so DestroyObject can pass it back to UnsetActivatedGameObject.
		parrentButton = button.transform.parent.gameObject;

		// Removing before adding keeps a repeated StartStep from registering the click handler
		// twice.
		button.onClick.RemoveListener (OnUiButtonClick);
		button.onClick.AddListener (OnUiButtonClick);

		LevelStart.Instance.SetActivatedGameObject(button.gameObject);
	}

	void OnUiButtonClick(){
		Done ();
	}

	void OnBoosterClickHandler(Booster booster) {
		// Ignore for null booster. We use timeout as a safe fallback.
		if (booster == null) return;

		// The exact type is compared, so a booster of a derived type does not complete the step.
		if(booster.GetType() == boosterType) {
			Done();
		}
	}

    /// <summary>
    /// Undoes whichever setup StartStep chose. Unsubscribing from the booster event is harmless if
    /// it was never subscribed.
    /// </summary>
    internal override void DestroyObject() {
        base.DestroyObject();

        if(currentBooster != null) {
			LevelStart.Instance.UnsetActivatedBooster(currentBooster);
        }

        GameEvents.OnBoosterActiveButtonClick -= OnBoosterClickHandler;

		if(button!=null){
			LevelStart.Instance.UnsetActivatedGameObject(button.gameObject, parrentButton);
			button.onClick.RemoveListener (OnUiButtonClick);
		}
    }
}
