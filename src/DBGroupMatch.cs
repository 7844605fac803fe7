/// <summary>
/// Plain data holder for a group name, a level, two sides and each side's goals.
/// </summary>
public class DBGroupMatch
{
    public string GroupName { get; set; }
    public int MatchLevel { get; set; }
    public string Side1 { get; set; }
    public string Side2 { get; set; }

    public int Goals1 { get; set; }
    public int Goals2 { get; set; }


}
