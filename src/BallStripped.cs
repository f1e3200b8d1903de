using UnityEngine;

/// <summary>
/// Striped piece. Its blast runs along its row when horizontal, else along its column; a big blast
/// (line-4 swapped with a wrapped piece) is three cells wide.
/// </summary>
public class BallStripped : Ball
{
    public override void Start()
    {
        base.Start();
        // Ball.Start sets the sprite of plain balls only. colorId is 1-based.
        spriteRenderer.sprite = ballsSprites[colorId - 1];
        if (!horizontal)
            transform.rotation = Quaternion.Euler(0, 0, 90);
    }

    public override void PlayEffect()
    {
        if (!playEffect)
            return;

        SoundControl.playSound("sound_explosion_stripes");
        CustomAnimation animation = CustomAnimation.Create(x, y, blowAnimation);
        animation.transform.localScale = new Vector3(1, isBigHorizontal ? 3 : 1, 1);
        if (!horizontal)
            animation.transform.rotation = Quaternion.Euler(0, 0, 90);
        animation.animator.SetInteger("colorId", colorId);
        animationPlayingBlow = true;
    }

    public static BallStripped CreateBallStripped(float x, float y, int colorId, bool horizontal = false)
    {
        BallStripped ball = Create<BallStripped>(x, y, GameConfig.BALL_STRIPPED_GRAPHIC, "ballStripped", Globals.field.ballsContainer);
        // type and horizontal must be set before Start, which reads them.
        ball.type = Ball.Type.STRIPPED;
        ball.horizontal = horizontal;
        ball.initialize(colorId);
        return ball;
    }
}
