using System.Collections.Generic;

/// <summary>
/// Holds the tournament's team table as static state, built once when the type initializes and
/// shared by every caller.
/// </summary>
public static class TeamContainer
{
    /// <summary>
    /// The key is the country name and always equals that entry's appName, so code holding a Team
    /// can get back to its entry through appName. Lookups use the default string comparer, which is
    /// case-sensitive: "brazil" finds nothing. Use TryGetValue or ContainsKey for names that come
    /// from outside.
    /// </summary>
    public static readonly Dictionary<string, Team> mTeamDictionary = new Dictionary<string, Team>
    {
        { "Brazil", new Team(id : 1, appName : "Brazil", fullName : "BRA", continentId : 1, strength : 95, host : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Spain", new Team(id : 2, appName : "Spain", fullName : "ESP", continentId : 1, strength : 92, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Colombia", new Team(id : 3, appName : "Colombia", fullName : "COL", continentId : 1, strength : 74, host : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Uruguay", new Team(id : 4, appName : "Uruguay", fullName : "URU", continentId : 1, strength : 73, host : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Switzerland", new Team(id : 5, appName : "Switzerland", fullName : "SUI", continentId : 1, strength : 57, host : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Argentina", new Team(id : 6, appName : "Argentina", fullName : "ARG", continentId : 1, strength : 92, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Germany", new Team(id : 7, appName : "Germany", fullName : "GER", continentId : 1, strength : 93, host : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Belgium", new Team(id : 8, appName : "Belgium", fullName : "BEL", continentId : 1, strength : 83, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Cameroon", new Team(id : 9, appName : "Cameroon", fullName : "CMR", continentId : 2, strength : 56, host : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Chile", new Team(id : 10, appName : "Chile", fullName : "CHI", continentId : 2, strength : 74, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Ivory Coast", new Team(id : 11, appName : "Ivory Coast", fullName : "CIV", continentId : 2, strength : 45, host : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Italy", new Team(id : 12, appName : "Italy", fullName : "ITA", continentId : 2, strength : 90, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Ecuador", new Team(id : 13, appName : "Ecuador", fullName : "ECU", continentId : 2, strength : 47, host : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Nigeria", new Team(id : 14, appName : "Nigeria", fullName : "NGA", continentId : 2, strength : 53, host : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Ghana", new Team(id : 15, appName : "Ghana", fullName : "GHA", continentId : 2, strength : 48, host : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Algeria", new Team(id : 16, appName : "Algeria", fullName : "ALG", continentId : 2, strength : 42, host : true, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "South Africa", new Team(id : 17, appName : "South Africa", fullName : "RSA", continentId : 2, strength : 30, host : false, new ContinentForAppearance("Africa", new List<string> {"Black", "SemiBlack"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Mexico", new Team(id : 18, appName : "Mexico", fullName : "MEX", continentId : 3, strength : 54, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Australia", new Team(id : 19, appName : "Australia", fullName : "AUS", continentId : 3, strength : 40, host : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Japan", new Team(id : 20, appName : "Japan", fullName : "JPN", continentId : 3, strength : 57, host : true, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))},

        { "Costa Rica", new Team(id : 21, appName : "Costa Rica", fullName : "CRC", continentId : 3, strength : 42, host : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Honduras", new Team(id : 22, appName : "Honduras", fullName : "HON", continentId : 3, strength : 40, host : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Iran", new Team(id : 23, appName : "Iran", fullName : "IRN", continentId : 3, strength : 57, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "United States", new Team(id : 24, appName : "United States", fullName : "USA", continentId : 3, strength : 56, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "South Korea", new Team(id : 25, appName : "South Korea", fullName : "KOR", continentId : 3, strength : 44, host : true, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "China", new Team(id : 26, appName : "China", fullName : "CHN", continentId : 3, strength : 11, host : false, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))},
        { "Canada", new Team(id : 27, appName : "Canada", fullName : "CAN", continentId : 3, strength : 13, host : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Saudi Arabia", new Team(id : 28, appName : "Saudi Arabia", fullName : "KSA", continentId : 3, strength : 23, host : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Qatar", new Team(id : 29, appName : "Qatar", fullName : "QAT", continentId : 3, strength : 12, host : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "UAE", new Team(id : 30, appName : "UAE", fullName : "UAE", continentId : 3, strength : 10, host : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Croatia", new Team(id : 31, appName : "Croatia", fullName : "CRO", continentId : 4, strength : 55, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Netherlands", new Team(id : 32, appName : "Netherlands", fullName : "NED", continentId : 4, strength : 87, host : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Greece", new Team(id : 33, appName : "Greece", fullName : "GRE", continentId : 4, strength : 44, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "England", new Team(id : 34, appName : "England", fullName : "ENG", continentId : 4, strength : 83, host : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "France", new Team(id : 35, appName : "France", fullName : "FRA", continentId : 4, strength : 82, host : true, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        

        { "Bosnia", new Team(id : 36, appName : "Bosnia", fullName : "BIH", continentId : 4, strength : 43, host : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Portugal", new Team(id : 37, appName : "Portugal", fullName : "POR", continentId : 4, strength : 83, host : true, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Russia", new Team(id : 38, appName : "Russia", fullName : "RUS", continentId : 4, strength : 55, host : true, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Turkey", new Team(id : 39, appName : "Turkey", fullName : "TUR", continentId : 4, strength : 56, host : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Sweden", new Team(id : 40, appName : "Sweden", fullName : "SWE", continentId : 4, strength : 57, host : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Azerbaijan", new Team(id : 41, appName : "Azerbaijan", fullName : "AZE", continentId : 4, strength : 20, host : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Scotland", new Team(id : 42, appName : "Scotland", fullName : "SCO", continentId : 4, strength : 42, host : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Finland", new Team(id : 43, appName : "Finland", fullName : "FIN", continentId : 4, strength : 40, host : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Norway", new Team(id : 44, appName : "Norway", fullName : "NOR", continentId : 4, strength : 47, host : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Denmark", new Team(id : 45, appName : "Denmark", fullName : "DEN", continentId : 4, strength : 46, host : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Czech Rep.", new Team(id : 46, appName : "Czech Rep.", fullName : "CZE", continentId : 4, strength : 43, host : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Ukraine", new Team(id : 47, appName : "Ukraine", fullName : "UKR", continentId : 4, strength : 52, host : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Paraguay", new Team(id : 48, appName : "Paraguay", fullName : "PAR", continentId : 2, strength : 52, host : false, new ContinentForAppearance("Mix", new List<string> {"Black", "SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Slovenia", new Team(id : 49, appName : "Slovenia", fullName : "SVN", continentId : 4, strength : 51, host : false, new ContinentForAppearance("Euro1", new List<string> {"White", "SemiWhite"}, new List<string>{"YellowHair", "BrownHair", "GrayHair"}))},
        { "Romania", new Team(id : 50, appName : "Romania", fullName : "ROU", continentId : 4, strength : 50, host : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},
        { "Serbia", new Team(id : 51, appName : "Serbia", fullName : "SRB", continentId : 4, strength : 50, host : false, new ContinentForAppearance("Euro2", new List<string> {"SemiBlack", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair", "GrayHair"}))},

        { "Thailand", new Team(id : 52, appName : "Thailand", fullName : "THA", continentId : 3, strength : 42, host : false, new ContinentForAppearance("Asia", new List<string> {"White", "SemiWhite"}, new List<string>{"BlackHair", "BrownHair"}))}
    };
}
