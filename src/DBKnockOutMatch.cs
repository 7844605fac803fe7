/// <summary>
/// Plain data record for one knockout fixture, filled either through the setters or through the
/// six-argument constructor.
/// </summary>
public class DBKnockOutMatch
{
    public int MatchNumber { get; set; }
    public int MatchLevel { get; set; }
    public string Team1 { get; set; }
    public string Team2 { get; set; }

    public int Goals1 { get; set; }
    public int Goals2 { get; set; }

    public DBKnockOutMatch()
    {
    }

    /// <summary>
    /// The arguments are stored one to one, in declaration order.
    /// </summary>
    public DBKnockOutMatch(int matchNumber, int matchLevel, string team1, string team2, int goals1, int goals2)
    {
        MatchNumber = matchNumber;
        MatchLevel = matchLevel;
        Team1 = team1;
        Team2 = team2;
        Goals1 = goals1;
        Goals2 = goals2;

    }
}
