using System;
using UnityEngine;

/// <summary>
/// Rainbow piece. Its effect sends a spark from its cell to every cell it takes; the caller waits
/// for the callback, which comes once the last spark has landed.
/// </summary>
public class BallBomb : Ball
{
    [Header("BallBomb:")]
    public float sparkTime = 0.4f;

    /// <summary>
    /// Targets are field indices. With no targets the callback comes at once.
    /// </summary>
    public void PlayEffect(Vector2[] targets, Action done)
    {
        animationPlayingBlow = true;
        int flying = targets.Length;
        if (flying == 0)
        {
            done();
            return;
        }

        SoundControl.playSound("sound_create_color");
        for (int i = 0; i < targets.Length; i++)
        {
            CustomAnimation spark = CustomAnimation.Create(x, y);
            spark.spriteRenderer.sprite = spriteRenderer.sprite;
            Vector2 end = new Vector2(targets[i].x * GameConfig.CELL_SIZE_X, GameConfig.Get_Y_Height(targets[i].y));
            // The sparks live on the animations container, so the bomb may be removed while they fly.
            SimpleTween.TweenTo(spark, end, sparkTime, () =>
            {
                spark.DestroyObject();
                flying--;
                if (flying == 0)
                {
                    done();
                }
            });
        }
    }

    public static BallBomb CreateBallBomb(float x, float y, int colorId)
    {
        BallBomb ball = Create<BallBomb>(x, y, GameConfig.BALL_BOMB_GRAPHIC, "ballBomb", Globals.field.ballsContainer);
        // Set here rather than in Start, because the effects test the type before Start runs.
        ball.type = Ball.Type.RAINBOW;
        ball.initialize(colorId);
        return ball;
    }
}
