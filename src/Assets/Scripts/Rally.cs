/*
 * Tracks one point of play. StartRally attaches the rally to the ball and both players, tells the
 * controllers and the game, and serves when the point begins with a serve. Each hit passes through
 * RegisterHit into history. The last hit decides whose turn it is, who wins on an out or a miss,
 * and whether the ball is still on its service. End tells both controllers, then the game, which
 * may start the next rally.
 */
using System.Collections.Generic;
using UnityEngine;

// One point: from the serve (or first hit) until an out, a miss or a stop.
public class Rally
{
	public Who whoStarts;
	public bool beginsWithServe;
	public PlayerController topPC;
	public PlayerController botPC;
	public bool isInfinite;
	public Who winner;

	private Game game;
	private List<Hit> history = new List<Hit>();
	private bool isOver;
	private float startTime;
	private float lastHitTime;
	private int lastHitFrame = -1;

	public Rally(Game game, Who whoStarts, bool beginsWithServe, PlayerController topPC, PlayerController botPC)
	{
		this.game = game;
		this.whoStarts = whoStarts;
		this.beginsWithServe = beginsWithServe;
		this.topPC = topPC;
		this.botPC = botPC;
	}

	public void
	StartRally()
	{
		startTime = Time.time;
		TennisLib.Ball().SetRally(this);
		topPC.player.SetRally(this);
		botPC.player.SetRally(this);
		topPC.RallyStarted();
		botPC.RallyStarted();
		game.RallyBegins();
		if (beginsWithServe) {
			PCOf(whoStarts).Serve();
		}
		if (TennisLib.CameraScript().flyInState == FlyInState.Done) {
			TennisLib.SwitchToGameCamera();
		}
	}

	public void
	FlyInFinished()
	{
		TennisLib.SwitchToGameCamera();
	}

	public void
	RegisterHit(Hit hit)
	{
		history.Add(hit);
		lastHitTime = Time.time;
		lastHitFrame = Time.frameCount;
		PCOf(hit.toWho).OpponentDidHit(hit);
		PCOf(hit.byWho).YouDidHit(hit);
	}

	// the last hit's first bounce was out: the side it was hit to wins
	public void
	RegisterOut()
	{
		// Ignored before the first hit and after the end, so a second out or miss in the same
		// point scores nothing.
		if (!HasStarted() || isOver) {
			return;
		}
		winner = LastHit().toWho;
		End(true);
	}

	// the ball bounced twice, left play or exploded: the last hitter wins
	public void
	RegisterMiss()
	{
		if (!HasStarted() || isOver) {
			return;
		}
		winner = LastHit().byWho;
		End(false);
	}

	public void
	StopRally()
	{
		// Marks the point over without End: the controllers and the game are not told and nothing
		// restarts.
		isOver = true;
	}

	private void
	End(bool isOut)
	{
		isOver = true;
		topPC.RallyEnded();
		botPC.RallyEnded();
		game.RallyWillEndThenRestartAsNeeded(isOut);
	}

	public bool
	IsOver()
	{
		return isOver;
	}

	public bool
	HasStarted()
	{
		return history.Count > 0;
	}

	public List<Hit>
	History()
	{
		return history;
	}

	public Hit
	LastHit()
	{
		return history.Count > 0 ? history[history.Count - 1] : null;
	}

	public bool
	IsService()
	{
		// True only while the serve is the single hit so far.
		return beginsWithServe && history.Count == 1;
	}

	public bool
	IsMyTurnToHit(PlayerController pc)
	{
		if (isOver) {
			return false;
		}
		// Before any hit, the starter is the one whose turn it is.
		Who next = HasStarted() ? LastHit().toWho : whoStarts;
		return next == WhoOf(pc);
	}

	public float
	EarliestPossibleTimeForNextHit()
	{
		// Before the first hit this is the rally's start time.
		return HasStarted() ? lastHitTime : startTime;
	}

	public bool
	IDidHitThisFrame(PlayerController pc)
	{
		// True only in the same frame as the last hit, and only for its hitter.
		return HasStarted() && lastHitFrame == Time.frameCount && LastHit().byWho == WhoOf(pc);
	}

	private PlayerController
	PCOf(Who who)
	{
		return who == Who.Top ? topPC : botPC;
	}

	private static Who
	WhoOf(PlayerController pc)
	{
		return TennisLib.WhoGivenIsTop(pc.isTop);
	}
}
