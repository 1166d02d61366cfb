/*
 * Routes game requests either to native iOS entry points (the underscore-prefixed statics) or to
 * fallbacks: Persist's Android storage calls, the in-Unity UIAdapter or GameManager, or fixed
 * default values. UseIOSPlugins makes that choice on every call. Shared static state is the saved
 * time scale for pause and resume, plus two one-shot flags. These flags make the move of unlocked
 * locations and of level/XP from PlayerPrefs to native storage run at most once per process, on
 * the first iOS query of either. LoadScene turns Location, character and tournament objects into
 * the flat arguments the native scene call takes.
 */
using System;
using UnityEngine;

public class Bridge
{
    /// <summary>
    /// Time scale saved by Pause on the non-iOS path and put back by ResumeAPausedGame. It starts
    /// at 0, so resuming without an earlier non-iOS Pause sets the time scale to 0.
    /// </summary>
    private static float pausedTimeScale = 0;
    
    /// <summary>
    /// PlayerPrefs key whose unset value 0 means the location move in IsLocationUnlocked has not
    /// run yet; it is set to 1 once it has.
    /// </summary>
    private static String HaveMovedLocStorageFromUnityToCloudKey = "HaveMovedLocStorageFromUnityToCloudKey";
    /// <summary>
    /// PlayerPrefs key guarding the level/XP move in UpdateLevelXPPersistenceIfNeeded, with the
    /// same meanings: 0 means not yet run, 1 means done.
    /// </summary>
    private static String HaveMovedLevelXPToCloudKey = "HaveMovedLevelXPToCloudKey";


    
    // if summaryCharCode is null, that means there is no summary character
    private static void _LoadScene(String locCode,
        String locName,
        int yourLevel,
        int yourXP,
        int addedXP,
        int totalXPToLevelUp,
        bool didYouWin,
        String summaryCharCode,
        String summaryCharFullName,
        String summaryCharFirstName,
        int summaryCharLevel,
        String summaryCharSays,
        String reqCharCode,
        String reqCharFullName,
        String reqCharFirstName,
        int reqCharLevel,
        String reqCharSays,
        int numButtons,
        String[] buttonLabels,
        String[] buttonLocations,
        int numTennisBucks,
        int stackLevel,
        int fingerPointingIndex,
        bool skipUnityPause,
        bool skipTransition,
        String tourneyName,
        String tourneyCode,
        String bracketLevel,
        bool isTourneyOver,
        String recommendedTournamentLocCode,
        int[] trophyCounts)
    {}

    private static void _CourtIsReady() {}

    /// <summary>
    /// Takes subMsg, which the non-iOS path of ShowScoreboard does not pass on to the UIAdapter.
    /// </summary>
    public static void _ShowScoreboard(String msg, String subMsg, String oppCode, String oppName, String oppPoints, String humanPoints, String oppGames, String humanGames, bool needsUpdate) {}

    public static void _ShowInterstitialMessage(String msg) {}

    public static void _UpdateScoreboard(bool isHumanVictory, bool isPointUpdate, bool wasAdNowDeuce, String newVal, String message, String previousOpponentPoints) {}

    public static void _LogGameResult(int humanDidWin, int humanLevel, int computerLevel, int locationCode) {}

    public static void _LogHumanLevelUp(int humanLevel) {}

    private static void _Pause(bool isTourney) {}

    private static void _OfferToBuyMoreFireballs() {}

    public static void _UnlockLocation(String locName) {}

    public static bool _IsLocationUnlocked(String locName) { return false; }

    public static int _HumanLevel() { return 0; }

    public static int _HumanXP() { return 0; }

    public static void _SetHumanLevelAndXP(int level, int xp) {}

    public static bool _HasItem(String itemId) { return false;  }

    public static int _NumberOfOwnedOfItem(String itemId) { return 0; }

    public static void _UseUp(String itemId, int howMany) {}

    public static void _GiveTopspinForFree() {}

    public static bool _IsInDevMode() { return false;  }

    public static int _CurrencyCount() { return 0; }

    public static int _GrindCurrencyCount() { return 0; }

    public static void _AddGrindCurrency(int amount) {}
    
    public static void _FloatingBuckGotByHuman() {}
    
    public static void _FloatingBuckAppear() {}

    public static void _PlayCheer() {}
    
    public static bool _IsiPad() {return false;}
    
    public static float _FloatValueForAB(String featureCode) { return 0f; }
    
    public static String _VariantForAB(String featureCode) { return "hi"; }

    public static void _ShowGetReadyPopup(String introLabelOverride) {}
    
    public static bool _HasEverBoughtAFireball() {return false;}

    /// <summary>
    /// Fills the caller's array in place rather than returning a new one; Trophies hands it a
    /// zeroed six-element array.
    /// </summary>
    public static void _UpdateTheseTrophiesByLocation(int[] emptyTrophiesByLoc) {}

    public static void _AwardTrophyAtLocation(String locCode) {}
    public static int _HighestTrophyEarnedAtLocationCode(String locCode) {return 0;}

    public static bool _HasLiveSpecialEvent(String locCode) {return false;}

    public static String _LiveEventTournamentCode() {return null;}

    public static String _BossCodeForSpecialEvent() {return null;}

    public static String _SpecialEventName(String eventCode) {return null;}

    public static void _AwardCommemorativeBall(String eventCode) {}

    public static string _SpecialEventLocationCode(String eventCode) {return null;}

    public static void _PostNotificationToJumpToSpecialEvent() {}

    public static void _SetSpecialEventVictory(String specialEventCode) {}

    
    
    public static int _BallColor1(String locCode) { return 0; }
    
    public static int _BallColor2(String locCode) { return 0; }

    /// <summary>
    /// SpecialEventRegularOpponentCodes splits this result on commas; an empty string splits into a
    /// list holding one empty code.
    /// </summary>
    public static String _SpecialEventRegularOpponentCodesCommaSeparated(String eventCode) { return String.Empty; }

    public static void _reportAchievement(String identifier, float percent) {}
    public static void _resetAchievements() {}

    public static int _NumCommemorativeBallsOwned() {return 0;}
        
    public static String _BossCodeForSpecialEvent(String eventCode) 
    {return String.Empty;}
    

    // C# to C# calls


    public static bool UseIOSPlugins()
    {
        // True only for the iPhone player with GameManager.useUniversalInterfaceForIPhone off.
        // With that flag on, an iPhone build takes the same fallback paths as other platforms.
        return Application.platform == RuntimePlatform.IPhonePlayer &&
        !GameManager.useUniversalInterfaceForIPhone;
    }


    public static void ShowGetReadyPopup()
    {
        // Does nothing off iOS. On iOS the label is null unless the current location is a
        // tournament; then it is the tracker's RoundLabel, followed by " • " and the tournament
        // name when that name is not null.
        if (UseIOSPlugins()) {
            // fire off a notification so metal can pop up the scoreboard question before COURT IS READY
            String roundLabel = null;
            Location loc = TennisLib.GameManager().rpg.currentLocation;
            if (loc != null && loc.IsATournament()) {
                Tournament tourney = (Tournament)loc;
                TournamentTracker tracker = new TournamentTracker(tourney);                
                roundLabel = tracker.RoundLabel();
                if (tourney.name != null) {
                    roundLabel = roundLabel + " • " + tourney.name;
                }
            }
            _ShowGetReadyPopup(roundLabel);
        }
    }
    
    /// <summary>
    /// Has an effect only on iOS. It collects every value the native scene needs into locals and
    /// then makes one _LoadScene call.
    /// </summary>
    public static void LoadScene(Location loc, int yourLevelBeforeAddingAnyXP, int yourXPBeforeAddingAnyXP, int addedXP, int totalXPToLevelUp, bool didYouWin, RenderedCharacter summaryCharacter, RenderedCharacter requestCharacter, int numTennisBucksAwarded, int stackLevel, int fingerPointingIndex, bool skipUnityPause, bool skipTransition, Tournament finalTournamentObject, String recommendedTournamentLocCode)
    {
        if (UseIOSPlugins())
        {
            // These null and 0 defaults are what the native side receives when no summary
            // character is given; the request-character block below works the same way.
            String summaryCharCode = null;
            String summaryCharFullName = null;
            String summaryCharFirstName = null;
            int summaryCharLevel = 0;
            String summaryCharSays = null;
            if (summaryCharacter != null) {
                summaryCharCode = summaryCharacter.character.code;
                summaryCharFullName = summaryCharacter.character.fullName;
                summaryCharFirstName = summaryCharacter.character.firstName;
                summaryCharLevel = summaryCharacter.character.Level();
                summaryCharSays = summaryCharacter.says;
            }
            String reqCharCode = null;
            String reqCharFullName = null;
            String reqCharFirstName = null;
            int reqCharLevel = 0;
            String reqCharSays = null;
            if (requestCharacter != null) {
                reqCharCode = requestCharacter.character.code;
                reqCharFullName = requestCharacter.character.fullName;
                reqCharFirstName = requestCharacter.character.firstName;
                reqCharLevel = requestCharacter.character.Level();
                reqCharSays = requestCharacter.says;
            }
            
            // Trophy counts are read before any award and read again after a win below, so the
            // scene gets the counts that include a newly won trophy.
            int[] trophyCounts = Trophies();

            
            String tourneyName = null;
            String tourneyCode = null;
            String bracketLevel = null;
            String locCode = loc.code;
            String locName = loc.name;
            bool isTourneyOver = false;
            
            // While a tournament is still running, the venue's code and name (tourney.location)
            // replace the tournament's own, and bracketLevel carries the current round label.
            if (loc.IsATournament()) {
                Tournament tourney = (Tournament)loc;
                TournamentTracker tracker = new TournamentTracker (tourney);
                tourneyName = tourney.name; 
                tourneyCode = tourney.code; 
                bracketLevel = tracker.RoundLabel(); 
                locCode = tourney.location.code; 
                locName = tourney.location.name;
            } else if (finalTournamentObject != null) {
                tourneyName = finalTournamentObject.name;
                tourneyCode = finalTournamentObject.code;
                isTourneyOver = true; // after a tourney, must use last tourney as passed-in Tournament
                
                if (didYouWin) {
                        if (finalTournamentObject.IsSpecialEvent()) {
                            AwardCommemorativeBall(finalTournamentObject.code);
                        } else {
                            AwardTrophyAtLocation(locCode);
                        }
                        trophyCounts = Trophies();
                }
            }
            
            // Labels and button locations are built from the same action list, and numButtons is
            // that list's Count.
            System.Collections.Generic.List<Action> actionsList = loc.Actions();
            Character character = null;
            if (requestCharacter != null) {
                character = requestCharacter.character;
            }
            String[] buttonLabels = RPG.MakeButtonLabels(actionsList, character, loc);
            String[] buttonLocs = RPG.MakeButtonLocations(actionsList);
            
            _LoadScene(locCode,
                locName,
                yourLevelBeforeAddingAnyXP,
                yourXPBeforeAddingAnyXP,
                addedXP,
                totalXPToLevelUp,
                didYouWin,
                summaryCharCode,
                summaryCharFullName,
                summaryCharFirstName,
                summaryCharLevel,
                summaryCharSays,
                reqCharCode,
                reqCharFullName,
                reqCharFirstName,
                reqCharLevel,
                reqCharSays,
                actionsList.Count, // numButtons,
                buttonLabels,
                buttonLocs,
                numTennisBucksAwarded,
                stackLevel,
                fingerPointingIndex,
                skipUnityPause,
                skipTransition,
                tourneyName,
                tourneyCode,
                bracketLevel,
                isTourneyOver,
                recommendedTournamentLocCode,
                trophyCounts);
        }
    }
    
    public static void CourtIsReady()
    {
        // On iOS the native side is told the court is ready. Otherwise the match starts at once
        // through GameManager.RPGMatchBegin.
        if (UseIOSPlugins() )
        {
            _CourtIsReady();
        } else {
            // old skool Unity 3 hookup
            TennisLib.GameManager().RPGMatchBegin();
        }
    }

    public static void ShowInterstitialMessage(String msg)
    {
        if (UseIOSPlugins() )
        {
            _ShowInterstitialMessage(msg);
        }
    }

    public static void ShowScoreboard(String msg, String subMsg, String oppCode, String oppName, String oppPoints, String humanPoints, String oppGames, String humanGames, bool needsUpdate)
    {
        if (UseIOSPlugins() )
        {
            _ShowScoreboard(msg, subMsg, oppCode, oppName, oppPoints, humanPoints, oppGames, humanGames, needsUpdate);
        } else {
            // old skool Unity 3 hookup
            TennisLib.UIAdapter().ShowScoreboard(msg, oppCode, oppName, oppPoints, humanPoints, oppGames, humanGames, needsUpdate);
        }
    }

    public static void UpdateScoreboard(bool isHumanVictory, bool isPointUpdate, bool wasAdNowDeuce, String newVal, String message, String previousOpponentPoints)
    {
        if (UseIOSPlugins() )
        {
            _UpdateScoreboard(isHumanVictory, isPointUpdate, wasAdNowDeuce, newVal, message, previousOpponentPoints);
        } else {
            // old skool Unity 3 hookup
            TennisLib.UIAdapter().UpdateScoreboard(isHumanVictory, isPointUpdate, wasAdNowDeuce, newVal, message, previousOpponentPoints);
        }
    }


    public static void LogGameResult(int humanDidWin, int humanLevel, int computerLevel, int locationCode)
    {
        if (UseIOSPlugins() )
        {
            _LogGameResult(humanDidWin, humanLevel, computerLevel, locationCode);
        }
    }


    public static void LogHumanLevelUp(int humanLevel)
    {
        if (UseIOSPlugins() )
        {
            _LogHumanLevelUp(humanLevel);
        }
    }

    public static void Pause()
    {
        if (UseIOSPlugins() )
        {
            // The native pause needs to know whether play is inside a tournament, so it is told
            // whether the current location is one. A null location counts as not a tournament.
            bool isTourney = (TennisLib.GameManager().rpg.currentLocation != null &&
                              TennisLib.GameManager().rpg.currentLocation.IsATournament());
        
            _Pause(isTourney);
        } else {
            // old skool Unity 3 hookup
            pausedTimeScale = Time.timeScale > 0 ? Time.timeScale : pausedTimeScale;
            Time.timeScale  = 0;
            TennisLib.UIAdapter().ShowSuperPause(true);
        }
    }
    
    public static void ResumeAPausedGame()
    {
        // Runs on every platform and restores only the time scale saved by the non-iOS Pause.
        Time.timeScale = pausedTimeScale;
    }

    public static void OfferToBuyMoreFireballs()
    {
        if (UseIOSPlugins() ) {
            _OfferToBuyMoreFireballs();
        }
    }

    public static bool HasItem(String itemCode)
    {
        // Every item check below goes through this one method, so each of them gets the same iOS
        // or Android choice.
        return UseIOSPlugins() ? _HasItem(itemCode) : Persist.AndroidHasItem(itemCode);
    }
    
    public static int HumanHitBoostLevel()
    {
        // superHitBoost is checked first, so a player owning both hit items gets level 2;
        // topspinBoost alone gives 1, and neither gives 0.
        return HasItem("superHitBoost") ? 2 :
               HasItem("topspinBoost") ? 1 : 0;
    }

    public static int HumanRunBoostLevel()
    {
        // Same tiering for running: runBoost2 gives 2, runBoost gives 1, and neither gives 0.
        return HasItem("runBoost2") ? 2 :
               HasItem("runBoost") ? 1 : 0;
    }
    
    public static bool HasLobShot()
    {
        return HasItem("lobShot");
    }

    public static bool HasNetBoost()
    {
        return HasItem("netBoost");
    }
    
    public static int NumberOfOwnedOfItem(String itemId)
    {
        if (UseIOSPlugins() ) {
            return _NumberOfOwnedOfItem(itemId);
        } else {
            return Persist.AndroidHowManyOwnedOfItem(itemId);
        }
    }
    
    public static void UseUp(String itemId, int howMany)
    {
        if (UseIOSPlugins() ) {
            _UseUp(itemId, howMany);
        } else {
            // Android storage takes a signed change, so the count is negated. For example, using
            // up 3 records -3.
            Persist.AndroidSetBoughtSomeOf(itemId, -1 * howMany);
        }
    }

    public static void UnlockLocation(String locName)
    {
        if (UseIOSPlugins() ) {
            _UnlockLocation(locName);
        } else {
            Persist.AndroidUnlockLocation(locName);
        }
    }
    
    public static bool IsLocationUnlocked(String locName)
    {
        if (UseIOSPlugins() ) {
            // The flag is set before the move, so the move is tried at most once per process. The
            // PlayerPrefs key then limits it to once per install.
            if (doneWithLocUpdate == false) {
                doneWithLocUpdate = true;
                if (PlayerPrefs.GetInt(HaveMovedLocStorageFromUnityToCloudKey) == 0) {
                    Debug.Log("Upgrading persisted locations to the cloud.");
                    // the user is upgrading from non-unified app store build
                    UnlockLocation("urban");
                    if (PlayerPrefs.GetInt("LLP_park") > 0) {
                        UnlockLocation("park");
                    }
                    if (PlayerPrefs.GetInt("LLP_club") > 0) {
                        UnlockLocation("club");
                    }
                    PlayerPrefs.SetInt(HaveMovedLocStorageFromUnityToCloudKey, 1);
                }
            }
            return _IsLocationUnlocked(locName);
        } else {
            return Persist.AndroidIsLocationUnlocked(locName);
        }
    }

    /// <summary>
    /// Copies the old PlayerPrefs level and XP into native storage once per install. A missing
    /// level reads as 0 and is stored as 1. For example, a stored level 7 with 120 XP is written as
    /// 7/120, and because 7 ≥ 6 topspin is also granted.
    /// </summary>
    private static void UpdateLevelXPPersistenceIfNeeded()
    {
        if (PlayerPrefs.GetInt(HaveMovedLevelXPToCloudKey) == 0) {
            int level = PlayerPrefs.GetInt("HumanLevelKey");
            int xp = PlayerPrefs.GetInt("HumanXPKey");
            if (level == 0) {
                level = 1;
            }
            // Callers reach this only on the iOS path, so SetHumanLevelAndXP writes to native
            // storage here.
            SetHumanLevelAndXP(level, xp);
            PlayerPrefs.SetInt(HaveMovedLevelXPToCloudKey, 1);
            
            if (level >= 6) {
                Debug.Log("giving topspin boost");
                _GiveTopspinForFree();
            }
        }    
    }

    public static int HumanLevel()
    {
        if (UseIOSPlugins() ) {
            // HumanLevel and HumanXP share doneWithLevelXPUpdate, so whichever one is called first
            // does the move, and it happens before any native read.
            if (doneWithLevelXPUpdate == false) {
                doneWithLevelXPUpdate = true;
                UpdateLevelXPPersistenceIfNeeded();
            }        
            return _HumanLevel();        
        } else {
            return Persist.AndroidHumanLevel();
        }
    }
    
    public static int HumanXP()
    {
        if (UseIOSPlugins() ) {
            if (doneWithLevelXPUpdate == false) {
                doneWithLevelXPUpdate = true;
                UpdateLevelXPPersistenceIfNeeded();
            }
            return _HumanXP();
        } else {
            return Persist.AndroidHumanXP();
        }
    }
    
    public static void IncreaseHumanLevelAndResetXP()
    {
        // The level is read through HumanLevel so that any pending move runs first. For example,
        // level 4 becomes 5 with XP reset to 0, and level-up 5 is logged.
        int level = HumanLevel();
        level++;
        SetHumanLevelAndXP(level, 0);
        LogHumanLevelUp(level);
    }
    
    public static void SetHumanLevelAndXP(int level, int xp)
    {
        if (UseIOSPlugins() ) {
            _SetHumanLevelAndXP(level, xp);
        } else {
            Persist.AndroidSetHumanLevelAndXP(level, xp);
        }
    }

    /// <summary>
    /// These are per-process flags that reset on each launch. The PlayerPrefs keys are what stop
    /// the move from repeating across launches.
    /// </summary>
    private static bool doneWithLocUpdate = false;
    private static bool doneWithLevelXPUpdate = false;

    
    public static bool IsInDevMode()
    {
        if (UseIOSPlugins())
        {
            return _IsInDevMode();
        } else { // old skool
            // Off iOS this always reports dev mode.
            return true;
        }
    }
    
    public static int CurrencyCount()
    {
        // Off iOS the currency count is the grind currency count.
        return UseIOSPlugins() ? _CurrencyCount() : GrindCurrencyCount();
    }
    
    public static int GrindCurrencyCount()
    {
        return UseIOSPlugins() ? _GrindCurrencyCount() : Persist.AndroidGetGrindCurrencyCount();
    }
    
    public static void AddGrindCurrency(int amount)
    {
        if (UseIOSPlugins()) {
            _AddGrindCurrency(amount);
        } else {
            Persist.AndroidAddGrindCurrency (amount);
        }
    }

    ///////////////////////////////////////////////////////////////
    
    public static void FloatingBuckAppear()
    {
        if (UseIOSPlugins()) {
            _FloatingBuckAppear();
        }
    }
    
    public static void FloatingBuckGotByHuman()
    {
        if (UseIOSPlugins()) {
            _FloatingBuckGotByHuman();
        }
    }

    public static void PlayCheer()
    {
        if (UseIOSPlugins()) {
            _PlayCheer();
        }
    }
    
    public static bool IsiPad()
    {
        if (UseIOSPlugins()) {
            return _IsiPad();
        } else {
            return false;
        }
    }

    /// <summary>
    /// On iOS the native value is used and defaultVal is ignored; on other platforms defaultVal is
    /// returned.
    /// </summary>
    public static float FloatValueForAB(String featureCode, float defaultVal)
    {
        if (UseIOSPlugins()) {
            return _FloatValueForAB(featureCode);
        } else {
            return defaultVal;
        }
    }

    /// <summary>
    /// Same rule as FloatValueForAB: the native variant on iOS, the caller's default elsewhere.
    /// </summary>
    public static String VariantForAB(String featureCode, String defaultVal)
    {
        if (UseIOSPlugins()) {
            return _VariantForAB(featureCode);
        } else {
            return defaultVal;
        }
    }
    
    public static bool HasEverBoughtAFireball()
    {
        if (UseIOSPlugins()) {
            return _HasEverBoughtAFireball();
        } else {
            // Off iOS this always reports that a fireball has been bought.
            return true;
        }
    }
    
    public static int[] Trophies()
    {
        // The array is zero-filled, so off iOS all six counts are 0.
        int[] trophyCounts = new int[6];
        if (UseIOSPlugins()) {
            _UpdateTheseTrophiesByLocation(trophyCounts);
        }
        return trophyCounts;
    }

    public static void AwardTrophyAtLocation(String locCode)
    {
        if (UseIOSPlugins()) {
            _AwardTrophyAtLocation(locCode);
        }
    }

    public static void AwardCommemorativeBall(String eventCode)
    {
        if (UseIOSPlugins()) {
            _AwardCommemorativeBall(eventCode);
        }
    }
    
    public static int HighestTrophyEarnedAtLocationCode(String locCode)
    {
        if (UseIOSPlugins()) {
            return _HighestTrophyEarnedAtLocationCode(locCode);
        } else {
            return 0;
        }
    }
    
    public static bool HasLiveSpecialEvent(String locCode)
    {
        if (UseIOSPlugins()) {
            return _HasLiveSpecialEvent(locCode);
        } else {
            return false;
        }
    }
    
    public static String LiveEventTournamentCode() 
    {
        if (UseIOSPlugins()) {
            return _LiveEventTournamentCode();
        } else {
            return null;
        }
    }

    public static String BossCodeForSpecialEvent(String eventCode)
    {
        if (UseIOSPlugins()) {
            return _BossCodeForSpecialEvent(eventCode);
        } else {
            return null;
        }
    }
    
    public static String SpecialEventName(String eventCode)
    {
        if (UseIOSPlugins()) {
            return _SpecialEventName(eventCode);
        } else {
            return null;
        }
    }

    public static Location SpecialEventLocation(String eventCode)
    {
        if (UseIOSPlugins()) {
            // Returns null off iOS or when native gives no code; otherwise the location comes from
            // the RPG lookup by that code.
            String locCode = _SpecialEventLocationCode(eventCode);
            if (locCode != null) {
                return TennisLib.GameManager().rpg.LookupLocation(locCode);
            }
        }
        return null;
    }

    public static System.Collections.Generic.List<String> SpecialEventRegularOpponentCodes(String eventCode)
    {
        if (UseIOSPlugins()) {
            String oppCsv = _SpecialEventRegularOpponentCodesCommaSeparated(eventCode);
            // The split does not trim spaces, so "a, b" gives "a" and " b".
            String[] oppCsvSplitted = oppCsv.Split(',');
            System.Collections.Generic.List<String> oppCodes = new System.Collections.Generic.List<String>();
            foreach (String code in oppCsvSplitted) {
                oppCodes.Add(code);
            }
            return oppCodes;
        } else {
            // Off iOS this returns null rather than an empty list, so callers must check for null.
            return null;
        }

    }

    public static int BallColor1(String locCode)
    {
        if (UseIOSPlugins()) {
            return _BallColor1(locCode);
        } else {
            return 0;
        }
    }

    public static int BallColor2(String locCode)
    {
        if (UseIOSPlugins()) {
            return _BallColor2(locCode);
        } else {
            return 0;
        }
    }

    public static void ReportAchievement(String identifier, float percent)
    {
        if (UseIOSPlugins() ) {
            _reportAchievement(identifier, percent);
        }
    }
    
    public static void ResetAchievements()
    {
        if (UseIOSPlugins() ) {
            _resetAchievements();
        }
    }

    public static void PostNotificationToJumpToSpecialEvent()
    {
        if (UseIOSPlugins()) {
            _PostNotificationToJumpToSpecialEvent();
        }
    }

    public static void SetSpecialEventVictory(String specialEventCode)
    {
        if (UseIOSPlugins()) {
            _SetSpecialEventVictory(specialEventCode);
        }
    }

    public static int NumCommemorativeBallsOwned() {
        if (UseIOSPlugins()) {
            return _NumCommemorativeBallsOwned();
        } else {
            return 0;
        }
    }


}
