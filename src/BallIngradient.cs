/// <summary>
/// Ingredient piece: a goal item that is carried down and collected, not matched. Its prefab is
/// GameConfig.BALL_INGRADIENTS_GRAPHIC.
/// </summary>
public class BallIngradient : Ball
{
}
