using UnityEngine;

/// <summary>
/// The start of the game. The scenes, the data assets and the console loop that it hands over to
/// come with the start issue; until then it runs one empty frame of the engine stand-in.
/// </summary>
public static class Launcher
{
    public static void Main(string[] args)
    {
        EngineHost.RunFrames(1);
    }
}
