using UnityEngine;

public class PixelSizeConverter
{

    /// <summary>
    /// Возвращает размер UI object'a (<paramref name="uiElement"/>) в пикселях
    /// </summary>
    /// <param name="uiElement"></param>
    /// <param name="camera"> Camera active. If null, Camera.main is used</param>
    /// <returns> Vector 2 size in pixels</returns>
    public static Vector2 GetScreenPixelSize(RectTransform uiElement, Camera camera = null)
    {
        Vector3[] corners = new Vector3[4];
        // Unity returns the corners counter-clockwise from bottom-left, so 0 and 2 are diagonal.
        // Abs makes the size independent of their order.
        uiElement.GetWorldCorners(corners);

        if(camera == null)
            camera = Camera.main;

        Vector3 screenTopLeft = camera.WorldToScreenPoint(corners[0]);
        Vector3 screenBotRight = camera.WorldToScreenPoint(corners[2]);

        float screenWidth = Mathf.Abs(screenBotRight.x - screenTopLeft.x);
        float screenHeight = Mathf.Abs(screenBotRight.y - screenTopLeft.y);

        return new Vector2(screenWidth, screenHeight);
    }


    /// <summary>
    /// получает размер объекта Bounds в пикселях относительно заданной камеры
    /// </summary>
    /// <param name="bounds"></param>
    /// <param name="camera"> Camera active. If null, Camera.main is used</param>
    /// <returns>размер данного объекта в пикселях (с учетом разрешения приложения)</returns>
    public static Vector2 GetScreenPixelSize(Bounds bounds, Camera camera = null)
    {
        if(camera == null)
            camera = Camera.main;

        Vector3 center = bounds.center;
        Vector3 extents = bounds.extents;

        // Projects all eight box corners and takes their screen-space bounding rectangle. A box
        // seen at an angle therefore measures wider than its front face.
        Vector2[] corners = {
            ScreenPoint (new Vector3 (center.x - extents.x, center.y - extents.y, center.z - extents.z), camera),
            ScreenPoint (new Vector3 (center.x + extents.x, center.y - extents.y, center.z - extents.z), camera),

            ScreenPoint (new Vector3 (center.x - extents.x, center.y - extents.y, center.z + extents.z), camera),
            ScreenPoint (new Vector3 (center.x + extents.x, center.y - extents.y, center.z + extents.z), camera),

            ScreenPoint (new Vector3 (center.x - extents.x, center.y + extents.y, center.z - extents.z), camera),
            ScreenPoint (new Vector3 (center.x + extents.x, center.y + extents.y, center.z - extents.z), camera),

            ScreenPoint (new Vector3 (center.x - extents.x, center.y + extents.y, center.z + extents.z), camera),
            ScreenPoint (new Vector3 (center.x + extents.x, center.y + extents.y, center.z + extents.z), camera)};

        Vector2 min = corners [0];
        Vector2 max = corners [0];

        foreach (Vector2 v in corners) {
            min = Vector2.Min (min, v);
            max = Vector2.Max (max, v);
        }

        return new Vector2(max.x - min.x, max.y - min.y);
    }

    /// <summary>
    /// получает размер игрового объекта в пикселях относительно Camera.main
    /// </summary>
    /// <param name="root">объект и его дочерние объекты должны иметь Renderer, иначе метод возвращает Vector2.zero</param>
    /// <returns>размер данного объекта в пикселях (с учетом разрешения приложения)</returns>
    public static Vector2 GetScreenPixelSize(GameObject root)
    {
        Vector2 resultSize = Vector2.zero;
        Camera camera = Camera.main;

        resultSize = GetScreenPixelSize(root, camera);
    
        return resultSize;
    }

    /// <summary>
    /// получает размер игрового объекта в пикселях относительно заданной камеры
    /// </summary>
    /// <param name="root">объект и его дочерние объекты должны иметь Renderer, иначе метод возвращает Vector2.zero</param>
    /// <param name="camera"> Camera active</param>
    /// <returns>размер данного objectа в пикселях (с учетом разрешения приложения)</returns>
    private static Vector2 GetScreenPixelSize(GameObject root, Camera camera)
    {
        // Recursion goes as deep as the hierarchy. With no Renderer anywhere the result is zero.
        if (root == null) return Vector2.zero;

        Vector2 size = Vector2.zero;
    
        Transform child = null;
        for (int i = 0, len = root.transform.childCount; i < len; i++)
        {
            child = root.transform.GetChild(i);
            if (child != null)
            {
                size += GetScreenPixelSize(child.gameObject, camera);
            }
        }

        Renderer renderer = root.GetComponent<Renderer>();
        if (renderer != null)
        {
            size += GetScreenPixelSize(renderer.bounds, camera);
        }

        return size;
    }

    /// <summary>
    /// The y flip moves points but keeps distances, so sizes taken from differences are unaffected.
    /// Camera.main must exist when no camera is passed.
    /// </summary>
    private static Vector2 ScreenPoint(Vector3 world, Camera camera = null)
    {
        if(camera == null)
            camera = Camera.main;

        Vector2 screen = camera.WorldToScreenPoint (world);
        // Flip y-axis
        screen.y = Screen.height - screen.y;
        return screen;
    }
}
