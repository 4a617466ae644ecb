/*
 * Timed mode that ends once matchTime reaches zero or below and rewards the heroes with the most
 * picked flags. Its update also keeps the level stocked with one flag per configured player.
 */
using System;
using UnityEngine;

public class FlagCaptureGame : GameBehaviour
{
	private CHeroManager heroManager;
	private CLevelManager levelManager;

	public FlagCaptureGame(CHeroManager heroManager, CLevelManager levelManager)
		: base()
	{
		this.heroManager = heroManager;
		this.levelManager = levelManager;
	}

	public override float getDeltaTime()
	{
		return -Time.deltaTime;
	}

	protected override bool checkIfMatchIsFinished()
	{
		return checkIfTimeHasEnded();
	}

	private bool checkIfTimeHasEnded()
	{
		return matchTime <= 0;
	}

	protected override MatchResult generateMatchResult()
	{
		PlayerResult[] results = new PlayerResult[heroManager.getNumSpawnedPlayers()];
		
		int bestAmountOfFlags = calculateBestAmountOfFlags(results.Length);

		for (int i = 0; i < results.Length; i++) {
			CHero hero = heroManager.getHero(i);
			// Every hero tying the maximum wins; with no flags picked the maximum is 0 and every
			// hero wins.
			results[i] = new PlayerResult(hero.getPickedFlags() == bestAmountOfFlags ? PlayerResultState.WINNER : PlayerResultState.LOSER, 0, hero.getKilledEnemies(), hero.getPickedCrystals(), hero.getPickedFlags());
		}
		
		return new MatchResult(CoreSingleton.instance.matchConfiguration.getMode(), results);
	}

	private int calculateBestAmountOfFlags(int amountOfPlayers)
	{
		int bestScore = 0;
		for (int i = 0; i < amountOfPlayers; i++) {
			CHero hero = heroManager.getHero(i);
			bestScore = Math.Max(bestScore, hero.getPickedFlags());
		}
		
		return bestScore;
	}

	public override void update()
	{
		// Keeps the base class raising the enemy survival factor.
		base.update ();

		int flagsThatShouldBeInTheMap = matchConfiguration.getNumPlayers();
		int currentAmountOfFlags = levelManager.getNumFlags();

		// At most one flag is added per update, at a random level position, so a shortage of
		// several flags is refilled over several frames. The target count comes from the
		// configuration, not from the spawned heroes.
		if (currentAmountOfFlags < flagsThatShouldBeInTheMap) {
			Vector3 position = levelManager.GetRandomPosition();
			levelManager.addFlag(position.x, position.y, position.z);
		}
	}
}
