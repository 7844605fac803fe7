/*
 * Builds, once, a fixed table of eight four-team groups keyed 1 to 8. Each group pairs Team
 * objects, looked up by name in TeamContainer, with a six-game fixture. The static constructor
 * runs on the first use of GroupContainer, and its lookups make TeamContainer initialize before
 * any group is built. Because the Group constructor copies only the list, every Group here stores
 * the very Team objects held in TeamContainer's dictionary, and a change to one shows in both.
 * Group's copy constructor builds new Team instances for callers that need a separate set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each fixture lists six pairs of numbers from 1 to 4, one number for each of a group's four
/// teams. Every unordered pair appears once, so each number is in three games. The six entries form
/// three rounds of two, and each round uses all four numbers once. In Group A, (1,4) and (3,2) come
/// first, then (1,3) and (2,4), then (2,1) and (4,3). Number 1 is listed first in the opening two
/// rounds of every group and second in the last round, for example (3,1) in Group B.
/// </summary>
public static class GroupContainer
{
    /// <summary>
    /// Keys equal each group's mId, 1 for "Group A" through 8 for "Group H", so key 3 gives "Group
    /// C". The readonly modifier stops the field being reassigned, but not the dictionary or its
    /// groups being changed. Because the field is static, adding, removing or editing entries
    /// affects every later reader for the life of the app. Asking the Dictionary indexer for a key
    /// outside 1 to 8 throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<int, Group> mGroupDictionary;


    /// <summary>
    /// C# runs this constructor once, before the first access to mGroupDictionary. If any team name
    /// below is not a key of TeamContainer.mTeamDictionary, the indexer throws. The exception then
    /// surfaces as a TypeInitializationException, and GroupContainer stays unusable for the rest of
    /// the run. The names must therefore match TeamContainer's keys, including the spaces in names
    /// such as "Ivory Coast", "Costa Rica" and "United States".
    /// </summary>
    static GroupContainer()
    {
        // Groups share fixture layouts: A and F use the same six pairs, B, C and G use another, E
        // and H a third, and D has its own. Editing one group's pairs here leaves the others
        // unchanged, because each Group constructor copies its fixture list. The 32 team names are
        // all distinct, so no Team object sits in two groups. The GameProperties defaults "Brazil"
        // and "Germany" fall in Group A and Group G.
        mGroupDictionary = new Dictionary<int, Group>
        {  
            { 1, new Group (1, "Group A", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Brazil"],
                                            TeamContainer.mTeamDictionary["Cameroon"],
                                            TeamContainer.mTeamDictionary["Mexico"],
                                            TeamContainer.mTeamDictionary["Croatia"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(3,2),
                                            new KeyValuePair<int, int>(1,3),
                                            new KeyValuePair<int, int>(2,4),
                                            new KeyValuePair<int, int>(2,1),
                                            new KeyValuePair<int, int>(4,3)
                                        }
                                    ) 
            },
            { 2, new Group (2, "Group B", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Spain"],
                                            TeamContainer.mTeamDictionary["Chile"],
                                            TeamContainer.mTeamDictionary["Australia"],
                                            TeamContainer.mTeamDictionary["Netherlands"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(2,3),
                                            new KeyValuePair<int, int>(1,2),
                                            new KeyValuePair<int, int>(3,4),
                                            new KeyValuePair<int, int>(3,1),
                                            new KeyValuePair<int, int>(4,2)
                                        }
                                    ) 
            },
            { 3, new Group (3, "Group C", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Colombia"],
                                            TeamContainer.mTeamDictionary["Ivory Coast"],
                                            TeamContainer.mTeamDictionary["Japan"],
                                            TeamContainer.mTeamDictionary["Greece"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(2,3),
                                            new KeyValuePair<int, int>(1,2),
                                            new KeyValuePair<int, int>(3,4),
                                            new KeyValuePair<int, int>(3,1),
                                            new KeyValuePair<int, int>(4,2)
                                        }
                                    ) 
            },
            { 4, new Group (4, "Group D", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Uruguay"],
                                            TeamContainer.mTeamDictionary["Italy"],
                                            TeamContainer.mTeamDictionary["Costa Rica"],
                                            TeamContainer.mTeamDictionary["England"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,3),
                                            new KeyValuePair<int, int>(4,2),
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(2,3),
                                            new KeyValuePair<int, int>(2,1),
                                            new KeyValuePair<int, int>(3,4)
                                        }
                                    ) 
            },
            { 5, new Group (5, "Group E", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Switzerland"],
                                            TeamContainer.mTeamDictionary["Ecuador"],
                                            TeamContainer.mTeamDictionary["Honduras"],
                                            TeamContainer.mTeamDictionary["France"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,2),
                                            new KeyValuePair<int, int>(4,3),
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(3,2),
                                            new KeyValuePair<int, int>(3,1),
                                            new KeyValuePair<int, int>(2,4)
                                        }
                                    ) 
            },
            { 6, new Group (6, "Group F", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Argentina"],
                                            TeamContainer.mTeamDictionary["Nigeria"],
                                            TeamContainer.mTeamDictionary["Iran"],
                                            TeamContainer.mTeamDictionary["Bosnia"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(3,2),
                                            new KeyValuePair<int, int>(1,3),
                                            new KeyValuePair<int, int>(2,4),
                                            new KeyValuePair<int, int>(2,1),
                                            new KeyValuePair<int, int>(4,3)
                                        }
                                    ) 
            },
            { 7, new Group (7, "Group G", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Germany"],
                                            TeamContainer.mTeamDictionary["Ghana"],
                                            TeamContainer.mTeamDictionary["United States"],
                                            TeamContainer.mTeamDictionary["Portugal"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(2,3),
                                            new KeyValuePair<int, int>(1,2),
                                            new KeyValuePair<int, int>(3,4),
                                            new KeyValuePair<int, int>(3,1),
                                            new KeyValuePair<int, int>(4,2)
                                        }
                                    ) 
            },
            { 8, new Group (8, "Group H", 
                                        new List<Team>
                                        {
                                            TeamContainer.mTeamDictionary["Belgium"],
                                            TeamContainer.mTeamDictionary["Algeria"],
                                            TeamContainer.mTeamDictionary["South Korea"],
                                            TeamContainer.mTeamDictionary["Russia"]

                                        },
                                        new List<KeyValuePair<int, int>>
                                        {
                                            new KeyValuePair<int, int>(1,2),
                                            new KeyValuePair<int, int>(4,3),
                                            new KeyValuePair<int, int>(1,4),
                                            new KeyValuePair<int, int>(3,2),
                                            new KeyValuePair<int, int>(3,1),
                                            new KeyValuePair<int, int>(2,4)
                                        }
                                    ) 
            }
            
        };

    }
}
