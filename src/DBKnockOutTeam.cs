/// <summary>
/// Plain data holder for a team name with four separate state strings.
/// </summary>
public class DBKnockOutTeam
{
    public string TeamName { get; set; }
    public string State1 { get; set; }
    public string State2 { get; set; }
    public string State3 { get; set; }
    public string State4 { get; set; }


}
