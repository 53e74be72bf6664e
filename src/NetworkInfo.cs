/*
 * What this side is in the current game. Player_Network_Setup sets it when the local player
 * starts.
 */
public static class NetworkInfo
{
    /// <summary>
    /// True while this side hosts the game (server and local client), false when it joined one.
    /// </summary>
    public static bool bIsServer;
}
