/*
 * Timed mode that ends once matchTime, set through setCurrentTime, reaches zero or below, and
 * rewards the heroes holding the most crystals. getDeltaTime returns a negative step, in line with
 * that countdown end.
 */
using System;
using UnityEngine;

public class CrystalAttackGame : GameBehaviour
{
	private CHeroManager heroManager;

	public CrystalAttackGame(CHeroManager heroManager) : base() {
		this.heroManager = heroManager;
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

		int bestScore = calculateBestAmountOfCrystals(results.Length);

		for (int i = 0; i < results.Length; i++)  {
			CHero hero = heroManager.getHero(i);
			// Every hero whose crystal count equals the maximum wins, so ties give several
			// winners. With counts 4, 7 and 7 the last two win, and if nobody picked a crystal
			// every hero wins with 0.
			results[i] = new PlayerResult(hero.getPickedCrystals() == bestScore ? PlayerResultState.WINNER : PlayerResultState.LOSER, 0, hero.getKilledEnemies(), hero.getPickedCrystals(), hero.getPickedFlags());
		}

		return new MatchResult(CoreSingleton.instance.matchConfiguration.getMode(), results);
	}

	private int calculateBestAmountOfCrystals(int amountOfPlayers)
	{
		int bestScore = 0;
		for (int i = 0; i < amountOfPlayers; i++) {
			CHero hero = heroManager.getHero(i);
			bestScore = Math.Max(bestScore, hero.getPickedCrystals());
		}

		return bestScore;
	}
}
