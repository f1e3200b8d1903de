using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fish piece. When it blows, a candy leaves the board and comes back as up to three candies that
/// blow plain balls; animationPlaying stays set until the last of them has landed.
/// </summary>
public class BallFish : Ball
{
    public static bool animationPlaying = false;

    public override void PlayEffect()
    {
        base.PlayEffect();
        // With nothing to hit the candies would never land and the flag would never clear.
        if (getBlowableBalls().Count == 0)
            return;

        animationPlaying = true;
        // This Create takes cell indices, like FieldObject.Create.
        CandyAnimation candy = CandyAnimation.Create(position.x, position.y, colorId, Random.Range(0, 2) == 1 ? 1 : -1);
        candy.move(true);
    }

    /// <summary>
    /// Plain balls in unblocked cells no candy is aimed at yet: those on glass first, each group in
    /// random order.
    /// </summary>
    public static List<FieldObject> getBlowableBalls()
    {
        List<FieldObject> onGlass = new List<FieldObject>();
        List<FieldObject> others = new List<FieldObject>();
        for (int x = 0; x < Globals.field.cells.Count; x++)
        {
            for (int y = 0; y < Globals.field.cells[x].Count; y++)
            {
                GameCell cell = Globals.field.cells[x][y];
                Ball ball = cell.ball;
                if (ball == null || ball.removed || ball.type != Ball.Type.SIMPLE || cell.isBlocked || CandyAnimation.busyCells.Contains(cell))
                    continue;

                List<FieldObject> list = cell.glass != null ? onGlass : others;
                list.Insert(Random.Range(0, list.Count + 1), ball);
            }
        }
        onGlass.AddRange(others);
        return onGlass;
    }

    public static BallFish CreateBallFish(float x, float y, int colorId)
    {
        BallFish ball = Create<BallFish>(x, y, GameConfig.BALL_FISH_GRAPHIC, "ballFish", Globals.field.ballsContainer);
        ball.type = Ball.Type.FISH;
        ball.initialize(colorId);
        return ball;
    }
}
