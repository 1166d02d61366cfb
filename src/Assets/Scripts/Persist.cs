/*
 * Stores game progress in Unity PlayerPrefs through static methods, each reading or writing keys
 * built from a fixed prefix plus a character, location, side or item code. Keys absent from
 * PlayerPrefs read back as 0 or an empty string, so counters start from zero and flags read false
 * until set. Match score keys for the top and bottom sides stay until WipeMatchData removes them,
 * and their presence is what marks a match as in progress. A six-slot ring of set results gives a
 * recent-form score. The Android group keeps level, XP, item counts, currency and unlocked
 * locations, and each of its writes saves at once.
 */
using UnityEngine;

public class Persist
{

	private static string StartedGameKey = "StartedGameKey";

	private static string NumMatchesKey = "NumMatchesKey";
	private static string MetPrefix = "MP_";
	private static string VictoryPrefix = "VP_";
	private static string CharacterRotationPrefix = "CRP_";
	private static string CharacterAtLocationPrefix = "CAL_";
	private static string LastLocationKey = "LastLocationKey";
	private static string LastCharacterCodeKey = "LastCharacterCodeKey";
	
	private static string StoredPointsPrefix = "StoredPointsPrefix_";

	private static string StoredGamesPrefix = "StoredGamesPrefix_";


	private static string TBCollectedThisMatchKey = "TBCollectedThisMatchKey_";
	
	public static bool HasStartedAGameEver() {
		// True once the flag is written, or for a player already past level 1 even if the flag
		// never was.
		return PlayerPrefs.HasKey( StartedGameKey ) || TennisLib.Human().Level() > 1;
	}

	public static void SetHasStartedAGame() {
		if( !HasStartedAGameEver() ) {
			PlayerPrefs.SetInt(StartedGameKey, 1);
		}
	}

	public static int NumMatchesPlayed() {
		return PlayerPrefs.GetInt(NumMatchesKey);
	}

	public static void PlayedAMatch() {
		// A missing key reads as 0, so the first call stores 1.
		PlayerPrefs.SetInt(NumMatchesKey, 1 + NumMatchesPlayed());
	}

	public static int WhichLevelWasThisCharacterSeenAtLast(string charCode) {
		return PlayerPrefs.GetInt(MetPrefix + charCode);
	}

	public static void  SetLastMatchLocation(string locCode)
	{
		PlayerPrefs.SetString(LastLocationKey, locCode);
	}

	public static string LastMatchLocation()
	{
		return PlayerPrefs.GetString(LastLocationKey);
	}

	public static string LastCharacterCode()
	{
		return PlayerPrefs.GetString(LastCharacterCodeKey);
	}
	
	public static void Meet(NPC character, Location location)
	{
		// Records three things: the last character met, that character's level at this meeting
		// (read back by WhichLevelWasThisCharacterSeenAtLast), and a flag for the character and
		// location pair that HasSeenCharacterAtLocation checks.
		PlayerPrefs.SetString(LastCharacterCodeKey, character.code);
		PlayerPrefs.SetInt (MetPrefix + character.code, character.Level());
		PlayerPrefs.SetInt (CharacterAtLocationPrefix + character.code + location.code, 1);
	}

	public static bool HasSeenCharacterAtLocation(string characterCode, string locCode)
	{
		return PlayerPrefs.GetInt( CharacterAtLocationPrefix + characterCode + locCode ) == 1;
	}

	public static int NumVictoriesAgainst(string characterCode)
	{
		return PlayerPrefs.GetInt(VictoryPrefix + characterCode);
	}
	
	public static void AddVictoryAgainst(NPC character) {
		PlayerPrefs.SetInt(VictoryPrefix + character.code, 1 + NumVictoriesAgainst(character.code));
	}

	public static int ReadCharacterIndexAtLocationAndUpdate( Location loc, int numCharactersAtLocation ) {
		// Round-robin pointer per location: returns the stored index and advances it modulo the
		// count. For example, with 3 characters a stored 2 is returned and 0 is stored for next
		// time.
		string key = CharacterRotationPrefix + loc.code;
		int idx = PlayerPrefs.GetInt( key );
		PlayerPrefs.SetInt( key, (idx + 1) % numCharactersAtLocation );
		return idx;
	}

	public static void SetNextCharacterToSeeAtLocation(string charCode, Location loc) {
		// Points the rotation at a chosen character so the next
		// ReadCharacterIndexAtLocationAndUpdate returns it. A code not found at the location
		// (index below 0) leaves the rotation unchanged.
		int idx = loc.IndexOfCharacterCode(charCode);
		if( idx >= 0 ) {
			string key = CharacterRotationPrefix + loc.code;
			PlayerPrefs.SetInt( key, idx );
		}
	}

	public static void PersistPointsInMatch( bool isTop, Points points ) {
		// Points is stored as its integer value and cast back in LoadPointsInMatch, with separate
		// keys for the top and bottom sides.
		PlayerPrefs.SetInt( ""+StoredPointsPrefix+(isTop?"top":"bot"), (int) points );
	}

	public static void PersistGamesInMatch( bool isTop, int games ) {
		PlayerPrefs.SetInt( StoredGamesPrefix + (isTop?"top":"bot"), games);
	}

	public static Points LoadPointsInMatch( bool toTop ) {
		return (Points) PlayerPrefs.GetInt( StoredPointsPrefix + (toTop ? "top" : "bot") );
	}

	public static int LoadGamesInMatch( bool toTop ) {
		return PlayerPrefs.GetInt(StoredGamesPrefix + (toTop ? "top" : "bot"));
	}

	public static bool ThereIsAMatchGoingOn() {
		// Only the top points key is checked, so a match counts as ongoing from the first
		// PersistPointsInMatch for the top side until WipeMatchData.
		return PlayerPrefs.HasKey(StoredPointsPrefix + "top");
	}

	public static void WipeMatchData() {
		PlayerPrefs.DeleteKey(StoredPointsPrefix + "top");
		PlayerPrefs.DeleteKey(StoredPointsPrefix + "bot");

		PlayerPrefs.DeleteKey(StoredGamesPrefix + "top");
		PlayerPrefs.DeleteKey(StoredGamesPrefix + "bot");


		// Also drops the in-memory state of the current match when it is a ScoredMatchWithHuman,
		// so the stored and in-memory score are cleared together.
		Game game = TennisLib.GameManager().GetGame();
		if( game != null && game is ScoredMatchWithHuman ) {
			ScoredMatchWithHuman match = (ScoredMatchWithHuman) game;
			if( match.state != null ) {
				match.state = null;
			}
		}

		ResetHumanCollectedTennisBucks();

		PlayerPrefs.Save();
	}

	public static int GetHumanCollectedTennisBucks() {
		return PlayerPrefs.GetInt(TBCollectedThisMatchKey);
	}

	public static void SetHumanCollectedTennisBucks(int n) {
		// Adds n to the running total rather than replacing it, and ignores zero or negative
		// values.
		if( n > 0 ) {
			int total = PlayerPrefs.GetInt(TBCollectedThisMatchKey);
			PlayerPrefs.SetInt(TBCollectedThisMatchKey, total+n);
		}
	}

	public static void ResetHumanCollectedTennisBucks() {
		PlayerPrefs.DeleteKey(TBCollectedThisMatchKey);
	}


	
	/// <summary>
	/// Ring buffer of the last maxWinLoss set results. Slots winLoss1 to winLoss6 hold 1 for a win,
	/// -1 for a loss and 0 when empty, and winLossIdx is the next slot to write.
	/// </summary>
	private static string WinLossIndexKey = "winLossIdx";
	private static string WinLossKey = "winLoss";
	private static int maxWinLoss = 6;




	public static float WinLossScore()
	{
		if( !PlayerPrefs.HasKey(WinLossIndexKey) ) {
			// Haven't played any sets since this stat was added, initialize it to 50%
			PlayerPrefs.SetInt(WinLossIndexKey, 1);
			for( int i = 1; i <= maxWinLoss; i ++ ) {
				PlayerPrefs.SetInt(WinLossKey + i, 0);
			}
			PlayerPrefs.Save();
		}
		float total = 0f;
		// Averages the six slots, so the score lies between -1 and 1. For example, four wins and
		// two losses give (4 - 2) / 6 = 0.33.
		for( int i = 1; i <= maxWinLoss; i ++ ) {
			total += PlayerPrefs.GetInt(WinLossKey + i);
		}
		return total / maxWinLoss;
	}
	
	public static void RecordWinLossIsWin(bool isWin)
	{
		// Called for its side effect of creating the index and slots when absent, so idx below is
		// at least 1 and within the ring.
		WinLossScore();
		int idx = PlayerPrefs.GetInt(WinLossIndexKey);
		// Writes the current slot, then advances, wrapping from 6 back to 1 so the oldest result
		// is overwritten next.
		int nuIdx = idx + 1;
		if( nuIdx > maxWinLoss ) {
			nuIdx = 1;
		}
		PlayerPrefs.SetInt(WinLossIndexKey, nuIdx);
		PlayerPrefs.SetInt(WinLossKey+idx, isWin ? 1 : -1);
		PlayerPrefs.Save();
	}
	
	
	
	// Android storage of state in the RPG
	
	private static string AndroidHumanLevelKey = "AndroidHumanLevelKey";
	private static string AndroidHumanXPKey = "AndroidHumanXPKey";
	private static string AndroidHasItemPrefix = "AndroidHasItemPrefix";
	private static string AndroidGrindCurrencyKey = "AndroidGrindCurrencyKey";
	private static string AndroidLocationUnlockedPrefix = "AndroidLocationUnlockedPrefix";
		
		
	public static void AndroidSetHumanLevelAndXP(int level, int xp)
	{
		PlayerPrefs.SetInt(AndroidHumanLevelKey, level);
		PlayerPrefs.SetInt(AndroidHumanXPKey, xp);
		PlayerPrefs.Save();
	}
	
	public static int AndroidHumanLevel()
	{
		// A missing key reads as 0, which is raised to the minimum level of 1.
		int level = PlayerPrefs.GetInt(AndroidHumanLevelKey);
		if( level < 1 ) {
			level = 1;
		}
		return level;
	}
	
	public static int AndroidHumanXP()
	{
		int xp = PlayerPrefs.GetInt(AndroidHumanXPKey);
		if( xp < 0 ) {
			xp = 0;
		}
		return xp;
	}
	
	public static void AndroidSetHasItem(string itemCode)
	{
		// Shares its key with the purchase count, so this sets the count to 1. AndroidHasItem is
		// true for any count above 0.
		PlayerPrefs.SetInt(AndroidHasItemPrefix + itemCode, 1);
		PlayerPrefs.Save();
	}
	
	public static bool AndroidHasItem(string itemCode)
	{
		return PlayerPrefs.GetInt(AndroidHasItemPrefix + itemCode) > 0;
	}
	
	public static void AndroidSetBoughtSomeOf(string itemCode, int numberBought)
	{
		// Adds to the count kept under the same key that AndroidHasItem and
		// AndroidHowManyOwnedOfItem read.
		int oldNum = PlayerPrefs.GetInt(AndroidHasItemPrefix + itemCode);
		PlayerPrefs.SetInt(AndroidHasItemPrefix + itemCode, oldNum + numberBought);
		PlayerPrefs.Save();
	}
	
	public static int AndroidHowManyOwnedOfItem(string itemCode)
	{
		return PlayerPrefs.GetInt(AndroidHasItemPrefix + itemCode);
	}
	
	public static void AndroidAddGrindCurrency(int amountToAdd)
	{
		int prev = PlayerPrefs.GetInt(AndroidGrindCurrencyKey);
		PlayerPrefs.SetInt(AndroidGrindCurrencyKey, prev + amountToAdd);
		PlayerPrefs.Save();
	}
	
	public static int AndroidGetGrindCurrencyCount()
	{
		return PlayerPrefs.GetInt(AndroidGrindCurrencyKey);
	}
	
	public static bool AndroidIsLocationUnlocked(string locCode)
	{
		// The "urban" location counts as unlocked without a stored flag.
		return locCode == "urban" || PlayerPrefs.GetInt(AndroidLocationUnlockedPrefix + locCode) > 0;
	}
	
	public static void AndroidUnlockLocation(string locCode)
	{
		PlayerPrefs.SetInt(AndroidLocationUnlockedPrefix + locCode, 1);
		PlayerPrefs.Save();
	}
	
}
