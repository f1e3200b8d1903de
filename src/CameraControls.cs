/// <summary>
/// Camera scale of the field: field pixels per world unit, as the sprites are imported.
/// </summary>
public class CameraControls
{
    public const float PixelsPerUnit = 100f;
}
