/// <summary>
/// Piece made by a T-shaped match ("mt").
/// </summary>
public class BallTCombo : Ball
{
    public override void Start()
    {
        base.Start();
        // Ball.Start sets the sprite of plain balls only. colorId is 1-based.
        spriteRenderer.sprite = ballsSprites[colorId - 1];
    }

    public static BallTCombo Create(float x, float y, int colorId)
    {
        BallTCombo ball = Create<BallTCombo>(x, y, GameConfig.BALL_T_COMBO, "ballTCombo", Globals.field.ballsContainer);
        ball.type = Ball.Type.TCOMBO;
        ball.initialize(colorId);
        return ball;
    }
}
