/*
 * Named colour strings shared as read-only statics; Oran holds the same string as RED.
 */
namespace com.nova.core.gameEngine.gameObjects.common
{
    class Color
    {
        public static readonly string RED = "red";
        public static readonly string BLUE = "blue";

        public static readonly string Oran = Color.RED;

    }
}
