using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RenderedCharacter {
	public Character character;
	public string says;
}

/// <summary>
/// Menu of the UniversalUI scene. Each load of that scene makes a new instance, so state that must
/// outlive a load is kept in static fields.
/// </summary>
public class UniversalUIScript : MonoBehaviour {
	//Temp for UI Prototype
	public UILabel playEnemy;
	public UILabel nameEnemy;
	public UILabel levelEnemy;
	
	public UILabel uiLocation;
	/// <summary>
	/// Overwritten in Awake from Bridge; 70 matters only before Awake runs.
	/// </summary>
	public int bucks = 70;
		
	public GameObject levelUpUI;
	public UILabel levelUpUIText;
	public UILabel levelUpMoneyText;
	
	public UILabel result;
	public UILabel exp;
	public float exPoint; //Amount of XP to be added from the previous match
	public float experience; //Initial amount of XP before the previous match
	public GameObject expbar; //Value of the XP Bar
	public GameObject expbarApartment;
	
	public GameObject notEnoughBucksPanel;
	public GameObject notEnoughBucksPanelLocation; // Text if player doesn't have enough bucks to play
	
	// track ownership of fireballs
	public int fireball; // this is how many the player starts a new game with (0 unless you change this to default higher in inspector or here)
	
	// track ownership of player items
	public bool lob;
	public bool runFast;
	/// <summary>
	/// Awake sets this from ownership of runBoost, so run fast can be bought only after run.
	/// </summary>
	public bool runFastLock = true;
	public bool run;
	public bool runToNet;
	public bool superHit;
	/// <summary>
	/// Awake sets this from ownership of topspinBoost, so super hit stays locked until top spin is
	/// owned.
	/// </summary>
	public bool superHitLock = true;
	public bool topSpinBoost;

	// buttons for player to buy or upgrade skills
	public GameObject lobButton;
	public GameObject runButton;
	public GameObject runFastButton;
	public GameObject runToNetButton;
	public GameObject superHitButton;
	public GameObject topSpinBoostButton;
	
	// items already installed by the player
	public GameObject lobInstalled;
	public GameObject runInstalled;
	public GameObject runFastInstalled;
	public GameObject runToNetInstalled;
	public GameObject superHitInstalled;
	public GameObject topSpinBoostInstalled;

	// items locked: you need to level up to be able to use it
	public GameObject runFastLocked;
	public GameObject superHitLocked;
	
	// shows the amount of buck for pressed ball or bought skill
	public UILabel bucksLabel;
	
	// shows the amount of tennis balls not used
	public UILabel fireballLabel;
	
	
	// Swipe Upgrade Menu
	public objSwipe SwipeObjUpgradeMenu;
	
	//Opponents
	public GameObject Diego;
	public GameObject Jessie; //Skater
	public GameObject Tommy;
	public GameObject George;
	public GameObject Clovis;
	public GameObject Aki;
	public GameObject Businessman;
	public GameObject Darcy;
	public GameObject Einstein;
	public GameObject Fashionista;
	public GameObject Gladiator;
	public GameObject Leiderhosen;
	public GameObject Mangaboy;
	public GameObject Michelle;
	public GameObject Mountainclimber;
	public GameObject Nick;
	public GameObject Ninja;
	public GameObject Preppy;
	public GameObject Skier;
	public GameObject Soccerplayer;
	public GameObject Viviane;
	/// <summary>
	/// Keys are character codes as given by NPC.code; filled in Awake.
	/// </summary>
	private Dictionary<String,GameObject> nameToCharacterGameObject;
	
	private Location location;
	/// <summary>
	/// Static so the chosen opponent and its court survive scene reloads; only changePlayer clears
	/// it.
	/// </summary>
	private static NPC lastChosenOpponent = null;
	private static String lastChosenOpponentLocation = null;
	public GameObject apartmentPanel; // contains only apartmentbutton
	public GameObject courtPanel; // contains only playbutton, update the courtName and uiLocation SetActives in court functions
	public GameObject urban;
	public GameObject rome;
	public GameObject tokyo;
	public GameObject club;
	public GameObject park;
	public GameObject alps;
	public String courtName;

	// finalResult is a 2 element panel at the center of the screen.
	// it is paint in two ways: you win or you lose.
	public GameObject finalResultPanel;
	// the playButton is the one that you press to start a match
	public GameObject playButton;
	// this is the button above the playButton that bring you back to the apartment
	public GameObject apartmentButton;
	// the root parent that contain all the others
	public GameObject Location;
	// humanWin checks if the player won the match
	public bool humanWin;
	
	// percentageLabel is a 2 element panel inside Animation (inside Location) that
	// contains the percentage of completion of the current level.
	// it is painted both in finalResult at the end of the match (3 time) and in the apartment at the start of the game (1 time)
	public GameObject percentageLabel;
	// percentage is the relative value of percentageLabel. the text painted comes from here
	public UILabel percentage;
	public UILabel percentageApartment;
	
	// LevelLabel is a 2 element panel inside Animation (inside Location) that
	// contains the current level of the game.
	// it is painted only in the the finalResult (3 times if you level up).
	public GameObject yourLevelLabel;
	// yourLevel is the relative value of yourLevelLabel. the text painted comes from here.
	// it is painted only in the the finalResult (3 times if you level up).
	public UILabel yourLevel;
	public UILabel yourLevelApartment;
	
	// progress is the temp percentage value that is counted up during the XP bar animation
	public float progress;
	// levelExp is the starting level of the game
	public int levelExp;
	// expMaxForLevel is the amount of XP needed to advance to the next level
	public float expMaxForLevel = 500f;
	
	// scoreboardPopup is the popup panel that contains the scoreboard and the menu
	public GameObject scoreboardPopup;

	public UILabel moneyWorld;  // the Labels below are for the city overlay with buy buttons
	public UILabel parkLabel;
	public UILabel clubLabel;
	public UILabel tokyoLabel;
	public UILabel alpsLabel;
	public UILabel romeLabel;
	
	public GameObject parkBuy;
	public GameObject parkPlay;
	public GameObject clubBuy;
	public GameObject clubPlay;
	public GameObject tokyoBuy;
	public GameObject tokyoPlay;
	public GameObject alpsBuy;
	public GameObject alpsPlay;
	public GameObject romeBuy;
	public GameObject romePlay;
	
	public void Awake(){ // set scene to values set lower in the inspector/when we last played the game
		
		// retrieve the number of tennis bucks and tennis balls
		bucks = Bridge.CurrencyCount();
		fireball = Bridge.NumberOfOwnedOfItem("fireball");
		
		// retrieve the information about boost items
	    lob = Bridge.HasItem("lobShot");
		runFast = Bridge.HasItem("runBoost2");
		// Run fast and super hit are each gated by another item; the lock flags drive the
		// three-state panels below.
		runFastLock = !Bridge.HasItem("runBoost");
		run = Bridge.HasItem("runBoost");
		runToNet = Bridge.HasItem("netBoost");
		superHit = Bridge.HasItem("superHitBoost");
		superHitLock = !Bridge.HasItem("topspinBoost");
		topSpinBoost = Bridge.HasItem("topspinBoost");
		// levelExp must be set before updateExperience, which prints it.
		levelExp = TennisLib.Human().Level();
		experience = Bridge.HumanXP();
		updateExperience(); //Needed for the XP Bar
			
		// change the tennis bucks number and tennis balls number in the scene
		bucksLabel.text = "You have " + bucks;
		fireballLabel.text = "You have " + fireball;
	
		// change the active state of the boost items into the scene, if the player owns an item then the button to upgrade/buy this item will be disabled, same for locked items
	if(lob == false)
		{
			lobButton.SetActive(true);
			lobInstalled.SetActive(false);
		}
		else
		{
			lobButton.SetActive(false);
			lobInstalled.SetActive(true);
		}
		
	// Locked, buyable or installed: exactly one of the three objects is active. Super hit below
	// follows the same rule.
	if(runFastLock == false)
		{
			if(runFast == false)
			{
				runFastButton.SetActive(true);
				runFastInstalled.SetActive(false);
				runFastLocked.SetActive(false);
			}
			else
			{
				runFastButton.SetActive(false);
				runFastInstalled.SetActive(true);
				runFastLocked.SetActive(false);
			}
		}
		else
		{
			runFastLocked.SetActive(true);
			runFastButton.SetActive(false);
			runFastInstalled.SetActive(false);
		}
		
	if(run == false)
		{
			runButton.SetActive(true);
			runInstalled.SetActive(false);
		}
		else
		{
			runButton.SetActive(false);
			runInstalled.SetActive(true);
		}
	if(runToNet == false)
		{
			runToNetButton.SetActive(true);
			runToNetInstalled.SetActive(false);
		}
		else
		{
			runToNetButton.SetActive(false);
			runToNetInstalled.SetActive(true);
		}
	if(superHitLock == false)
		{
			if(superHit == false)
			{
				superHitButton.SetActive(true);
				superHitInstalled.SetActive(false);
				superHitLocked.SetActive(false);
			}
			else
			{
				superHitButton.SetActive(false);
				superHitInstalled.SetActive(true);
				superHitLocked.SetActive(false);
			}
		}
		else
		{
			superHitLocked.SetActive(true);
			superHitButton.SetActive(false);
			superHitInstalled.SetActive(false);
		}
	if(topSpinBoost == false)
		{
			topSpinBoostButton.SetActive(true);
			topSpinBoostInstalled.SetActive(false);
		}
		else
		{
			topSpinBoostButton.SetActive(false);
			topSpinBoostInstalled.SetActive(true);
		}
			
		// Add throws on a repeated key. A code missing from this map leaves every character hidden
		// and the enemy labels unchanged.
		nameToCharacterGameObject = new Dictionary<String,GameObject>();
		nameToCharacterGameObject.Add("skater" , Jessie); //Jessie -> Skater
		nameToCharacterGameObject.Add("diego" , Diego);
		nameToCharacterGameObject.Add("tommy" , Tommy);
		nameToCharacterGameObject.Add("george" , George);
		nameToCharacterGameObject.Add("clovis" , Clovis);
		nameToCharacterGameObject.Add("aki" , Aki);
		nameToCharacterGameObject.Add("businessman" , Businessman);
		nameToCharacterGameObject.Add("darcy" , Darcy);
		nameToCharacterGameObject.Add("einstein" , Einstein);
		nameToCharacterGameObject.Add("fashionWoman" , Fashionista);
		nameToCharacterGameObject.Add("gladiator" , Gladiator);
		nameToCharacterGameObject.Add("leiderhosen" , Leiderhosen);
		nameToCharacterGameObject.Add("mangaBoy" , Mangaboy); //mangaBoy -> Mangaboy
		nameToCharacterGameObject.Add("michelle" , Michelle);
		nameToCharacterGameObject.Add("mountainClimber" , Mountainclimber); //mountainClimber -> Mountainclimber
		nameToCharacterGameObject.Add("nick" , Nick);
		nameToCharacterGameObject.Add("ninja" , Ninja);
		nameToCharacterGameObject.Add("preppy" , Preppy);
		nameToCharacterGameObject.Add("skier" , Skier);
		nameToCharacterGameObject.Add("soccerGirl" , Soccerplayer); //soccerGirl -> Soccerplayer
		nameToCharacterGameObject.Add("viviane" , Viviane);
	}
	
	/// <summary>
	/// Before any game has been started, the menu opens at City Court instead of the apartment.
	/// </summary>
	public void PaintMenuAtApartment() { //Adapts the XP Bar in apartment.
		updateExperience();
		expbar.transform.localScale = scaleForExpBar(expMaxForLevel, experience);
		expbarApartment.transform.localScale = scaleForExpBar(expMaxForLevel, experience);
		
		if (!Persist.HasStartedAGameEver()) {
			PaintMenuAtLocation("urban");
			Location.SetActive(true);
			courtPanel.SetActive(true);
			urban.SetActive(true);
			updateExperience();
		} else {
			PaintMenuAtLocation("apartment");
		}
	}
	
	/// <summary>
	/// Sets courtName first. With "apartment", GrabCurrentOpponent does not choose. An unknown code
	/// changes only courtName and the bar. Panels of other courts are not hidden here.
	/// </summary>
	public void PaintMenuAtLocation(string locCode) {
		courtName = locCode;
		expbar.transform.localScale = scaleForExpBar(expMaxForLevel, experience);
		if (locCode == "urban") {
			toCityCourt();
			courtPanel.SetActive(true);
			urban.SetActive(true);
		}
		if (locCode == "park") {
			toPark();
			courtPanel.SetActive(true);
			park.SetActive(true);
		}
		if (locCode == "club") {
			toClub();
			courtPanel.SetActive(true);
			club.SetActive(true);
		}
		if (locCode == "rome") {
			toRome();
			courtPanel.SetActive(true);
			rome.SetActive(true);
		}
		if (locCode == "tokyo") {
			toTokyo();
			courtPanel.SetActive(true);
			tokyo.SetActive(true);
		}
		if (locCode == "alps") {
			toAlps();
			courtPanel.SetActive(true);
			alps.SetActive(true);
		}
		if (locCode == "apartment") {
			courtPanel.SetActive(false);
			apartmentPanel.SetActive(true);
		}
	}
	
	//calculates the xp bar starting value
	Vector3 scaleForExpBar(float expMaxForLevel, float experience) {
		// The width is 300 when experience equals expMaxForLevel: 250 of 500 gives 150. Widths
		// below 0.1, including 0 XP, become 0.1. An expMaxForLevel of 0 gives an infinite or NaN
		// width that the clamp does not catch.
		Vector3 expbarStartScale = new Vector3(300 / expMaxForLevel * experience, 30, 1);
		if (expbarStartScale.x < .1) { //To avoid a bug of the xp bar overlapping the entire default bar
			expbarStartScale.x = 0.1f;  //At least a tiny bit of xp bar will appear
		}
		return expbarStartScale;
	}

	public void PaintCourtLocationSummary(Location loc, bool didHumanWin, RenderedCharacter summaryCharacter, int yourLevelBeforeAddingAnyXP, int yourXPBeforeAddingAnyXP, int addedXP, int totalXPToLevelUp) {
		// Uses the values from before the match, so the bar and percentage start at the old state.
		// addExperience animates from these fields, so they must be set before it starts.
		levelExp = yourLevelBeforeAddingAnyXP; //Level the player was at before any XP Earn (fixes the bug)
		experience = 1f * yourXPBeforeAddingAnyXP; //XP the player was at before any XP (fixes the bug)
		exPoint = 0 + addedXP;  //New amount of XP to be sum to the old one
		expMaxForLevel = 1f * totalXPToLevelUp; //Max amount of XP to advance to the next level
		expbar.transform.localScale = scaleForExpBar(expMaxForLevel, yourXPBeforeAddingAnyXP); //Calculates new xp bar starting value
		//Prints the levels and percentages
		yourLevelApartment.text = "Your Level: " + levelExp;
		Debug.Log(percentage);
		// 120 of 500 XP shows 24%.
		percentage.text = Mathf.Round(experience/expMaxForLevel*100).ToString() + "%";
		yourLevel.text = "Your Level: " + levelExp;
		// Hidden until addExperience ends, so a new match cannot start during the animation.
		playButton.SetActive(false);
		apartmentButton.SetActive(false);
		finalResultPanel.SetActive(true);
		humanWin = didHumanWin;
		PaintMenuAtLocation(loc.code);
		Character c = summaryCharacter.character;
		if (humanWin) {
			result.text = "You beat " + c.firstName;
			exp.text = "+" + exPoint + " XP";
		}
		if (!humanWin) {
			result.text = c.firstName + " defeated you\t.";
		}
		// Runs on this component. It stops if the object is destroyed or deactivated, and the
		// buttons then stay hidden.
		StartCoroutine(addExperience());
		callAds();
	}
	
	List<string> availableCharacters(string locCode) {
		return TennisLib.GameManager().rpg.LookupLocation(locCode).AllAvailableCharacterCodes();
	}
	
	public void toCityCourt() {  
		courtName = "urban";
		uiLocation.text = "City Court";
		loadInCurrentOpponent();
		location = TennisLib.GameManager().rpg.LookupLocation("urban");
	}
	
	public void toPark() {
		courtName = "park";
		uiLocation.text = "Elmwood Park";
		loadInCurrentOpponent();
		location = TennisLib.GameManager().rpg.LookupLocation("park");
	}
	
	public void toClub() {
		courtName = "club";
		uiLocation.text = "Stoneridge Club";
		loadInCurrentOpponent();
		location = TennisLib.GameManager().rpg.LookupLocation("club");
	}
	
	public void toRome() {
		courtName = "rome";
		uiLocation.text = "Rome";
		loadInCurrentOpponent();
		location = TennisLib.GameManager().rpg.LookupLocation("rome");
	}
	
	public void toTokyo() {
		courtName = "tokyo";
		uiLocation.text = "Tokyo";
		loadInCurrentOpponent();
		location = TennisLib.GameManager().rpg.LookupLocation("tokyo");
	}
	
	public void toAlps() {
		courtName = "alps";
		uiLocation.text = "The Alps";
		loadInCurrentOpponent();
		location = TennisLib.GameManager().rpg.LookupLocation("alps");
	}
	
	/// <summary>
	/// Starts a match against the cached opponent of the last court painted, whatever the method
	/// name says. location is per instance, so it stays null until one of the court methods above
	/// has run in this scene.
	/// </summary>
	public void toDiego() {
		RPG rpg = TennisLib.GameManager().rpg;
		rpg.currentLocation = location;
		rpg.currentCharacter = GrabCurrentOpponent();
		rpg.StartUpMatch();
	}

	void setupPlayEnemyButton(string enemyCode) {
		RPG rpg = TennisLib.GameManager().rpg;
		foreach(string key in nameToCharacterGameObject.Keys) {
			GameObject cur = nameToCharacterGameObject[key];
			if (enemyCode == key) {
				cur.SetActive(true);
				Character c = rpg.LookupCharacter(enemyCode);
				playEnemy.text = "Play " + c.firstName;
				nameEnemy.text = c.fullName;
				levelEnemy.text = "Level " + rpg.LookupCharacter(enemyCode).Level();
			} else {
				cur.SetActive(false);
			}
		}
	}
	
	
	private NPC GrabCurrentOpponent() {
		if (courtName != "apartment") {
			// An opponent is chosen once per court and reused until the court changes or
			// changePlayer clears it. At the apartment the last pick is returned unchanged,
			// possibly null.
			if (lastChosenOpponent == null || lastChosenOpponentLocation != courtName) {
				RPG rpg = TennisLib.GameManager().rpg;
				Location charLoc = rpg.LookupLocation(courtName);
				lastChosenOpponent = charLoc.ChooseCharacter(rpg,false);
				lastChosenOpponentLocation = courtName;
			}
		}
		return lastChosenOpponent;
	}
	
	public void loadInCurrentOpponent() {
		NPC c = GrabCurrentOpponent(); //Name is a code, e.g. "skater" or "diego"
		if (c != null) {
			setupPlayEnemyButton(c.code);
		}
	}

	/// <summary>
	/// Drops the cached pick and chooses again at once for courtName.
	/// </summary>
	public void changePlayer() {
		lastChosenOpponent = null;
		loadInCurrentOpponent();
	}
	
	//Swipe Menu Upgrades
	public void SwipeObjUpgradeOn() {
		SwipeObjUpgradeMenu.enabled = true;
	}
	
	public void SwipeObjUpgradeOff() {
		SwipeObjUpgradeMenu.enabled = false;
	}
	
	/// <summary>
	/// Costs 10. The balance is read from Bridge before and after the purchase, so the labels show
	/// stored values.
	/// </summary>
	public void buyFireball() {
		bucks = Bridge.CurrencyCount();
		if (bucks >= 10) {
			Persist.AndroidSetBoughtSomeOf("fireball",10);
			Bridge.AddGrindCurrency(-10);
			bucks = Bridge.CurrencyCount();
			fireballLabel.text = "You have " + Bridge.NumberOfOwnedOfItem("fireball");
			bucksLabel.text = "You have " + bucks;
		} else if (bucks < 10) {
			notEnoughBucks();
		}
	}
	
	/// <summary>
	/// The balance label uses a local subtraction, not a fresh read from Bridge. Prices: lob 30,
	/// run 30, run fast 50, run to net 10, super hit 50, top spin 30.
	/// </summary>
	public void buyLob() {
		bucks = Bridge.CurrencyCount();
		if(bucks >= 30) {
			bucks = bucks-30;
			lob = true;
			Persist.AndroidSetHasItem("lobShot");
			Bridge.AddGrindCurrency(-30);
			bucksLabel.text = "You have " + bucks;
			lobButton.SetActive(false);
			lobInstalled.SetActive(true);
		} else if(bucks < 30) {
			notEnoughBucks();
		}
	}
	
	/// <summary>
	/// Buying run does not clear runFastLock. The run fast panel changes state only when Awake runs
	/// on the next load.
	/// </summary>
	public void buyRun() {
		bucks = Bridge.CurrencyCount();
		if(bucks >= 30) {
			bucks = bucks-30;
			run = true;
			Persist.AndroidSetHasItem("runBoost");
			Bridge.AddGrindCurrency(-30);
			bucksLabel.text = "You have " + bucks;
			runButton.SetActive(false);
			runInstalled.SetActive(true);
		} else if(bucks < 30) {
			notEnoughBucks();
		}
	}
	
	public void buyRunFast() {
		bucks = Bridge.CurrencyCount();
		if(bucks >= 50) {
			bucks = bucks-50;
			runFast = true;
			Persist.AndroidSetHasItem("runBoost2");
			Bridge.AddGrindCurrency(-50);
			bucksLabel.text = "You have " + bucks;
			runFastButton.SetActive(false);
			runFastInstalled.SetActive(true);
		} else if(bucks < 50) {
			notEnoughBucks();
		}
	}
	
	public void buyRunToNet() {
		bucks = Bridge.CurrencyCount();
		if(bucks >= 10) {
			bucks = bucks-10;
			runToNet = true;
			Persist.AndroidSetHasItem("netBoost");
			Bridge.AddGrindCurrency(-10);
			bucksLabel.text = "You have " + bucks;
			runToNetButton.SetActive(false);
			runToNetInstalled.SetActive(true);
		} else if(bucks < 10) {
			notEnoughBucks();
		}
	}
	public void buySuperHit() {
		bucks = Bridge.CurrencyCount();
		if(bucks >= 50) {
			bucks = bucks-50;
			superHit = true;
			Persist.AndroidSetHasItem("superHitBoost");
			Bridge.AddGrindCurrency(-50);
			bucksLabel.text = "You have " + bucks;
			superHitButton.SetActive(false);
			superHitInstalled.SetActive(true);
		} else if(bucks < 50) {
			notEnoughBucks();
		}
	}
	/// <summary>
	/// Buying top spin does not clear superHitLock. The super hit panel changes only on the next
	/// load.
	/// </summary>
	public void buyTopSpin() {
		bucks = Bridge.CurrencyCount();
		if(bucks >= 30) {
			bucks = bucks-30;
			topSpinBoost = true;
			Persist.AndroidSetHasItem("topspinBoost");
			Bridge.AddGrindCurrency(-30);
			bucksLabel.text = "You have " + bucks;
			topSpinBoostButton.SetActive(false);
			topSpinBoostInstalled.SetActive(true);
		} else if(bucks < 30) {
			notEnoughBucks();
		}
	}
	
	public void notEnoughBucks() { // sets notEnoughBucksPanel to active
		notEnoughBucksPanel.SetActive(true);
	}
	
	public void notEnoughBucksLocation() { // sets notEnoughBucksPanelLocation to active
		notEnoughBucksPanelLocation.SetActive(true);
	}
	
	//Animates the XP bar; on a win also the percentage and level, then changes the player
	public IEnumerator addExperience() {
		// Example: max 500, XP 200, +100. The bar grows from 120 to 180 in steps of 2, with at
		// least 0.01 s per step. With no added XP the loop is skipped.
		float experienceStore = 300/expMaxForLevel*experience; //Caculates the scale of the previous xp bar
		float experienceBar = 300/expMaxForLevel*(experience+exPoint); //Calculates the new xp bar scale
		//Animation Bar
		for(float i=experienceStore;i<experienceBar;i+=2) {
			expbar.transform.localScale = new Vector3(i+1,30,1);
			yield return new WaitForSeconds(.01f);
		}
		//anim ended
		if(humanWin==true){
			// The label pulses: it grows to 49.5 in half steps, its text changes, then it shrinks
			// back to 35.
			for(float i=percentageLabel.transform.localScale.x;i<50;i+=.5f) {
				percentageLabel.transform.localScale = new Vector3(i,i,1);
				yield return new WaitForSeconds(.01f);
			}
			
			// Can pass 100: 550 of 500 shows 110%.
			progress = (experience + exPoint)/expMaxForLevel*100;
			percentage.text = Mathf.Round(progress).ToString() + "%";
			
			for(float i=percentageLabel.transform.localScale.x;i>=35;i-=.5f) {
				percentageLabel.transform.localScale = new Vector3(i,i,1);
				yield return new WaitForSeconds(.01f);
			}
			//anim ended
			if(experience + exPoint >= expMaxForLevel) {
				//anim level up start
				for(float i=yourLevelLabel.transform.localScale.x;i<50;i+=.5f) {
					yourLevelLabel.transform.localScale = new Vector3(i,i,1);
					yield return new WaitForSeconds(.01f);
				}
				
				// At most one level is added, however far the sum passes expMaxForLevel.
				levelExp = levelExp + 1;
				yourLevel.text = "Your Level: " + levelExp;
				
				for(float i=yourLevelLabel.transform.localScale.x;i>=35;i-=.5f) {
					yourLevelLabel.transform.localScale = new Vector3(i,i,1);
					yield return new WaitForSeconds(.01f);
				}
				//anim ended
				turnOnLevelPopUp();
				// The bar restarts near empty after a level up; the later updateExperience sets it
				// from stored XP.
				expbar.transform.localScale = new Vector3(1,30,1);
				yield return new WaitForSeconds(1);
			}
		}
		// Re-reads XP and the XP needed, replacing the animated values. levelExp is not re-read,
		// so the incremented level stays shown.
		updateExperience();
		changePlayer();
		yield return new WaitForSeconds(.5f);
		// Re-enabled last, so the player can play or leave only after the summary ends.
		playButton.SetActive(true);
		apartmentButton.SetActive(true);
	}
	
	//Adapts the XP Bar in apartment.
	public void updateExperience() {
		// Reads stored values. An expMaxForLevel of 0 makes the percentages below show Infinity or
		// NaN.
		experience = Bridge.HumanXP();
		expMaxForLevel = TennisLib.Human().TotalXPNeededToAdvance();
		percentageApartment.text = Mathf.Round(experience/expMaxForLevel*100).ToString() + "%";
		yourLevelApartment.text = "Your Level: " + levelExp;
		percentage.text = Mathf.Round(experience/expMaxForLevel*100).ToString()  + "%";
		yourLevel.text = "Your Level: " + levelExp;
		expbar.transform.localScale = scaleForExpBar(expMaxForLevel, experience);
		// Unlike expbar, this width is not clamped, so 0 XP gives a zero-width bar.
		expbarApartment.transform.localScale = new Vector3(300/expMaxForLevel*experience,30,1);
	}
	
	public void freeMoney() { //TEMP METHOD, NOT FUNCTION
		Debug.Log("Free money");
	}
	
	public void turnOnLevelPopUp() {
		// Only shows the award; no bucks are added in this method.
		int addedBucks = TennisLib.GameManager().rpg.TennisBucksToAwardWhenEarnedLevel(levelExp); //Calculates the tennisbucks to award.
		levelUpUI.SetActive(true);
		levelUpUIText.text = "Level " + levelExp;
		levelUpMoneyText.text = "+" + addedBucks;
	}
	
	// Call Ad after each match
	public void callAds(){
		StartCoroutine(callAdsTimer());
		callAdsTimer ();
	}
	
	public IEnumerator callAdsTimer(){
		// The ad is offered 3 s after the summary. If this object is destroyed first, the
		// coroutine stops and no ad is offered.
		yield return new WaitForSeconds(3);
		TennisLib.GameManager().ShowChartboostMaybe();
	}
	
	//CityMap Lock/Unlock
	public void checkLocationLock() {
		Debug.Log("fa il check");
		moneyWorld.text = "You have " + Bridge.CurrencyCount();
		// Each court shows either its Buy or its Play object, never both. The label texts state
		// unlock rules, but this code checks only IsLocationUnlocked.
		if (!Bridge.IsLocationUnlocked("park")) {
			parkLabel.text = "Beat Diego to unlock or Buy Now";
			parkBuy.SetActive(true);
			parkPlay.SetActive(false);
		} else {
			parkLabel.text = String.Empty;
			parkBuy.SetActive(false);
			parkPlay.SetActive(true);
		}
		if (!Bridge.IsLocationUnlocked("club")) {
			clubLabel.text = "Beat George to unlock or Buy Now";
			clubBuy.SetActive(true);
			clubPlay.SetActive(false);
		} else {
			clubLabel.text = String.Empty;
			clubBuy.SetActive(false);
			clubPlay.SetActive(true);
		}
		if (!Bridge.IsLocationUnlocked("tokyo")) {
			tokyoLabel.text = "Unlocks at Level 20 or Buy Now";
			tokyoBuy.SetActive(true);
			tokyoPlay.SetActive(false);
		} else {
			tokyoLabel.text = String.Empty;
			tokyoBuy.SetActive(false);
			tokyoPlay.SetActive(true);
		}
		if (!Bridge.IsLocationUnlocked("alps")) {
			alpsLabel.text = "Unlocks at Level 40 or Buy Now";
			alpsBuy.SetActive(true);
			alpsPlay.SetActive(false);
		} else {
			alpsLabel.text = String.Empty;
			alpsBuy.SetActive(false);
			alpsPlay.SetActive(true);
		}
		if (!Bridge.IsLocationUnlocked("rome")) { //This is done to fix the bug that would occur with using only "romeLabel" that would set Roma as default map if stopped using it.
			romeLabel.text = "Unlocks at Level 10 or Buy Now";
			romeBuy.SetActive(true);
			romePlay.SetActive(false);
		} else {
			romeLabel.text = String.Empty;
			romeBuy.SetActive(false);
			romePlay.SetActive(true);
		}
	}
	
	//Place Unlock
	void buyPark() {
		// Prices: park 5, club 5, rome 10, tokyo 15, alps 20. A balance equal to the price is
		// enough. checkLocationLock then refreshes the buttons and the balance label.
		bucks = Bridge.CurrencyCount();
		if(bucks<5) {
			notEnoughBucksLocation();
		} else {	
			Bridge.AddGrindCurrency(-5);
			Bridge.UnlockLocation("park");
			checkLocationLock();
		}
	}

	void buyClub() {
		bucks = Bridge.CurrencyCount();
		if(bucks<5) {
			notEnoughBucksLocation();
		} else {
			Bridge.AddGrindCurrency(-5);
			Bridge.UnlockLocation("club");
			checkLocationLock();
		}
	}
	
	void buyRome() { 
		bucks = Bridge.CurrencyCount();
		if(bucks<10) {
			notEnoughBucksLocation();
		} else {
			Bridge.AddGrindCurrency(-10);
			Bridge.UnlockLocation("rome");
			checkLocationLock();
		}
	}
	
	void buyTokyo() { 
		bucks = Bridge.CurrencyCount();
		if(bucks<15) {
			notEnoughBucksLocation();
		} else {
			Bridge.AddGrindCurrency(-15);
			Bridge.UnlockLocation("tokyo");
			checkLocationLock();
		}
	}
	
	void buyAlps() {
		bucks = Bridge.CurrencyCount();
		if(bucks<20) {
			notEnoughBucksLocation();
		} else {
			Bridge.AddGrindCurrency(-20);
			Bridge.UnlockLocation("alps");
			checkLocationLock();
		}
	}
	
}
