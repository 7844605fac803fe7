/*
 * Holds a fixed table of 52 national teams keyed by country name. Each entry is built as a Team
 * with a sequential id from 1 to 52, a three-letter short name, a seed from 1 to 4, a difficulty
 * from 10 (UAE) up to 95 (Brazil), an official flag and an appearance set. The static initializer
 * builds the whole table once, the first time the class is touched. A duplicate key added here
 * would throw during that initialization, so the mistake surfaces on first use rather than at
 * compile time.
 */
using System.Collections.Generic;

/// <summary>
/// Seeds 1 to 4 hold 8, 10, 14 and 20 teams, yet each seed has exactly eight entries with
/// isOfficial true (ids 1–8, 9–16, 18–25 and 31–38), giving 32 official teams. Paraguay (id 48,
/// seed 2) and Thailand (id 52, seed 3) sit outside their seed's id run. Each appearance label
/// always carries the same skin and hair lists (Africa, for example, pairs Black and SemiBlack with
/// BlackHair and BrownHair), but every entry constructs its own list objects. Readonly fixes only
/// the field reference, so other code can still Add or Remove teams.
/// </summary>
public static class TeamContainer
{
    /// <summary>
    /// The key is the country name and always equals that entry's name, so code holding a Team
    /// can get back to its entry through name. Lookups use the default string comparer, which is
    /// case-sensitive: "brazil" finds nothing. Use TryGetValue or ContainsKey for names that come
    /// from outside.
    /// </summary>
    public static readonly Dictionary<string, Team> mTeamDictionary = new Dictionary<string, Team>
    {
        { "Brazil", new Team(id : 1, name : "Brazil", shortName : "BRA", seed : 1, difficulty : 95, isOfficial : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Spain", new Team(id : 2, name : "Spain", shortName : "ESP", seed : 1, difficulty : 92, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Colombia", new Team(id : 3, name : "Colombia", shortName : "COL", seed : 1, difficulty : 74, isOfficial : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Uruguay", new Team(id : 4, name : "Uruguay", shortName : "URU", seed : 1, difficulty : 73, isOfficial : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Switzerland", new Team(id : 5, name : "Switzerland", shortName : "SUI", seed : 1, difficulty : 57, isOfficial : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Argentina", new Team(id : 6, name : "Argentina", shortName : "ARG", seed : 1, difficulty : 92, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Germany", new Team(id : 7, name : "Germany", shortName : "GER", seed : 1, difficulty : 93, isOfficial : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Belgium", new Team(id : 8, name : "Belgium", shortName : "BEL", seed : 1, difficulty : 83, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Cameroon", new Team(id : 9, name : "Cameroon", shortName : "CMR", seed : 2, difficulty : 56, isOfficial : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Chile", new Team(id : 10, name : "Chile", shortName : "CHI", seed : 2, difficulty : 74, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Ivory Coast", new Team(id : 11, name : "Ivory Coast", shortName : "CIV", seed : 2, difficulty : 45, isOfficial : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Italy", new Team(id : 12, name : "Italy", shortName : "ITA", seed : 2, difficulty : 90, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Ecuador", new Team(id : 13, name : "Ecuador", shortName : "ECU", seed : 2, difficulty : 47, isOfficial : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Nigeria", new Team(id : 14, name : "Nigeria", shortName : "NGA", seed : 2, difficulty : 53, isOfficial : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Ghana", new Team(id : 15, name : "Ghana", shortName : "GHA", seed : 2, difficulty : 48, isOfficial : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Algeria", new Team(id : 16, name : "Algeria", shortName : "ALG", seed : 2, difficulty : 42, isOfficial : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "South Africa", new Team(id : 17, name : "South Africa", shortName : "RSA", seed : 2, difficulty : 30, isOfficial : false, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Mexico", new Team(id : 18, name : "Mexico", shortName : "MEX", seed : 3, difficulty : 54, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Australia", new Team(id : 19, name : "Australia", shortName : "AUS", seed : 3, difficulty : 40, isOfficial : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Japan", new Team(id : 20, name : "Japan", shortName : "JPN", seed : 3, difficulty : 57, isOfficial : true, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Costa Rica", new Team(id : 21, name : "Costa Rica", shortName : "CRC", seed : 3, difficulty : 42, isOfficial : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Honduras", new Team(id : 22, name : "Honduras", shortName : "HON", seed : 3, difficulty : 40, isOfficial : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Iran", new Team(id : 23, name : "Iran", shortName : "IRN", seed : 3, difficulty : 57, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "United States", new Team(id : 24, name : "United States", shortName : "USA", seed : 3, difficulty : 56, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "South Korea", new Team(id : 25, name : "South Korea", shortName : "KOR", seed : 3, difficulty : 44, isOfficial : true, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "China", new Team(id : 26, name : "China", shortName : "CHN", seed : 3, difficulty : 11, isOfficial : false, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Canada", new Team(id : 27, name : "Canada", shortName : "CAN", seed : 3, difficulty : 13, isOfficial : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Saudi Arabia", new Team(id : 28, name : "Saudi Arabia", shortName : "KSA", seed : 3, difficulty : 23, isOfficial : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Qatar", new Team(id : 29, name : "Qatar", shortName : "QAT", seed : 3, difficulty : 12, isOfficial : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "UAE", new Team(id : 30, name : "UAE", shortName : "UAE", seed : 3, difficulty : 10, isOfficial : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Croatia", new Team(id : 31, name : "Croatia", shortName : "CRO", seed : 4, difficulty : 55, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Netherlands", new Team(id : 32, name : "Netherlands", shortName : "NED", seed : 4, difficulty : 87, isOfficial : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Greece", new Team(id : 33, name : "Greece", shortName : "GRE", seed : 4, difficulty : 44, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "England", new Team(id : 34, name : "England", shortName : "ENG", seed : 4, difficulty : 83, isOfficial : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "France", new Team(id : 35, name : "France", shortName : "FRA", seed : 4, difficulty : 82, isOfficial : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        

        { "Bosnia", new Team(id : 36, name : "Bosnia", shortName : "BIH", seed : 4, difficulty : 43, isOfficial : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Portugal", new Team(id : 37, name : "Portugal", shortName : "POR", seed : 4, difficulty : 83, isOfficial : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Russia", new Team(id : 38, name : "Russia", shortName : "RUS", seed : 4, difficulty : 55, isOfficial : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Turkey", new Team(id : 39, name : "Turkey", shortName : "TUR", seed : 4, difficulty : 56, isOfficial : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Sweden", new Team(id : 40, name : "Sweden", shortName : "SWE", seed : 4, difficulty : 57, isOfficial : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Azerbaijan", new Team(id : 41, name : "Azerbaijan", shortName : "AZE", seed : 4, difficulty : 20, isOfficial : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Scotland", new Team(id : 42, name : "Scotland", shortName : "SCO", seed : 4, difficulty : 42, isOfficial : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Finland", new Team(id : 43, name : "Finland", shortName : "FIN", seed : 4, difficulty : 40, isOfficial : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Norway", new Team(id : 44, name : "Norway", shortName : "NOR", seed : 4, difficulty : 47, isOfficial : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Denmark", new Team(id : 45, name : "Denmark", shortName : "DEN", seed : 4, difficulty : 46, isOfficial : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Czech Rep.", new Team(id : 46, name : "Czech Rep.", shortName : "CZE", seed : 4, difficulty : 43, isOfficial : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Ukraine", new Team(id : 47, name : "Ukraine", shortName : "UKR", seed : 4, difficulty : 52, isOfficial : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Paraguay", new Team(id : 48, name : "Paraguay", shortName : "PAR", seed : 2, difficulty : 52, isOfficial : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Slovenia", new Team(id : 49, name : "Slovenia", shortName : "SVN", seed : 4, difficulty : 51, isOfficial : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Romania", new Team(id : 50, name : "Romania", shortName : "ROU", seed : 4, difficulty : 50, isOfficial : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Serbia", new Team(id : 51, name : "Serbia", shortName : "SRB", seed : 4, difficulty : 50, isOfficial : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Thailand", new Team(id : 52, name : "Thailand", shortName : "THA", seed : 3, difficulty : 42, isOfficial : false, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))}
    };
}
