/*
 * Builds, once, a fixed sixteen-match knockout bracket as DBKnockOutMatch records, with every goal
 * count starting at 0. Each side is a text label naming where it comes from. Match levels run from
 * 4 to 7; match 15 pairs the two semifinal losers and match 16 the two winners, and both are level
 * 7.
 */
using UnityEngine;
using System.Collections.Generic;

public static class KnockOutMatchContainer
{
    /// <summary>
    /// MatchNumber equals list position plus one, so match n is mKnockOutMatchList[n - 1]. For
    /// example, the Group A winner plays match 1 against the Group B runner-up. It then plays match
    /// 9 against the winner of match 2, then match 13 against the winner of match 11. Round-of-16
    /// ties pair groups A with B, C with D, E with F and G with H.
    /// </summary>
    public static readonly List<DBKnockOutMatch> mKnockOutMatchList;


    static KnockOutMatchContainer()
    {
        mKnockOutMatchList = new List<DBKnockOutMatch> {  
        //List of (matchNumber, matchLevel,  team1, team2, goals1, goals2)
        //Round of 16
            new DBKnockOutMatch(1, 4, "Winner of Group A", "Runner of Group B", 0, 0),
            new DBKnockOutMatch(2, 4, "Winner of Group C", "Runner of Group D", 0, 0),
            new DBKnockOutMatch(3, 4, "Winner of Group B", "Runner of Group A", 0, 0),
            new DBKnockOutMatch(4, 4, "Winner of Group D", "Runner of Group C", 0, 0),
            new DBKnockOutMatch(5, 4, "Winner of Group E", "Runner of Group F", 0, 0),
            new DBKnockOutMatch(6, 4, "Winner of Group G", "Runner of Group H", 0, 0),
            new DBKnockOutMatch(7, 4, "Winner of Group F", "Runner of Group E", 0, 0),
            new DBKnockOutMatch(8, 4, "Winner of Group H", "Runner of Group G", 0, 0),

        //Quarterfinal
            new DBKnockOutMatch(9, 5, "Winner of Match 1", "Winner of Match 2", 0, 0),
            new DBKnockOutMatch(10, 5, "Winner of Match 3", "Winner of Match 4", 0, 0),
            new DBKnockOutMatch(11, 5, "Winner of Match 5", "Winner of Match 6", 0, 0),
            new DBKnockOutMatch(12, 5, "Winner of Match 7", "Winner of Match 8", 0, 0),

        //Semifinal
            new DBKnockOutMatch(13, 6, "Winner of Match 9", "Winner of Match 11", 0, 0),
            new DBKnockOutMatch(14, 6, "Winner of Match 10", "Winner of Match 12", 0, 0),


        //Final
            new DBKnockOutMatch(15, 7, "Loser of Match 13", "Loser of Match 14", 0, 0),
            new DBKnockOutMatch(16, 7, "Winner of Match 13", "Winner of Match 14", 0, 0)
            
        };

    
    }


}
