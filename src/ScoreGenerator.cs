/*
 * Produces a random final score for a match between two named teams. The constructor fills a table
 * of score pairs chosen by GameProperties.playMode. generateScores draws one pair from that table,
 * then uses the two teams' difficulty values, looked up in TeamContainer, to decide which side
 * gets the higher number. The table is built only in the constructor, so a change of play mode
 * takes effect only in a new generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreGenerator {

	/// <summary>
	/// Each pair holds the winner's goals as Key and the loser's as Value. In both tables Key is
	/// larger, so every drawn pair is a decisive result, and repeated entries weight the draw.
	/// </summary>
	List<KeyValuePair<int, int>> mScoresList;

	public ScoreGenerator () {
		mScoresList = new List<KeyValuePair<int, int>> ();
		// The penalty table has 18 entries, so (5, 3), listed three times, is drawn with chance
		// 3/18. A mode other than the two checked leaves the list empty, and generateScores then
		// has no pair to index.
		if(GameProperties.playMode == "penalty") {
			mScoresList.Add (new KeyValuePair<int, int> (3, 0));
			mScoresList.Add (new KeyValuePair<int, int> (3, 0));
			mScoresList.Add (new KeyValuePair<int, int> (4, 1));
			mScoresList.Add (new KeyValuePair<int, int> (3, 1));
			mScoresList.Add (new KeyValuePair<int, int> (3, 1));
			mScoresList.Add (new KeyValuePair<int, int> (4, 2));
			mScoresList.Add (new KeyValuePair<int, int> (4, 2));
			mScoresList.Add (new KeyValuePair<int, int> (5, 3));
			mScoresList.Add (new KeyValuePair<int, int> (5, 3));
			mScoresList.Add (new KeyValuePair<int, int> (5, 3));
			mScoresList.Add (new KeyValuePair<int, int> (3, 2));
			mScoresList.Add (new KeyValuePair<int, int> (3, 2));
			mScoresList.Add (new KeyValuePair<int, int> (4, 3));
			mScoresList.Add (new KeyValuePair<int, int> (4, 3));
			mScoresList.Add (new KeyValuePair<int, int> (5, 4));
			mScoresList.Add (new KeyValuePair<int, int> (6, 5));
			mScoresList.Add (new KeyValuePair<int, int> (7, 6));
			mScoresList.Add (new KeyValuePair<int, int> (8, 7));
		}
		else if(GameProperties.playMode == "freekick") {
			mScoresList.Add (new KeyValuePair<int, int> (1, 0));
			mScoresList.Add (new KeyValuePair<int, int> (1, 0));
			
			mScoresList.Add (new KeyValuePair<int, int> (2, 1));
			mScoresList.Add (new KeyValuePair<int, int> (2, 1));
			mScoresList.Add (new KeyValuePair<int, int> (2, 1));
			mScoresList.Add (new KeyValuePair<int, int> (2, 0));
			mScoresList.Add (new KeyValuePair<int, int> (2, 0));
			mScoresList.Add (new KeyValuePair<int, int> (2, 0));
			
			mScoresList.Add (new KeyValuePair<int, int> (3, 0));
			mScoresList.Add (new KeyValuePair<int, int> (3, 0));
			mScoresList.Add (new KeyValuePair<int, int> (4, 1));
			mScoresList.Add (new KeyValuePair<int, int> (3, 1));
			mScoresList.Add (new KeyValuePair<int, int> (3, 1));
			mScoresList.Add (new KeyValuePair<int, int> (4, 2));
			mScoresList.Add (new KeyValuePair<int, int> (5, 3));
			mScoresList.Add (new KeyValuePair<int, int> (3, 2));
			mScoresList.Add (new KeyValuePair<int, int> (4, 3));
		}
	}
	#region Public Methods
	public KeyValuePair<int, int> generateScores(string team1, string team2) {
		KeyValuePair<int, int> finalScore = new KeyValuePair<int, int>(0, 0);
		Team t1 = TeamContainer.mTeamDictionary[team1];
		Team t2 = TeamContainer.mTeamDictionary[team2];

		KeyValuePair<int, int> rndScore = mScoresList[UnityEngine.Random.Range(0, mScoresList.Count)];

		// Integer Range excludes the upper bound. With difficulties 3 and 2 the roll is 0 to 4,
		// and team1 wins on 0, 1 or 2: each team wins with the weight of its difficulty.
		int diceRoll = UnityEngine.Random.Range(0, t1.mDifficulty + t2.mDifficulty);

		if(diceRoll < t1.mDifficulty) {
			finalScore = rndScore;
		}
		else {
			// Swapping the pair gives the higher count to team2, so (4, 1) becomes a 1 to 4
			// result.
			finalScore = new KeyValuePair<int, int> (rndScore.Value, rndScore.Key);
		}

		return finalScore;
	}
	#endregion
}
