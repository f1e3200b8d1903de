using System;

/// <summary>
/// Goals-panel settings set on GameConfig in the inspector (GameConfig.targetsUI); the code reads
/// none of them.
/// </summary>
[Serializable]
public class TargetUIConfig
{
}
