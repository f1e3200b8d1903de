/*
 * Respawning blocker whose instances share static state. After each user move, every live instance
 * may pool one free neighbouring cell. Once the number of handled move-end events reaches the
 * counted number of respawn blockers, one pooled cell is picked at random and gets a new respawn
 * blocker, and its ball is destroyed. Blowing or destroying any respawn blocker sets
 * respawnRemoved, which halts respawning until the next user-move reset recounts the blockers and
 * clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

class BlockerRespawn : Blocker
{
    /// <summary>
    /// Starts true, so nothing respawns before the first reset that follows a user move.
    /// </summary>
    public static bool respawnRemoved = true;
    public static bool respawnedOne = false;
    /// <summary>
    /// Recomputed in Reset as the number of BlockerRespawn children of blockersContainer, inactive
    /// ones included.
    /// </summary>
    public static int respawnCount = 0;

    /// <summary>
    /// Counts move-end handler calls across all instances; reaching respawnCount means every
    /// blocker has had its turn. For example, with 3 blockers the spawn happens on the third call.
    /// </summary>
    public static int checkedCount = 0;

    public static List<GameCell> canRespawnPool = new List<GameCell>();

    /// <summary>
    /// Created once, when the class's static fields initialize. Its constructor hooks the reset
    /// handlers a single time, however many instances exist.
    /// </summary>
    static StaticVariablesReset StaticVariablesResetInstace = new StaticVariablesReset();
    
    public override void Awake()
    {
        type = Type.RESPAWN;

        // Unsubscribed again in DestroyObject.
        GameEvents.OnMoveEndAfterUserMove += OnMoveEndHandler;

        animator = GetComponent<Animator>();
        base.Awake();
    }

    void Start()
    {
        transform.localScale = new Vector3(1.4f, 1.4f, 1);
    }

    public override void Blow()
    {
        // removed stops this instance from pooling cells in OnMoveEndHandler, while respawnRemoved
        // halts respawning for every instance.
        removed = true;
        respawnRemoved = true;

        if (cell != null)
        {
            cell.blocker = null;
        }
        animator.SetTrigger("Blowing");
    }

    ///////////////////////////////////////////////////////////////////////
    // Static
    ///////////////////////////////////////////////////////////////////////
    public static BlockerRespawn Create(float x, float y, int colorId = -1)
    {
        BlockerRespawn figure = Create<BlockerRespawn>(
            x, y, 
            GameConfig.BLOCKER_RESPAWN_GRAPHIC, 
            "blockerRespawn",
            Globals.field.blockersContainer);
        
        return figure;
    }

    public void Respawn()
    {
        List<Vector2> poses = new List<Vector2>();
        poses.Add(new Vector2(-1, 0));
        poses.Add(new Vector2(1, 0));
        poses.Add(new Vector2(0, -1));
        poses.Add(new Vector2(0, 1));


        // Offsets are tried in list order, and only the first neighbour with no blocker and a
        // non-TARGET ball is pooled, so each call adds at most one cell. For example, at (3,4),
        // (2,4) is pooled even when (4,4) also qualifies.
        foreach (Vector2 pos in poses)
        {
            Vector2 newPos = new Vector2(position.x + pos.x, position.y + pos.y);
            if (GameCell.GetBlocker(newPos) == null && GameCell.GetBall(newPos) != null && GameCell.GetBall(newPos).type != Ball.Type.TARGET)
            {
                canRespawnPool.Add(GameCell.GetCell(newPos));
                return;
            }
        }
    }

    public void OnBlowAnimationEnd()
    {
        DestroyObject();
    }

    protected void OnMoveEndHandler()
    {
        checkedCount++;
        if (Globals.state == GameState.IDLE && Globals.initialized && !respawnRemoved)
        {
            if (!respawnedOne && !removed)
            {
                Respawn();
            }
            if (checkedCount >= respawnCount)
            {
                checkedCount = 0;
                RespawnOneBlock();
                respawnedOne = false;
            }


        }
    }

    public static void RespawnOneBlock()
    {
        // The pool is emptied only after a spawn or by Reset, so cells pooled while bombBlowing is
        // set remain candidates. A cell pooled by two blockers is listed twice and is twice as
        // likely to be picked.
        if (canRespawnPool.Count > 0  && !Globals.bombBlowing && !respawnRemoved)
        {
            Debug.Log("Respawned");
            GameCell cell = canRespawnPool[Random.Range(0, canRespawnPool.Count)];
            BlockerRespawn b = Create(cell.position.x, cell.position.y);
            cell.blocker = b;
            // The new blocker takes the ball's place: the ball is destroyed and both of the cell's
            // ball references are cleared.
            if(cell.ball != null) {
                cell.ball.DestroyObject();
                cell.ball = null;
                cell.pretendentBall = null;
            }
            b.PlayCreationAnimation();
            canRespawnPool = new List<GameCell>();
            respawnedOne = true;
        }
    }

    public void PlayCreationAnimation()
    {
        animator.SetTrigger("Spawning");
    }

    protected override void OnBallBlow(Ball sender)
    {
    }

    public override void DestroyObject()
    {
        // Setting respawnRemoved here means destruction by any path halts respawning. FALLING then
        // lets pieces fill the cell.
        GameEvents.OnMoveEndAfterUserMove -= OnMoveEndHandler;
        respawnRemoved = true;
        base.DestroyObject();

        Globals.state = GameState.FALLING;
    }

    class StaticVariablesReset
    {
        internal StaticVariablesReset()
        {
            GameEvents.OnUserMoveFinished += Reset;
            GameEvents.OnGameInitialized += newGame;
        }
        static void Reset()
        {
            BlockerRespawn.canRespawnPool = new List<GameCell>();
            BlockerRespawn.checkedCount = 0;
            BlockerRespawn.respawnRemoved = false;
            BlockerRespawn.respawnCount = Globals.field.blockersContainer.transform.GetComponentsInChildren<BlockerRespawn>(true).Length;
        }
        static void newGame()
        {
            // Disables respawning at game start until the next user-move reset.
            BlockerRespawn.respawnRemoved = true;
            
        }
    }
}
