/*
 * Global, mutable game settings shared by every scene as static fields. They keep their values
 * across scene loads until something changes them or the app restarts.
 */
using UnityEngine;

public static class GameProperties {
	public static int tournamentStage = 0;
	public static string previousLevel;
	
	/// <summary>
	/// OptionsScript compares this value with "tournament", "5on5", "arcade" and "practice".
	/// </summary>
	public static string gameMode = "arcade";
	public static string playMode = "freekick";  //(penalty/freekick)
	public static string locationType = "indoor"; // (indoor/outdoor)
	public static string location = "Futsal06Night"; 
	
	public static string team = "Brazil";
	public static string opposingTeam = "Germany";
 
    public static bool isChoosingOpponent = false;

    public static float MusicVolume = 0.5f;
    public static float SoundVolume = 1.0f;
    public static int BallNumber = 4;
}
