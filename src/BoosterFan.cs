/*
 * Provides the shared flow for fan boosters, which are armed by tapping the booster and then aimed
 * by selecting a field object. activate toggles arming: it hides both bound icons, sets
 * Booster.activatedOne and subscribes the overridable selection handler, or it undoes all of that
 * when this booster is already armed. A subclass handler asks the engine to use the booster and
 * calls FinishActivation on success, which spends the charge. Execute stores the engine result for
 * the cell-destroy callback, while Move flies the fan animation across the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoosterFan : Booster
{
    /// <summary>
    /// True only while this booster is armed, which lets activate tell a disarm tap from a tap made
    /// while another booster is armed.
    /// </summary>
    protected bool isActivated = false;
    protected FieldObject sender = null;
    /// <summary>
    /// Set by InitField and read by CallBackDestroyCell, so InitField must run before Move starts.
    /// </summary>
    protected NovaBooster novaBooster;
    protected MonoBehaviour coroutine;
    /// <summary>
    /// Cleared by CallBackMoveEnd; subclasses poll it to wait for the fan to finish flying.
    /// </summary>
    protected bool move = false;

    public override void activate()
    {
        // Arms only when no booster is armed; if another one is, neither branch runs and only the
        // deselect below happens.
        if(!Booster.activatedOne)
        {
            MainGame.Instance.SetBoosterInfo(true,  Localization.t("booster_use_" + this.id));
            SoundControl.playSound("sound_booster_click");

            item.bubble.enabled = false;
            item.boosterAnimation.SetActive(true);
            item.boosterIcon.enabled = false;
            item.countBox.gameObject.SetActive(false);

            item2.bubble.enabled = false;
            item2.boosterAnimation.SetActive(true);
            item2.boosterIcon.enabled = false;
            item2.countBox.gameObject.SetActive(false);

            Booster.activatedOne = true;

            GameEvents.OnFieldObjectSelected += OnFieldObjectSelectedHandler;
            isActivated = true;
            MainGame.Instance.SetActivatedBooster(this);
        } else if(isActivated)
        {
            item.bubble.enabled = true;
            item.boosterAnimation.SetActive(false);
            item.boosterIcon.enabled = true;
            item.countBox.gameObject.SetActive(true);

            item2.bubble.enabled = true;
            item2.boosterAnimation.SetActive(false);
            item2.boosterIcon.enabled = true;
            item2.countBox.gameObject.SetActive(true);
            Booster.activatedOne = false;

            GameEvents.OnFieldObjectSelected -= OnFieldObjectSelectedHandler;
            isActivated = false;

            MainGame.Instance.UnsetActivatedBooster(this);
            MainGame.Instance.SetBoosterInfo(false, string.Empty);
        }

        Globals.field.DeselectFieldObject();
    }

    public override IEnumerator Execute(NovaBooster novaBooster, MonoBehaviour coroutine = null)
    {
        if (novaBooster == null || coroutine == null)
        {
            yield break;
        }

        InitField(novaBooster, coroutine);

        yield return coroutine.StartCoroutine(GameDestruction.Execute(novaBooster.destructionAll, coroutine));
    }

    protected void InitField(NovaBooster novaBooster, MonoBehaviour coroutine)
    {
        this.novaBooster = novaBooster;
        this.coroutine = coroutine;
    }

    protected virtual void OnFieldObjectSelectedHandler(FieldObject sender)
    {
        
    }

    protected virtual SpeedCustomAnimation CreateFan(GameObject fanPrefab, float x, float y)
    {
        return CustomAnimation.Create(fanPrefab, x, y) as SpeedCustomAnimation;
    }

    /// <summary>
    /// base.activate here is Booster.activate, so it only logs the spend and does not re-enter the
    /// toggle above.
    /// </summary>
    protected virtual void FinishActivation(FieldObject sender)
    {
        GameEvents.OnFieldObjectSelected -= OnFieldObjectSelectedHandler;
        isActivated = false;
        count--;
        UpdateCount();

        item.bubble.enabled = true;
        item.boosterAnimation.SetActive(false);
        item.boosterIcon.enabled = true;
        item.countBox.gameObject.SetActive(true);

        item2.bubble.enabled = true;
        item2.boosterAnimation.SetActive(false);
        item2.boosterIcon.enabled = true;
        item2.countBox.gameObject.SetActive(true);

        SelectionBall.remove();
        Booster.activatedOne = false;
        base.activate();

        MainGame.Instance.UnsetActivatedBooster(this);
        MainGame.Instance.SetBoosterInfo(false, string.Empty);
        SoundControl.playSound("sound_booster_spoon");
    }

    protected IEnumerator Move(SpeedCustomAnimation animation, Vector2 moveDirection, 
        List<GameCell> gameCells, Action callBackFinish, Action<GameCell> callBackDestroy = null)
    {
        float timeDeltaTime = 0.0f;

        Camera camera = Camera.main;
        GameCell destroyCell = null;

        bool init = false;

        Vector3 viewPoint = camera.WorldToViewportPoint(animation.transform.position);

        // The first pass always runs, even from an off-screen start, because init is false. After
        // that the fan keeps moving until its viewport position leaves 0..1 on either axis or the
        // animation object is destroyed.
        while (animation != null && (CameraViewPosition(viewPoint) || !init))
        {
            timeDeltaTime = Time.deltaTime;

            // Moves speed world units per second along moveDirection; for example, speed 10 over a
            // 0.02 s frame moves 0.2 units.
            Vector3 move = moveDirection * (animation.speed / 1.0f * timeDeltaTime);
            animation.transform.position += move;

            viewPoint = camera.WorldToViewportPoint(animation.transform.position);

            // At most one cell is hit per frame, and it is removed from the list so it is not
            // destroyed twice.
            if (ItPosition(animation.transform.position, gameCells, out destroyCell))
            {
                if (destroyCell != null)
                {
                    gameCells.Remove(destroyCell);
                }

                if (callBackDestroy != null)
                {
                    callBackDestroy(destroyCell);
                }
            }

            // Once every cell has been passed, the hide trigger is set, and it is repeated each
            // frame until the fan leaves the view.
            if(gameCells.Count == 0)
            {
                animation.animator.SetTrigger("hide");
            }

            yield return null;
            init = true;
        }

        if (animation != null)
        {
            animation.animator.SetTrigger("hide");
        }
        
        // Called after the fan leaves the view or is destroyed; subclasses use this callback to
        // stop waiting.
        if(callBackFinish != null)
        {
            callBackFinish();
        }
    }

    private bool CameraViewPosition(Vector3 position)
    {
        return position.x >= 0f && position.x <= 1f && position.y >= 0f && position.y <= 1f;
    }

    protected virtual Vector3 GetStartPosition(CustomAnimation animation)
    {
        return Vector3.zero;
    }

    private bool ItPosition(Vector3 pos, List<GameCell> gameCells, out GameCell cell)
    {
        cell = null;

        for (int i = 0; i < gameCells.Count; i++)
        {
            if (gameCells[i] == null)
            {
                continue;
            }

            if (gameCells[i].graphic.bgSpriteRenderer != null && Contains(gameCells[i].graphic.bgSpriteRenderer.bounds, pos))
            {
                cell = gameCells[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tests x and y only; Bounds.Contains would also test z, which fails for a fan at a different
    /// depth than the cell sprites.
    /// </summary>
    protected bool Contains(Bounds bounds, Vector3 pos)
    {
        if(pos.x >= bounds.min.x)
        {
            if(pos.x <= bounds.max.x)
            {
                if(pos.y >= bounds.min.y)
                {
                    if(pos.y <= bounds.max.y)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    protected void CallBackDestroyCell(GameCell cell)
    {
        if (cell == null)
        {
            return;
        }

        NovaDestructInfo destructInfo = null;
        // Cell positions are truncated to ints to form the engine's grid point.
        com.nova.core.utils.Point point = new com.nova.core.utils.Point((int)cell.position.x, (int)cell.position.y);

        destructInfo = novaBooster.destructionAll.GetDestructionInfoForPoint(point);

        if (destructInfo != null)
        {
            // Started without waiting, so each cell's destruction runs alongside the fan's flight.
            coroutine.StartCoroutine(GameDestruction.Execute(destructInfo, coroutine));
        }
    }

    protected void CallBackMoveEnd()
    {
        move = false;
    }
}
