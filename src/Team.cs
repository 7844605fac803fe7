/*
 * Holds plain data for a team and for the appearance options of its continent. ScoreGenerator
 * reads mDifficulty as the team's weight in the win roll.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContinentForAppearance
{
    public List<string> BodyColor = new List<string>();
    public List<string> HairColor = new List<string>();
    public string ContinentName = string.Empty;

    public ContinentForAppearance()
    {
        
    }

    /// <summary>
    /// The lists are stored by reference, so later changes to the caller's lists show up here.
    /// </summary>
    public ContinentForAppearance(string _ContinentName, List<string> _BodyColor, List<string> _HairColor)
    {
        ContinentName = _ContinentName;
        BodyColor = _BodyColor;
        HairColor = _HairColor;
    }
}

public class Team {

	public ContinentForAppearance mContinentForAppearance;

	public Team() {

	}

	public Team(int id, string name, string shortName, int seed, int difficulty, bool isOfficial, ContinentForAppearance continentForAppearance = null) {
		mId = id;
		mName = name;
		mShortName = shortName;
		mSeed = seed;
		mDifficulty = difficulty;
		mIsOfficial = isOfficial;
        mContinentForAppearance = continentForAppearance;
	}

	/// <summary>
	/// Copies the six properties of the given team.
	/// </summary>
	public Team(Team team) {
		mId = team.mId;
		mName = team.mName;
		mShortName = team.mShortName;
		mSeed = team.mSeed;
		mDifficulty = team.mDifficulty;
		mIsOfficial = team.mIsOfficial;
	}

	// ------ Properties

	public int mId { get; set; }
	public string mName { get; set; }
	public string mShortName { get; set; }
	public int mSeed { get; set; }
	/// <summary>
	/// ScoreGenerator uses this as a relative weight. A team with difficulty 3 against one with
	/// difficulty 1 wins three rolls in four.
	/// </summary>
	public int mDifficulty { get; set; }
	public bool mIsOfficial { get; set; }

}
