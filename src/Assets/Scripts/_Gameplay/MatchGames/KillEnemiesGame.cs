/*
 * Timed mode that ends once matchTime reaches zero or below; the winners are the heroes with the
 * highest killed-enemy count.
 */
using System;
using UnityEngine;

public class KillEnemiesGame : GameBehaviour
{
	private CHeroManager heroManager;
	
	public KillEnemiesGame(CHeroManager heroManager, CLevelManager levelManager) : base() {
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
		
		int bestAmountOfKilledEnemies = calculateBestAmountOfDeaths(results.Length);
		
		for (int i = 0; i < results.Length; i++)  {
			CHero hero = heroManager.getHero(i);
			// Every hero tying the maximum wins. With kills 3, 9 and 5 only the second hero wins,
			// and if nobody killed anything every hero wins.
			results[i] = new PlayerResult(hero.getKilledEnemies() == bestAmountOfKilledEnemies ? PlayerResultState.WINNER : PlayerResultState.LOSER, 0, hero.getKilledEnemies(), hero.getPickedCrystals(), hero.getPickedFlags());
		}
		
		return new MatchResult(CoreSingleton.instance.matchConfiguration.getMode(), results);
	}
	
	/// <summary>
	/// Returns the highest getKilledEnemies value among the first amountOfPlayers heroes, starting
	/// from 0.
	/// </summary>
	private int calculateBestAmountOfDeaths(int amountOfPlayers)
	{
		int bestScore = 0;
		for (int i = 0; i < amountOfPlayers; i++) {
			CHero hero = heroManager.getHero(i);
			bestScore = Math.Max(bestScore, hero.getKilledEnemies());
		}
		
		return bestScore;
	}
}
