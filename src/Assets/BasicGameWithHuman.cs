/*
 * Runs a human-versus-computer tennis game with the human on the bottom and the computer on top.
 * The constructor seeds the serving side from a fresh GameState. Start builds both controllers
 * before the base Start, because the base Start creates the first rally from them. RallyWillEnd
 * scores each finished rally on that same state.
 */
using UnityEngine;
using System;

internal class BasicGameWithHuman : Game
{
	public GameState state;
	public Character topCharacter;
	public Boolean isSuperHuman;

	public BasicGameWithHuman(Boolean isInfinite,
			Character _topCharacter,
			Boolean _isSuperHuman) : base(isInfinite)
	{
		this.topCharacter = _topCharacter;
		this.isSuperHuman = _isSuperHuman;

		state = new GameState();
		this.whoStarts = state.WhoServes();
		state.Start();
	}

	public override void
	Start()
	{
		topPC = new PlayerController(true, new AI(this.topCharacter, true));
		botPC = new HumanPC(false, new AI(this.isSuperHuman ? (Character)TennisLib.SuperHuman() : TennisLib.Human(), false));

		TennisLib.GameManager().LogAI("intro", "On top " + topPC.ai + " (level " + topPC.ai.character.Level() + ") has hit speed " + topPC.ai.character.GetStats().maxHitSpeed + " and on bottom " + botPC.ai + " (level " + botPC.ai.character.Level() + ") has hit speed " + botPC.ai.character.GetStats().maxHitSpeed);

		base.Start();
	}

	protected override void
	RallyWillEnd(Boolean isOut)
	{
		base.RallyWillEnd(isOut);

		// A serve that lands out while no earlier fault is recorded counts only as a serve fault.
		// For example, a first serve out calls ScoreServeFault, while an out second serve, or any
		// ordinary rally, scores a full point.
		if (!currentRally.IsService() || isOut == false || state.FirstServiceWasFault()) {
			state.ScorePointWin(currentRally.winner == Who.Bottom);
			topPC.ai.character.GetStats().motivation.PointIsOver();
		}
		else {
			state.ScoreServeFault(currentRally.winner == Who.Bottom);
		}

		topPC.ai.character.GetStats().ResetStrategiesAfterRally();
	}
}
