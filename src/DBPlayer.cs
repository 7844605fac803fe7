/// <summary>
/// Plain data holder for a current team, a tournament stage number and a game type.
/// </summary>
public class DBPlayer
{
    public string CurrentTeam { get; set; }
    public int TournamentStage { get; set; }
    public string GameType { get; set; }


}
