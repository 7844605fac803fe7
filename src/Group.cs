/*
 * A named, numbered group that holds a team list and a fixture of number pairs. It is built either
 * from given lists or as a copy of another Group.
 */
using System.Collections.Generic;

public class Group
{
    public int mId { get; set; }
    public string mName { get; set; }
    public List<Team> mTeams;
    public List<KeyValuePair<int, int>> mFixture;   // for 6 matches

    public Group()
    {
    }

    public Group(int id, string name, List<Team> teams, List<KeyValuePair<int, int>> fixture )
    {
        mId = id;
        mName = name;
        // Only the lists are copied, not the Team objects, so the new group shares those teams
        // with the caller.
        mTeams = new List<Team>(teams);
        mFixture = new List<KeyValuePair<int, int>>(fixture);
    }

    public Group(Group group)
    {
        mId = group.mId;
        mName = group.mName;
        mTeams = new List<Team>();

        foreach (Team team in group.mTeams)
        {
            // Each team is rebuilt through Team's copy constructor, so this copy does not hold the
            // source's Team instances; the fixture pairs are structs and are copied along with the
            // list.
            mTeams.Add(new Team(team));
        }
        mFixture = new List<KeyValuePair<int, int>>(group.mFixture);
        
    }

}
