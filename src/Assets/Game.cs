/*
 * Base rally loop for a game. Start registers the game with GameManager and runs Go, which builds
 * and starts a rally from whoStarts and both controllers. When a rally ends,
 * RallyWillEndThenRestartAsNeeded lets subclasses score it, then schedules Go again through
 * DelayCall unless Stop has set isOver.
 */
using System;
using UnityEngine;

public class Game
{
	public Rally currentRally;
	public PlayerController topPC;
	public PlayerController botPC;
	public bool isOver;
	public bool isInfinite;
	protected Who whoStarts;

	public Game(Boolean _isInfinite)
	{
		this.isInfinite = _isInfinite;
		this.whoStarts = Who.Bottom;
	}

	public virtual void
	Start()
	{
		isOver = false;
		currentRally = null;
		TennisLib.GameManager().SetCurrentGame(this);
		Go();
	}

	public void
	Stop()
	{
		isOver = true;
		if (currentRally != null) {
			currentRally.StopRally();
		}
	}



	public void
	Go()
	{
		currentRally = new Rally(this, this.whoStarts, true, topPC, botPC);
		currentRally.isInfinite = isInfinite;
		currentRally.StartRally();
	}

	public virtual void
	RallyBegins()
	{
	}

	public virtual void
	RallyWillEndThenRestartAsNeeded(Boolean isOut)
	{
		RallyWillEnd(isOut);
		if (!isOver) {
			TennisLib.GameManager().DelayCall(Go, 3, this);
		}
	}

	protected virtual void
	RallyWillEnd(Boolean isOut)
	{
		GameManager gm = TennisLib.GameManager();
		if (isOut) {
			gm.PlayOutSound();
		}
		else {
			gm.PlayNotOutSound();
		}
	}

	public Boolean
	IsDeuceServingSide()
	{
		Boolean result = true;

		// Only a ScoredMatchWithHuman with a non-null state can report the ad side; every other
		// case returns true.
		if (this is ScoredMatchWithHuman) {
			GameState state = ((ScoredMatchWithHuman) this).state;
			if (state != null) {
				result = state.IsServingOnDeuceSideOfCourt();
			}
		}

		return result;
	}
}
