using System.Collections;
using UnityEngine;

/// <summary>
/// Coconut piece. When it blows it rolls down its column and off the board; animationPlaying is
/// set while it rolls, and input waits for it.
/// </summary>
public class BallCoconut : Ball
{
    public static bool animationPlaying = false;

    [Header("BallCoconut:")]
    public float speedRoll = 700;

    public override void PlayEffect()
    {
        animationPlayingBlow = true;
        animationPlaying = true;
        CustomAnimation roll = CustomAnimation.Create(x, y);
        roll.spriteRenderer.sprite = spriteRenderer.sprite;
        // Runs on the rolling sprite, because the coconut itself is removed right after this.
        roll.StartCoroutine(Roll(roll));
    }

    IEnumerator Roll(CustomAnimation roll)
    {
        // Field y grows downward; the roll ends one cell below the last row.
        while (roll.y < GameConfig.FIELD_HEIGHT + GameConfig.CELL_SIZE_Y)
        {
            roll.y += speedRoll * Time.deltaTime;
            roll.rotation -= speedRoll * Time.deltaTime;
            yield return null;
        }
        roll.DestroyObject();
        animationPlaying = false;
    }

    public static BallCoconut CreateBallCoconut(float x, float y, int colorId)
    {
        BallCoconut ball = Create<BallCoconut>(x, y, GameConfig.BALL_COCONUT_GRAPHIC, "ballCoconut", Globals.field.ballsContainer);
        ball.type = Ball.Type.COCONUT;
        ball.initialize(colorId);
        return ball;
    }
}
