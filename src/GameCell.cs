/*
 * Represents one grid cell that can hold a ball, glass, blocker and root element at once, and
 * offers static lookups into the shared Globals.field.cells grid. The static getters check
 * coordinates with outOfRange before indexing, truncate float coordinates to ints, and return null
 * outside the field. The ball, glass and blocker setters keep each occupant's cell back-reference
 * and grid position in step with its slot, and the generate methods use them to bring new objects
 * in from an offset. The cell subscribes to OnFieldInitialized in Awake to refresh its graphic,
 * and it unsubscribes in DestroyObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCell : FieldObject
{
    /// <summary>
    /// These are the serialized backing fields for the occupant properties. Assigning through the
    /// ball, glass and blocker properties also updates the occupant's back-reference.
    /// </summary>
    [SerializeField]
    Ball _ball;

    [SerializeField]
    Blocker _blocker;

    [SerializeField]
    Teleport _teleport;

    [SerializeField]
    Glass _glass;

    [SerializeField]
    RootElement _rootElement;

    public Teleport teleport;
    public Ball pretendentBall;
    /// <summary>
    /// AddPretendetMove keeps this list free of duplicates.
    /// </summary>
    public List<FieldObjectPath> allPretendentMove = new List<FieldObjectPath>();
    public bool isCreationCell;
    public bool isWhole;
    public bool isBlockingWhole;
    public bool isRemoveCell;
    public CellGraphic graphic;
    /// <summary>
    /// UseInTutorial sets this flag, and while it is true CheckDrag will not swap into this cell.
    /// </summary>
    public bool swapBlockInTutorial;
    public Sprite darkerBack;

    //------------------------------------------//
    #region updateState
    void Awake()
    {
        GameEvents.OnFieldInitialized += OnFielldInitializedHandler;
    }

    void Start()
    {
        // Cells whose x and y differ in parity get the darker background, which forms a
        // checkerboard. For example, (0, 1) and (1, 0) turn darker, while (0, 0) and (1, 1) keep
        // the default sprite.
        if ((position.x % 2 == 0 && position.y % 2 != 0)
     || (position.x % 2 != 0 && position.y % 2 == 0))
        {
            transform.Find("CellGraphic").FindChild("bg").GetComponent<SpriteRenderer>().sprite = darkerBack;
        }
    }
    #endregion

    //------------------------------------------//
    #region API
    public void AddPretendetMove(FieldObjectPath pretent)
    {
        // Contains uses the list's equality check, so adding the same path twice leaves one entry.
        if (allPretendentMove.Contains(pretent)) return;
        allPretendentMove.Add(pretent);
    }

    public void GenerateBall(string type, float offset = 0, bool playSound = false)
    {
        // If Filler returns null, the cell's ball slot is left unchanged.
        Ball ball = Filler.GetFieldObjectBall(type, position.x, position.y, playSound);
        if (ball == null) return;
        // The ball starts at the cell's y minus offset, and SetDestinationCell sends it to this
        // cell. Assigning through the ball setter then links the ball to the cell.
        ball.y = y - offset;
        ball.SetDestinationCell(this);
        this.ball = ball;
    }

    public void GenerateFieldObject(com.nova.core.gameEngine.gameObjects.GameObject novaGameObject, float offset = 0, bool playSound = false)
    {
        FieldObject fieldObject = Filler.GetFieldObject(novaGameObject, position.x, position.y);
        if (fieldObject == null) return;
        // Only balls and blockers are stored in a slot. Any other kind that Filler returns is
        // created but not assigned to the cell.
        Ball ball = fieldObject as Ball;
        if (ball != null)
        {
            fieldObject.y = y - offset;
            fieldObject.SetDestinationCell(this);
            this.ball = ball;
        }
        Blocker blocker = fieldObject as Blocker;
        if (blocker != null)
        {
            // Moving blockers start offset like balls, while other blockers stay where Filler
            // placed them.
            if (blocker is BlockerMove)
            {
                fieldObject.y = y - offset;
                fieldObject.SetDestinationCell(this);
            }
            this.blocker = blocker;
        }
    }

    /// <summary>
    /// Only the slot matching the given object's kind is checked; for example, a Glass argument
    /// tests the glass slot. A null argument gives false.
    /// </summary>
    public bool BusyType(FieldObject fieldObject)
    {
        if (fieldObject == null)
        {
            return false;
        }
        if (fieldObject is Ball && this.ball != null)
        {
            return true;
        }
        else if (fieldObject is Glass && this.glass != null)
        {
            return true;
        }
        else if (fieldObject is Blocker && this.blocker != null)
        {
            return true;
        }
        else if (fieldObject is RootElement && this.rootElement != null)
        {
            return true;
        }
        return false;
    }
    #endregion


    /// <summary>
    /// Refreshes the cell graphic once the field reports that it is initialized.
    /// </summary>
    public void OnFielldInitializedHandler()
    {
        graphic.UpdateCellGraphic(this);
    }

    public override void DestroyObject()
    {
        // Unsubscribing first stops the static event from still calling this cell after it is
        // destroyed.
        GameEvents.OnFieldInitialized -= OnFielldInitializedHandler;
        base.DestroyObject();
    }

    #region getFunctions
    /// <summary>
    /// The grid is indexed by column first, as cells[x][y].
    /// </summary>
    public static GameCell GetCell(int x, int y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[x][y];
        }
    }
    /// <summary>
    /// Returns the cell by its position. If the (x,y) the position is outside of the field, null is returned.
    /// </summary>
    /// <param name="x">X.</param>
    /// <param name="y">Y.</param>
    public static GameCell GetCell(float x, float y)
    {
        // Float coordinates are truncated toward zero after the range check, so (2.7, 3.2) reads
        // cells[2][3].
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)x][(int)y];
        }
    }
    /// <summary>
    /// Returns the cell by its position. If the (x,y) the position is outside of the field, null is returned.
    /// </summary>
    /// <param name="pos">Position.</param>
    public static GameCell GetCell(Vector2 pos)
    {
        if (outOfRange(pos.x, pos.y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)pos.x][(int)pos.y];
        }
    }

    /// <summary>
    /// Returns the ball. If cell is not full
    /// </summary>
    /// <param name="x">X.</param>
    /// <param name="y">Y.</param>
    public static Ball GetBall(int x, int y)
    {
        // Returns null both outside the field and when the cell holds no ball.
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[x][y].ball;
        }
    }
    /// <summary>
    /// Returns the ball. If cell is not full
    /// </summary>
    /// <param name="x">X.</param>
    /// <param name="y">Y.</param>
    public static Ball GetBall(float x, float y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)x][(int)y].ball;
        }
    }
    /// <summary>
    /// Returns the ball. If cell is not full
    /// </summary>
    /// <param name="pos">Position.</param>
    public static Ball GetBall(Vector2 pos)
    {
        if (outOfRange(pos.x, pos.y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)pos.x][(int)pos.y].ball;
        }
    }


    /// <summary>
    /// Returns the blocker. If cell is not full
    /// </summary>
    /// <param name="x">X.</param>
    /// <param name="y">Y.</param>
    public static Blocker GetBlocker(int x, int y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[x][y].blocker;
        }
    }
    /// <summary>
    /// Returns the blocker. If cell is not full
    /// </summary>
    /// <param name="x">X.</param>
    /// <param name="y">Y.</param>
    public static Blocker GetBlocker(float x, float y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)x][(int)y].blocker;
        }
    }
    /// <summary>
    /// Returns the blocker. If cell is not full
    /// </summary>
    /// <param name="pos">Position.</param>
    public static Blocker GetBlocker(Vector2 pos)
    {
        if (outOfRange(pos.x, pos.y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)pos.x][(int)pos.y].blocker;
        }
    }


    /// <summary>
    /// Returns the glass. If cell is not full
    /// </summary>
    /// <param name="x">X.</param>
    /// <param name="y">Y.</param>
    public static Glass GetGlass(int x, int y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[x][y].glass;
        }
    }

    public static Glass GetGlass(float x, float y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)x][(int)y].glass;
        }
    }

    public static Glass GetGlass(Vector2 pos)
    {
        if (outOfRange(pos.x, pos.y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)pos.x][(int)pos.y].glass;
        }
    }

    public static RootElement GetRootElement(int x, int y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[x][y].rootElement;
        }
    }

    public static RootElement GetRootElement(float x, float y)
    {
        if (outOfRange(x, y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)x][(int)y].rootElement;
        }
    }

    /// <summary>
    /// Returns the cell's swappable occupant, as chosen by the instance GetMain, or null outside
    /// the field.
    /// </summary>
    public static FieldObject GetMain(Vector2 pos)
    {
        if (outOfRange(pos.x, pos.y))
        {
            return null;
        }
        else
        {
            return Globals.field.cells[(int)pos.x][(int)pos.y].GetMain();
        }
    }

    /// <summary>
    /// The short-circuit order matters because cells[x] is indexed only after x is known to be in
    /// range. Each column's own Count bounds y, so columns may differ in length.
    /// </summary>
    public static bool outOfRange(int x, int y)
    {
        return (x < 0 || x >= Globals.field.cells.Count || y < 0 || y >= Globals.field.cells[x].Count);
    }

    public static bool outOfRange(float x, float y)
    {
        // A negative fraction such as -0.5 is rejected by x < 0 even though the cast would give 0.
        // With 8 columns, 7.9 passes and is read as column 7.
        return (x < 0 || x >= Globals.field.cells.Count || y < 0 || y >= Globals.field.cells[(int)x].Count);
    }


    #endregion

    /// <summary>
    /// Only the ball and blocker slots count, so a cell holding just glass or a root element is not
    /// full.
    /// </summary>
    public bool isFull()
    {
        if (ball != null || blocker != null || (ball != null && ball.arrived))
        {
            return true;
        }
        return false;
    }

    internal void ballArrived(Ball ball)
    {
        // Goes through the ball setter, so the arriving ball's cell and position are set to this
        // cell.
        this.ball = ball;
    }

    //------------------------------------------//
    #region graphics
    public static GameCell Create(float x, float y)
    {
        return FieldObject.Create<GameCell>(x, y, GameConfig.CELL_GRAPHIC, "cell", Globals.field.cellsContainer);
    }

    //------------------------------------------//
    #endregion

    public static bool GetCenterPosOnGameField(GameCell[] gameCells, out Vector2 center)
    {
        // center starts at zero, so it is defined even when false is returned.
        center = Vector2.zero;

        if (gameCells == null)
        {
            return false;
        }
        for (int i = 0; i < gameCells.Length; i++)
        {
            // Averages the world x and y, so cells at (0, 0) and (2, 4) give (1, 2). An empty
            // array divides zero by zero, which makes both components NaN while true is still
            // returned.
            center += new Vector2(gameCells[i].x, gameCells[i].y);
        }

        center /= gameCells.Length;

        return true;
    }

    public static bool GetCenterIndex(GameCell[] gameCells, out Vector2 center)
    {
        center = Vector2.zero;

        if (gameCells == null)
        {
            return false;
        }
        for (int i = 0; i < gameCells.Length; i++)
        {
            // Computes the same average on grid positions instead of world coordinates.
            center += gameCells[i].position;
        }

        center /= gameCells.Length;

        return true;
    }


    public FieldObject GetFieldObject(string novaId)
    {
        if (string.IsNullOrEmpty(novaId))
        {
            return null;
        }
        // Slots are checked in the order ball, glass, blocker, root element, and the first
        // matching novaId wins.
        if (ball != null && ball.novaId == novaId)
        {
            return ball;
        }
        else if (glass != null && glass.novaId == novaId)
        {
            return glass;
        }
        else if (blocker != null && blocker.novaId == novaId)
        {
            return blocker;
        }
        else if (rootElement != null && rootElement.novaId == novaId)
        {
            return rootElement;
        }
        return null;
    }

    public bool SetNullFiedlObject(string novaId)
    {
        if (string.IsNullOrEmpty(novaId))
        {
            return false;
        }
        // Only the first matching slot is cleared. The setters skip null, so the removed object
        // keeps its own cell reference and position.
        if (ball != null && ball.novaId == novaId)
        {
            ball = null;
            return true;
        }
        else if (glass != null && glass.novaId == novaId)
        {
            glass = null;
            return true;
        }
        else if (blocker != null && blocker.novaId == novaId)
        {
            blocker = null;
            return true;
        }
        else if (rootElement != null && rootElement.novaId == novaId)
        {
            rootElement = null;
            return true;
        }
        return false;
    }

    public bool SetNullFiedlObject(FieldObject fieldObject)
    {
        // Compares by reference, so a null argument matches the first empty slot in this order and
        // still returns true.
        if (ball == fieldObject)
        {
            ball = null;
            return true;
        }
        else if (glass == fieldObject)
        {
            glass = null;
            return true;
        }
        else if (blocker == fieldObject)
        {
            blocker = null;
            return true;
        }
        else if (rootElement == fieldObject)
        {
            rootElement = null;
            return true;
        }
        return false;
    }

    public bool AllFieldObjectArrived()
    {
        // Empty slots count as arrived, so an empty cell returns true.
        if (ball != null && !ball.arrived) return false;
        if (glass != null && !glass.arrived) return false;
        if (blocker != null && !blocker.arrived) return false;
        if (rootElement != null && !rootElement.arrived) return false;
        return true;
    }

    public bool AllFieldObjectAnimationPlayingBlow()
    {
        // Returns true as soon as any occupant is playing its blow animation.
        if (ball != null && ball.animationPlayingBlow) return true;
        if (glass != null && glass.animationPlayingBlow) return true;
        if (blocker != null && blocker.animationPlayingBlow) return true;
        if (rootElement != null && rootElement.animationPlayingBlow) return true;
        return false;
    }

    public bool FieldObjectEquals(FieldObject fieldObject)
    {
        if (fieldObject == null)
        {
            return false;
        }
        if (ball != null && ball == fieldObject)
        {
            return true;
        }
        else if (glass != null && glass == fieldObject)
        {
            return true;
        }
        else if (blocker != null && blocker == fieldObject)
        {
            return true;
        }
        else if (rootElement != null && rootElement == fieldObject)
        {
            return true;
        }
        return false;
    }

    public FieldObject GetMain()
    {
        // The priority is ball, glass, blocker, root element, and an occupant counts only if it
        // has a swap component.
        if (ball != null && ball.swapComponent != null)
        {
            return ball;
        }
        else if (glass != null && glass.swapComponent != null)
        {
            return glass;
        }
        else if (blocker != null && blocker.swapComponent != null)
        {
            return blocker;
        }
        else if (rootElement != null && rootElement.swapComponent != null)
        {
            return rootElement;
        }
        return null;
    }

    public void UseInTutorial(bool use)
    {
        // Disabling a cell sets the flag that CheckDrag tests and turns off the colliders of the
        // cell and each occupant. Mouse events and the drag raycast then no longer reach them.
        swapBlockInTutorial = !use;

        if (collider2D != null)
        {
            collider2D.enabled = use;
        }
        if (ball != null && ball.collider2D != null)
        {
            ball.collider2D.enabled = use;
        }
        if (glass != null && glass.collider2D != null)
        {
            glass.collider2D.enabled = use;
        }
        if (blocker != null && blocker.collider2D != null)
        {
            blocker.collider2D.enabled = use;
        }
        if (rootElement != null && rootElement.collider2D != null)
        {
            rootElement.collider2D.enabled = use;
        }
    }

    public bool isBlocked
    {
        get
        {
            // Only a non-moving blocker blocks the cell; a BlockerMove occupant leaves it usable
            // as a swap target.
            if (blocker != null && blocker is BlockerMove == false)
            {
                return true;
            }
            return false;
        }
    }
    #region getSetters
    public Ball ball
    {
        get
        {
            return _ball;
        }
        set
        {
            _ball = value;
            // Assigning null only clears the slot, while a non-null value is pointed at this cell
            // and given its grid position.
            if (_ball != null)
            {
                _ball.cell = this;
                _ball.position.x = position.x;
                _ball.position.y = position.y;
            }
        }
    }

    public Glass glass
    {
        get
        {
            return _glass;
        }
        set
        {
            _glass = value;
            if (_glass != null)
            {
                _glass.cell = this;
                _glass.position.x = position.x;
                _glass.position.y = position.y;
            }
        }
    }

    public Blocker blocker
    {
        get
        {
            return _blocker;
        }
        set
        {
            _blocker = value;
            if (_blocker != null)
            {
                _blocker.cell = this;
                _blocker.position.x = position.x;
                _blocker.position.y = position.y;
            }
        }
    }

    public RootElement rootElement
    {
        get
        {
            return _rootElement;
        }
        set
        {
            // Unlike the other slot setters, this one sets no back-reference or position on the
            // root element.
            _rootElement = value;
        }
    }
    #endregion
}
