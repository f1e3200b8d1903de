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

    /// <summary>
    /// The engine keeps the piece after its first blast and blows it again once the board is
    /// free, so the blast leaves nothing to wait on.
    /// </summary>
    public override void PlayEffect()
    {
        base.PlayEffect();
        animationPlayingBlow = false;
    }

    public static BallWrapped CreateBallWrapped(float x, float y, int colorId)
    {
        BallWrapped ball = Create<BallWrapped>(x, y, GameConfig.BALL_WRAPPED_GRAPHIC, "ballWrapped", Globals.field.ballsContainer);
        ball.type = Ball.Type.BOMB;
        ball.initialize(colorId);
        return ball;
    }
}
