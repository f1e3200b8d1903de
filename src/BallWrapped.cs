using UnityEngine;

/// <summary>
/// Wrapped piece ("w"): blows the cells around it with the ball blow animation.
/// </summary>
public class BallWrapped : Ball
{
    public override void Start()
    {
        base.Start();
        // Ball.Start sets the sprite of plain balls only. colorId is 1-based.
        spriteRenderer.sprite = ballsSprites[colorId - 1];
    }

    public static BallWrapped CreateBallWrapped(float x, float y, int colorId)
    {
        BallWrapped ball = Create<BallWrapped>(x, y, GameConfig.BALL_WRAPPED_GRAPHIC, "ballWrapped", Globals.field.ballsContainer);
        ball.type = Ball.Type.BOMB;
        ball.initialize(colorId);
        return ball;
    }
}
