/*
 * Builds and owns the play field. Awake creates a root container with z-layered child containers
 * and hidden tutorial shadows. Initialize(levelId) resets events, scores and tasks and asks the
 * nova manager to start the level. Once loadingEnded is also true, Update runs LoadingEnd once; it
 * subscribes to screen-size and swap-finished events and lays the field out by aspect ratio with a
 * slide-in animation. SwapBalls filters repeated requests before the engine judges a swap, MoveEnd
 * shows combo text and raises the move-end events, and DestroyObject tears everything down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class GameField : MonoBehaviour {

    /// <summary>
    /// Indexed cells[i][j], with i below the engine field's Width and j below its Height, as
    /// DestroyObject walks it.
    /// </summary>
    public List<List<GameCell>> cells = new List<List<GameCell>>();

    public bool cheatSwap;
	/// <summary>
	/// Grows through CountDeleteItems; ClearDeleteItems and MoveEnd reset it to zero.
	/// </summary>
	private int ballsRemovedCount;

    public GameObject2D container;
	public bool returnAfterSwapBalls = false;

    public GameObject ballsContainer;
    public GameObject cellsContainer;
    public GameObject blockersContainer;
    public GameObject teleportsContainer;
    public GameObject animationsContainer;
    public GameObject glassesContainer;

    public GameObject foregroundShadow;
    public GameObject rootElementContainer;

    public FieldObject selectedBall1;
    public FieldObject selectedBall2;
    public FieldObject selectedCell1;
    public FieldObject selectedCell2;

    public bool isInitialized = false;
    public bool loadingStarted = false;
    public bool loadingEnded = false;

    /// <summary>
    /// (-1,-1) means no pair is held. SwapBalls stores the last requested pair here so the same
    /// pair is refused until the selection is cleared.
    /// </summary>
    private Vector2 selectedIndex1 = new Vector2(-1, -1);
    private Vector2 selectedIndex2 = new Vector2(-1, -1);
    private int combo;
    /// <summary>
    /// When empty, every finished swap is reported. Otherwise both selected cells must be in the
    /// list.
    /// </summary>
    public List<FieldObject> allowedSwitches = new List<FieldObject>();

    /// <summary>
    /// Each slide coroutine sets its own flag and clears the other's, so starting one stops the
    /// other running kind at its next frame.
    /// </summary>
    private bool horizAnimation;
    private bool verticalAnimation;

    /// <summary>
    /// Game objects must exist first: the tutorial shadows parent under container and read
    /// glassesContainer's position.
    /// </summary>
    public void Initialize() {
        InitializeGameObject();
        InitializeTutorial();
    }

    private void InitializeGameObject() {
        // Set before anything else so the rest of the game can reach this field through Globals.
        Globals.field = this;
        container = new GameObject2D();
        container.gameObject.name = "Field";
        ballsContainer = new GameObject("balls");
        cellsContainer = new GameObject("cells");
        blockersContainer = new GameObject("blockers");
        teleportsContainer = new GameObject("teleports");
        animationsContainer = new GameObject("animations");
        glassesContainer = new GameObject("glasses");
        rootElementContainer = new GameObject("rootElements");
        ballsContainer.transform.parent = container.gameObject.transform;
        cellsContainer.transform.parent = container.gameObject.transform;
        blockersContainer.transform.parent = container.gameObject.transform;
        teleportsContainer.transform.parent = container.gameObject.transform;
        animationsContainer.transform.parent = container.gameObject.transform;
        glassesContainer.transform.parent = container.gameObject.transform;
        rootElementContainer.transform.parent = container.gameObject.transform;
        // The second group of assignments below overwrites some of these. The z values that stay
        // are: animations -5, teleports -5, blockers -4, balls -4, glasses -2, rootElements -1 and
        // cells 1.
        animationsContainer.transform.position = new Vector3(
            animationsContainer.transform.position.x,
            animationsContainer.transform.position.y,
            -6
        );
        blockersContainer.transform.position = new Vector3(
            blockersContainer.transform.position.x,
            blockersContainer.transform.position.y,
            -5
        );
        ballsContainer.transform.position = new Vector3(
            ballsContainer.transform.position.x,
            ballsContainer.transform.position.y,
            -4
        );
        teleportsContainer.transform.position = new Vector3(
            teleportsContainer.transform.position.x,
            teleportsContainer.transform.position.y,
            -3
        );
        glassesContainer.transform.position = new Vector3(
            glassesContainer.transform.position.x,
            glassesContainer.transform.position.y,
            -2
        );
        rootElementContainer.transform.position = new Vector3(
            rootElementContainer.transform.position.x,
            rootElementContainer.transform.position.y,
            -1
        );
        cellsContainer.transform.position = new Vector3(
            cellsContainer.transform.position.x,
            cellsContainer.transform.position.y,
            1
        );
        blockersContainer.transform.position = new Vector3(
            blockersContainer.transform.position.x,
            blockersContainer.transform.position.y,
            -4
        );
        teleportsContainer.transform.position = new Vector3(
            teleportsContainer.transform.position.x,
            teleportsContainer.transform.position.y,
            -5
        );
        animationsContainer.transform.position = new Vector3(
            animationsContainer.transform.position.x,
            animationsContainer.transform.position.y,
            -5
        );
        glassesContainer.transform.position = new Vector3(
            glassesContainer.transform.position.x,
            glassesContainer.transform.position.y,
            -2
        );
    }

    /// <summary>
    /// Places four copies of SHADOW just outside each field edge, offset and scaled by the screen
    /// size. The top copy is rotated 180 degrees. The parent starts inactive.
    /// </summary>
    private void InitializeTutorial() {
        foregroundShadow = new GameObject("foregroundShadow");
        foregroundShadow.transform.parent = container.gameObject.transform;
        foregroundShadow.transform.position = new Vector3(
        glassesContainer.transform.position.x,
        glassesContainer.transform.position.y,
        -1
    );

        GameObject shadowTop = Instantiate(GameConfig.SHADOW, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 180))) as GameObject;
        GameObject shadowLeft = Instantiate(GameConfig.SHADOW, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
        GameObject shadowRight = Instantiate(GameConfig.SHADOW, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
        GameObject shadowDown = Instantiate(GameConfig.SHADOW, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0))) as GameObject;
        shadowTop.transform.parent = foregroundShadow.gameObject.transform;
        shadowDown.transform.parent = foregroundShadow.gameObject.transform;
        shadowLeft.transform.parent = foregroundShadow.gameObject.transform;
        shadowRight.transform.parent = foregroundShadow.gameObject.transform;
        shadowTop.transform.localPosition = new Vector3(0, (GameConfig.FIELD_HEIGHT / 2f + Screen.height + GameConfig.CELL_SIZE_Y), 0) / 100;
        shadowTop.transform.localScale = new Vector3(GameConfig.FIELD_WIDTH, Screen.height * 2, 0);
        shadowDown.transform.localPosition = new Vector3(0, (-GameConfig.FIELD_HEIGHT / 2f - Screen.height + GameConfig.CELL_SIZE_Y), 0) / 100;
        shadowDown.transform.localScale = new Vector3(GameConfig.FIELD_WIDTH, Screen.height * 2, 0);
        shadowLeft.transform.localPosition = new Vector3((-GameConfig.FIELD_WIDTH / 2f - Screen.width), 0) / 100;
        shadowLeft.transform.localScale = new Vector3(Screen.width * 2, GameConfig.FIELD_HEIGHT * 2, 0);
        shadowRight.transform.localPosition = new Vector3((GameConfig.FIELD_WIDTH / 2f + Screen.width), 0) / 100;
        shadowRight.transform.localScale = new Vector3(Screen.width * 2, GameConfig.FIELD_HEIGHT * 2, 0);
        foregroundShadow.SetActive(false);
    }

    /// <summary>
    /// Same as calling LoadingStart directly.
    /// </summary>
    public void Initialize(int levelId) {
        LoadingStart(levelId);
    }

    public void LoadingStart(int levelId) {
        // isInitialized stays false until LoadingEnd. loadingStarted also makes
        // OnScreenSizeChangedHandler return early while the level loads.
        isInitialized = false;
        GameEvents.Initialize();
        Scores.Initialize();
        TaskManager.Initialize(GameLevel.current.taskType);
        loadingStarted = true;
        loadingEnded = false;
        IncludeDll.instance.createField = false;
		IncludeDll.instance.novaManager.ClearHistory();
        IncludeDll.instance.novaManager.StartLevel(levelId);
    }

    public void LoadingEnd() {
        container.x = GameConfig.FIELD_WIDTH / 4f - GameConfig.CELL_SIZE_X / 2f;
        GameEvents.OnGameInitialized.Invoke();
        Globals.state = GameState.FALLING;
        Globals.initialized = true;
        SimpleTimer.SetTimeout(LevelStartAnimation.Instance.InitInfo, 1.6f);

        // Removing before adding keeps exactly one subscription each if LoadingEnd runs more than
        // once.
        GameEvents.OnScreenSizeChanged -= OnScreenSizeChangedHandler;
        GameEvents.OnScreenSizeChanged += OnScreenSizeChangedHandler;

        GameEvents.OnFinishBallsSwapAnimation -= FinishBallsSwapHandler;
        GameEvents.OnFinishBallsSwapAnimation += FinishBallsSwapHandler;
        // When Update calls this method, loadingStarted is still true, so this call returns early.
        // The layout happens in Update's own call after it clears the flag.
        OnScreenSizeChangedHandler();
        isInitialized = true;
        StatusBar.Instance.HideMap();
        Main.user.hasActiveSession = true;
        LocalStorage.Save();
        LevelPreloaderAnimation.Instance.HideLoader();
        // Load start time in whole seconds since 1970-01-01 UTC.
        Globals.start_load_level = (int)((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds);

        EventAnalysis.CacheInterstitialAds(Main.user.GetCurrentLevelInHistory);
    }

    void Awake() {
        Initialize();
    }

    public void Update() {
        // Fires LoadingEnd once: both flags are cleared right after, so later frames skip it until
        // LoadingStart runs again.
        if (loadingStarted && loadingEnded) {
            LoadingEnd();
            loadingStarted = false;
            loadingEnded = false;
            OnScreenSizeChangedHandler();

        }
    }

    /// <summary>
    /// With ShowAnimation on, drops the container 800 below, waits 0.3 s, then raises it 1000 units
    /// per second until y reaches 0, about 0.8 s from -800. It then snaps y to the value saved
    /// before the drop. Without ShowAnimation it only sets the final position.
    /// </summary>
    private IEnumerator ShowAnimationField(float positonX) {

        verticalAnimation = true;
        horizAnimation = false;
        float oldpos = container.y;

        if (Globals.ShowAnimation) {
            container.y -= 800f;
            container.x = positonX;
            yield return new WaitForSeconds(0.3f);

            while (container.y < (0)) {
                container.y  += 1000  * Time.deltaTime;

                if (verticalAnimation == false) {
                    yield break;
                }

                yield return null;
            }

            container.y = oldpos;
            container.x = positonX;
        }
        else {
            container.y = oldpos;
            container.x = positonX;
            yield break;
        }
        yield break;        
    }

    /// <summary>
    /// Starts 800 to the right of the target and moves left 1000 units per second until x is 0 or
    /// less. It then snaps to positonX.
    /// </summary>
    private IEnumerator ShowAnimationHorizontal(float positonX) {
        verticalAnimation = false;
        horizAnimation = true;

        if (Globals.ShowAnimation) {
            container.x = positonX + 800f;
            yield return new WaitForSeconds(0.3f);
            while (container.x > 0) {
                container.x -= 1000 * Time.deltaTime;

                if ( horizAnimation == false) {
                    yield break;
                }

                yield return null;
            }
            container.x = positonX;
        }
        else {
            container.x = positonX;
            yield break;
        }
        yield break;
    }
 

    /// <summary>
    /// Chooses scale and position by width/height ratio. Above 1.55 it uses scale 0.9. Up to 1.55
    /// and above 1 it interpolates 0.86 at 1.32 to 0.92 at 1.55, so 1.435 gives t = 0.5 and scale
    /// 0.89. At 1 or below (portrait) the scale is ratio * 0.9 with a horizontal slide.
    /// GameLevel.GetOffset shifts x by half a scaled cell per unit.
    /// </summary>
    public void OnScreenSizeChangedHandler() {

        if (loadingStarted) {
            return;
        }

        float currScreenRatio = (float)Screen.width / (float)Screen.height;
        // Uses the scale left from the previous layout, before any branch below changes it.
        float pos = GameConfig.FIELD_WIDTH * container.gameObject.transform.localScale.x / 4 - GameConfig.CELL_SIZE_X / 2f;
        pos = pos / 2;
        container.x = pos;
        container.y = GameConfig.CELL_SIZE_Y;

        if (currScreenRatio > 1.55f) {

            container.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            
            int offset1 = GameLevel.GetOffset();

            float positionx1 = GameConfig.FIELD_WIDTH * container.gameObject.transform.localScale.x / 4 - GameConfig.CELL_SIZE_X / 2f - 
            offset1 * (GameConfig.CELL_SIZE_X / 2f * container.gameObject.transform.localScale.x);

            positionx1 = positionx1 / 2;
            StartCoroutine(ShowAnimationField(positionx1));
            
        }
        else if (currScreenRatio <= 1.55f && currScreenRatio > 1f) {
            float minScale = 0.86f;
            float maxScale = 0.92f;

            float startTabletRatio = 1.32f;
            float endTabletRatio = 1.55f;

            // t is not clamped, so a ratio of 1.2 gives t of about -0.52 and a scale of about
            // 0.829.
            float t = (currScreenRatio - startTabletRatio) / (endTabletRatio - startTabletRatio);
            float finalScale = minScale + (maxScale - minScale) * t;
            container.gameObject.transform.localScale = new Vector3(finalScale, finalScale, 1f);

            int offset = GameLevel.GetOffset();

            float positionx = GameConfig.FIELD_WIDTH * finalScale * 0.15f - GameConfig.CELL_SIZE_X / 2f + offset * (-1) * (GameConfig.CELL_SIZE_X / 2f * container.gameObject.transform.localScale.x);

            positionx = positionx / 2;
            StartCoroutine(ShowAnimationField(positionx));
        }
        else if (currScreenRatio <= 1f) {
            int offset2 = GameLevel.GetOffset();
            // Worked out from currScreenRatio, because the new scale is applied only after the
            // slide starts.
            float position = 0 + offset2 * (-1) * (GameConfig.CELL_SIZE_X / 2f * currScreenRatio * 0.9f) ;
            position = position / 2;
            StartCoroutine(ShowAnimationHorizontal(position));
            container.gameObject.transform.localScale = new Vector3(currScreenRatio * 0.9f, currScreenRatio * 0.9f, 1f);
        }
    }

    private void FinishBallsSwapHandler() {
        if (allowedSwitches.Count == 0 || (allowedSwitches.Contains(selectedCell1) && allowedSwitches.Contains(selectedCell2))) {
			GameEvents.OnCellSwapEnd.Invoke(selectedCell1, selectedCell2);
        }
    }

    internal void CancelSwapBalls() {
        if (BoosterSwap.activated == false) {
			returnAfterSwapBalls = true;
            // Each ball is sent to the other's cell, so the order must stay before
            // DeselectFieldObject nulls the selection. BUSY keeps drags off until the return
            // finishes.
            selectedBall1.setViewDestinationCell(selectedBall2.cell);
            selectedBall2.setViewDestinationCell(selectedBall1.cell);
            Globals.state = GameState.BUSY;
            DeselectFieldObject();
        }
        else {
            Globals.state = GameState.IDLE;
            returnAfterSwapBalls = true;
            DeselectFieldObject();

        }
    }
    /// <summary>
    /// Refuses a swap of a cell with itself and a repeat of the last requested pair. For example, a
    /// second identical (2,3)-&gt;(2,4) request returns false until DeselectFieldObject resets the
    /// stored pair. The pair is stored before the engine is asked, so a refused pair also blocks an
    /// immediate retry.
    /// </summary>
    public bool SwapBalls(GameCell cell1, GameCell cell2, bool cancelSwap = false) {
        Vector2 bindex1 = cell1.position;
        Vector2 bindex2 = cell2.position;
        bool doSwap = false;
        if (bindex1 == bindex2 || 
            (selectedIndex1 == bindex1 && selectedIndex2 == bindex2)) {
            return false;
        }
        if (selectedBall1 == null && selectedBall2 == null) {
            doSwap = true;
        } else if (!(selectedIndex1 == bindex1 && selectedIndex2 == bindex2)) {
            doSwap = true;
        } else if (selectedBall1 != null && selectedBall2 != null) {
            if (selectedBall1.position != bindex1 || selectedBall2.position != bindex2) {
                doSwap = true;
            }
            if (selectedBall1.position == selectedBall2.position && bindex1 != bindex2) {
                doSwap = true;
            }
        } else if ( (selectedBall1 != null && selectedBall2 == null) || (selectedBall2 != null && selectedBall1 == null)) {
            doSwap = true;
        }
        selectedIndex1 = bindex1;
        selectedIndex2 = bindex2;
        if (doSwap) {
            return CanSwap(bindex1, bindex2);
        } else {
            return false;
        }
    }

    public void DeselectFieldObject() {
        selectedBall1 = null;
        selectedBall2 = null;
        selectedIndex1 = new Vector2(-1, -1);
        selectedIndex2 = new Vector2(-1, -1);
        selectedCell1 = null;
        selectedCell2 = null;
        // Also removes the on-screen selection marker.
        SelectionBall.remove();
    }

    public void CountDeleteItems(int count) {
		ballsRemovedCount += count;
    }

    public void ClearDeleteItems() {
		ballsRemovedCount = 0;
    }

    internal void MoveEnd() {
        // A FAKE_SWAP keeps the current selection.
        if (Globals.state != GameState.FAKE_SWAP) {
            DeselectFieldObject();
        }
        combo = 0;
        // Under 10 removed items shows no text. 10-12 shows level 1, 13-22 level 2, 23-29 level 3
        // and 30 or more level 4; 15 removed shows level 2.
        if (ballsRemovedCount >= 10 && ballsRemovedCount < 13) {
            ComboText.Create(1);
        }
        else if (ballsRemovedCount >= 13 && ballsRemovedCount < 23) {
            ComboText.Create(2);
        }
        else if (ballsRemovedCount >= 23 && ballsRemovedCount < 30) {
            ComboText.Create(3);
        }
        else if (ballsRemovedCount >= 30) {
            ComboText.Create(4);
        }       
        ballsRemovedCount = 0;

        // The user-move event fires only once per user move, before BeforeOnMoveEnd and OnMoveEnd.
        // OnMoveEnd is where each Ball resets removeAfterBlow.
        if (Globals.isUserMove) {
            Globals.isUserMove = false;
            GameEvents.OnMoveEndAfterUserMove.Invoke();
        }
        GameEvents.BeforeOnMoveEnd.Invoke();
        GameEvents.OnMoveEnd.Invoke();
    }

    /// <summary>
    /// Hides the target and puzzle-drop UI on both layouts. It stops there when the engine has no
    /// field data or no cells exist. Otherwise each cell's ball, pending ball, glass, blocker,
    /// teleport and root element are destroyed before the cell itself, and each entry is nulled. A
    /// sweep of the container then catches any objects not linked to a cell.
    /// </summary>
    public void DestroyObject() {
        if (MainGame.Instance != null) {
            MainGame.Instance.HideTargetUI();
            MainGame.Instance.HidePuzleDropUI();
        }
        if (MainGameVertical.Instance != null) {
            MainGameVertical.Instance.HideTargetUI();
            MainGameVertical.Instance.HidePuzleDropUI();
        }

        if (NovaDllData.data == null || NovaDllData.data.field == null || cells.Count == 0) {
            return;
        }
        
        Ball ball = null;
        Glass glass = null;
        Blocker blocker = null;
        Teleport teleport = null;
        RootElement rootElement = null;
        for (int i = 0; i < NovaDllData.data.field.Width; i++) {
            for (int j = 0; j < NovaDllData.data.field.Height; j++) {

                GameCell cell = GameCell.GetCell(i, j);

                if (cell != null) {
                    ball = cell.ball;
                    glass = cell.glass;
                    blocker = cell.blocker;
                    teleport = cell.teleport;
                    rootElement = cell.rootElement;

                    if (ball != null) {
                        ball.DestroyObject();
                    }
                    if (cell.pretendentBall != null) {
                        cell.pretendentBall.DestroyObject();
                    }
                    if (glass != null) {
                        glass.DestroyObject();
                    }
                    if (blocker != null) {
                        blocker.DestroyObject();
                    }
                    if (teleport != null) {
                        teleport.DestroyObject();
                    }
                    if (rootElement != null) {
                        rootElement.DestroyObject();
                    }

                    cell.DestroyObject();
                    cells[i][j] = null;

                }
            }
        }

        Globals.field.cells.Clear();


        // Without the true argument this returns only active FieldObjects. The teleport and
        // animation sweeps below pass true, so they include inactive ones.
        FieldObject[] fieldObjects = Globals.field.container.gameObject.GetComponentsInChildren<FieldObject>();

        for (int i = 0; i < fieldObjects.Length; i++) {
            if (fieldObjects != null) {
                fieldObjects[i].DestroyObject();
            }
        }

        Teleport[] teleportObject = Globals.field.container.gameObject.GetComponentsInChildren<Teleport>(true);
        for (int i = 0; i < teleportObject.Length; i++) {
            if (teleportObject[i] != null) {
                GameObject.Destroy(teleportObject[i].gameObject);
            }
        }

        CustomAnimation[] customAnim = Globals.field.container.gameObject.GetComponentsInChildren<CustomAnimation>(true);
        for (int i = 0; i < customAnim.Length; i++) {
            if (customAnim[i] != null) {
                GameObject.Destroy(customAnim[i].gameObject);
            }
        }


    }

    /// <summary>
    /// Converts indices to engine points by truncating to int. Holding Left Control or setting
    /// cheatSwap marks the swap as a booster swap; the engine decides whether it is allowed.
    /// </summary>
    bool CanSwap(Vector2 indexBall1, Vector2 indexBall2) {

        com.nova.core.utils.Point ballPoint1 = new com.nova.core.utils.Point((int)indexBall1.x, (int)indexBall1.y);
        com.nova.core.utils.Point ballPoint2 = new com.nova.core.utils.Point((int)indexBall2.x, (int)indexBall2.y);
        bool isBoosterSwap = false;

        if (Input.GetKey(KeyCode.LeftControl) || cheatSwap) {
            isBoosterSwap = true;
        }

        com.nova.core.gameEngine.externalInteraction.SwapUser swap 
            = new com.nova.core.gameEngine.externalInteraction.SwapUser(ballPoint1, ballPoint2, isBoosterSwap);
         
        bool canSwap = IncludeDll.instance.novaManager.Swap(swap);

        // For levels 1 to 10, the first three allowed swaps each send a "Match" analytics event,
        // with count_match 1, 2 and 3.
        if (canSwap && GameLevel.current.id > 0 && GameLevel.current.id <= 10 && Globals.count_match < 3) {
            Globals.count_match++;
            EventAnalysis.Events("Match",new string[]{
                "level",
                GameLevel.current.id.ToString(),
                "count_match",
                Globals.count_match.ToString()
            });
        }
               
        return canSwap;
    }

}
