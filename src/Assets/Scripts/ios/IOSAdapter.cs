using UnityEngine;

/// <summary>
/// iOS UIAdapter. Most overrides are empty, so these calls have no effect here beyond logging.
/// </summary>
class IOSAdapter : UIAdapter {

    public override void SetupSceneAfterLoad(){
    }

    /// <summary>
    /// Forwards every argument unchanged to Bridge.LoadScene. The order must match that call.
    /// </summary>
    public void PaintUI (
    Location loc,
    int yourLevelBeforeAddingAnyXP, // used in court location
    int yourXPBeforeAddingAnyXP,  // used in court location

    int addedXP, // we will show a count up to it
    int totalXPToLevelUp, // we will count up to this and possibly show a win bar
    bool didYouWin, // we will do a win dance if true

    RenderedCharacter summaryCharacter,  // passed in from C#; render this player on the stage



    RenderedCharacter requestCharacter,  // information about the next character if the player clicks to advance

    int numTennisBucksAwarded, // this is instead of scoring events; simple way to show a character count and network for true number
    int stackLevel,

    int fingerPointingIndex, // may in fact need to be handled with arrays on the objective c (IOS) side
    bool skipUnityPause, // this method is much more inspecific than it needs to be

    bool skipTransition, // skip transition, i.e. fading into and out of unity
    Tournament finalTournamentObject,
    // mostly used for progression; recommended means they didn't win the tournament level
    string recommendedTournamentLocCode
    ) {
        Bridge.LoadScene(loc, yourLevelBeforeAddingAnyXP, yourXPBeforeAddingAnyXP, addedXP, totalXPToLevelUp, didYouWin, summaryCharacter, requestCharacter, numTennisBucksAwarded, stackLevel, fingerPointingIndex, skipUnityPause, skipTransition, finalTournamentObject, recommendedTournamentLocCode);
    }

     public override void PaintMenuAtApartment(){
        Debug.Log("paint apt");
        // this will make the HUDManager go from '' to apartment
     }

     public override void PaintMenuAtCityCourt(){
     }

     /// <summary>
     /// Only logs the location. The other arguments are ignored.
     /// </summary>
     public override void PaintCourtLocationSummary(Location loc, bool didHumanWin, RenderedCharacter summaryCharacter, int yourLevelBeforeAddingAnyXP, int yourXPBeforeAddingAnyXP, int addedXP, int totalXPToLevelUp){
        Debug.Log("paint summary of " + loc);
     }

     public override void ShowSuperPause(bool showQuitMatchButton){
     }

     public override void ShowScoreboard(string msg, string oppCode, string oppName, string oppPoints, string humanPoints, string oppGames, string humanGames, bool needsUpdate){
     }

     public override void UpdateScoreboard(bool isHumanVictory, bool isPointUpdate, bool wasAdNowDeuce, string newVal, string message, string previousOpponentPoints){
     }
}
