/*
 * Tracks progress through a four-round tournament. It keeps the current tournament code and the
 * opponent seen in each round in PlayerPrefs, and the round number in a static field shared by
 * every tracker. Constructing a tracker for a different tournament wipes the saved rounds and
 * stores the new code, while SetupCurrentTournamentIfNeeded rebuilds the round count from the
 * saved opponent keys. Rounds 0 to 3 are played in turn and round 4 means over. Each round's
 * opponent is picked from AvailableCharacterCodesForThisRound and recorded with SetSawOpponent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentTracker
{

	private static string RoundOpponentPrefix = "RoundOpponentPrefix";
	private static string CurrentTourneyCodeKey = "CurrentTourneyCode";
	
	private static int StartingRound = 0;
	
	private static int round = StartingRound;
	
	
	public static void SetupCurrentTournamentIfNeeded() {
		string code = CurrentTourneyCode();
		// Needs a stored code and a round 0 opponent, and each later round key found then adds one
		// to round. For example, keys for rounds 0, 1 and 2 add two.
		if( code != null && PlayerPrefs.HasKey(RoundOpponentPrefix + "0") )  {
			for( int i =1; i < 4; i ++) {
				if( PlayerPrefs.HasKey(RoundOpponentPrefix + i ) )  {
					round ++;
				}
			}
		}
	}
	
	public static string CurrentTourneyCode() {
		string s = PlayerPrefs.GetString(CurrentTourneyCodeKey);
		// A missing key reads as an empty string, which is reported as null, meaning no
		// tournament.
		return s.Length == 0 ? null : s;
	}
	
	public static void SetCurrentTourneyCode(string code) {
		PlayerPrefs.SetString(CurrentTourneyCodeKey, code);
		PlayerPrefs.Save();
	}
	
	public static bool HasOngoingTournament() {
		return CurrentTourneyCode() != null;
	}
	
	public static Tournament OngoingTournamentLocation() {
		string code = CurrentTourneyCode();
		if( code == null ) {
			return null;
		}
		return (Tournament) TennisLib.GameManager().rpg.LookupLocation(code);
	}
	
	
	
	private Tournament tournament;
	
	public TournamentTracker(Tournament t) {
		tournament = t;
		string code = CurrentTourneyCode();
		// Saved progress is kept only when this tournament matches the stored code. Otherwise the
		// rounds are cleared and the new code is stored.
		if( tournament.code != code || code == null ) {
			ClearOutCurrentTournament();
			SetCurrentTourneyCode(tournament.code);
		}
	}
	
	
	public int Round() {
		return round;
	}
	
	public bool IsOver() {
		// Rounds run 0 to 3, so this is true at 4, which is reached by SetEndOfTournament or by
		// winning the final.
		return Round() > 3;
	}
	
	public void SetDidWinRound() {
		round ++;
	}

	public void SetEndOfTournament() {
		round = 4;
	}
	
	public static void ClearOutCurrentTournament()
	{
		round = StartingRound;
		for( int r = 0; r < 4; r ++ ) {
			PlayerPrefs.DeleteKey(RoundOpponentPrefix + r);
		}
		PlayerPrefs.DeleteKey(CurrentTourneyCodeKey);
		PlayerPrefs.Save();
	}
	
	
	public string RoundLabel() {
		int r = Round();
		if( r == 0 ) {
			return "Round 1";
		} else if( r == 1 ) {
			return "Round 2";
		} else if( r == 2 ) {
			return "Semi-Finals";
		} else if( r == 3 ) {
			return "Final";
		} else if( r == 4 ) {
			return "Over";
		} else {
			throw new System.Exception("Unexpected round number " + r);
		}
	}
	
	public string OpponentCode() {
		// Fixed codes by round number, independent of the tournament, and any round past 2 gives
		// "preppy".
		int r = Round();
		if( r == 0 ) {
			return "skater";
		} else if( r == 1 ) {
			return "diego";
		} else if( r == 2 ) {
			return "aki";
		} else {
			return "preppy";
		}
	}
	
	public List<string> AvailableCharacterCodesForThisRound() {
		int r = Round();
		string code = PlayerPrefs.GetString(RoundOpponentPrefix + r);
		// An opponent already recorded for this round is returned alone, so reloading mid-round
		// offers the same opponent.
		if( code.Length > 0 ) {
			List<string> fixedResult = new List<string>();
			fixedResult.Add(code);
			return fixedResult;
		}
	
		// The final offers only the boss. Round 0, or a round whose previous opponent was never
		// recorded, offers every regular opponent.
		if( r == 0 || r == 3 || ! PlayerPrefs.HasKey(RoundOpponentPrefix + (r - 1)) ) {
			if( r == 3 ) {
				List<string> finalBossOnly = new List<string>();
				finalBossOnly.Add(tournament.boss);
				return finalBossOnly;
			} else {
				return tournament.regularOpponents;
			}
		}
		
		// Otherwise, regular opponents recorded in earlier rounds are excluded.
		List<string> alreadyPlayed = new List<string>();
		for( int i = 0; i < r; i ++ ) {
			string opp = PlayerPrefs.GetString(RoundOpponentPrefix + i);
			if( opp != null )  {
				alreadyPlayed.Add(opp);
			}
		}
		
		List<string> result = new List<string>();
		foreach( string c in tournament.regularOpponents ) {
			if( ! alreadyPlayed.Contains(c) ) {
				result.Add(c);
			}
		}
		return result;
	}
	
	public void SetSawOpponent(string opp)
	{
		int r = Round();
		// Keyed by the current round, so call this before SetDidWinRound advances round.
		PlayerPrefs.SetString(RoundOpponentPrefix + r, opp);
		PlayerPrefs.Save();
	}

}
