/*
 * Holds the engine field in a static slot that Initialize replaces; IncludeDll.CreateField
 * installs a new holder on each field creation.
 */
using com.nova.core.gameEngine.events.field;

public class NovaDllData
{
    com.nova.core.gameEngine.field.Field f;

    public static NovaDllData data { get; private set; }

    public com.nova.core.gameEngine.field.Field field
    {
        get { return f; }
        set { f = value; }
    }
    
    public static void Initialize(NovaDllData data)
    {
        NovaDllData.data = data;
    }    
}
