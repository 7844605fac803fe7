/// <summary>
/// Plain data holder for a team's id, its names, its group, its points and its goals scored and
/// conceded.
/// </summary>
public class DBTeam
{
    public int Id { get; set; }
    public string TeamName { get; set; }
    public string TeamShortName { get; set; }

    public string GroupName { get; set; }
    public int Points { get; set; }
    public int GoalsFor { get; set; }
    public int GoalsAgainst { get; set; }

}
