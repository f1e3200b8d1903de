using UnityEngine;

/// <summary>
/// Score popup on the board: the points won, tinted with the ball's colour, removed after lifeTime
/// seconds.
/// </summary>
public class ScoreAnimation : FieldObject
{
    public TextMesh scoreText;
    // One colour per ball colour; colorId is 1-based.
    public Color[] colors;
    public float lifeTime = 1f;

    private void Start()
    {
        transform.position += offsetAnimationPosition;
        Destroy(gameObject, lifeTime);
    }

    /// <summary>
    /// x and y are field pixels (a piece's x and y), not cell indices. k multiplies the score shown.
    /// </summary>
    public static ScoreAnimation Create(float x, float y, int score, int k)
    {
        ScoreAnimation scoreAnimation = Create<ScoreAnimation>(0, 0, GameConfig.SCORES_ANIMATION_GRAPHIC, "score_animation", Globals.field.animationsContainer);
        scoreAnimation.x = x;
        scoreAnimation.y = y;
        scoreAnimation.scoreText.text = (score * k).ToString();
        return scoreAnimation;
    }

    public void SetColor(int colorId)
    {
        scoreText.color = colors[colorId - 1];
    }
}
