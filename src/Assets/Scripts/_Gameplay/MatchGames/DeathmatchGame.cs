/*
 * Last-hero-standing mode: the match ends when at most one spawned hero is alive, and the results
 * mark whoever is still alive as the winner.
 */
using UnityEngine;

public class DeathmatchGame : GameBehaviour
{
	private CHeroManager heroManager;

	public DeathmatchGame(CHeroManager heroManager) : base() {
		this.heroManager = heroManager;
	}

	public override float getDeltaTime()
	{
		return Time.deltaTime;
	}

	protected override bool checkIfMatchIsFinished()
	{
		return allHeroesHasDiedButOne();
	}

	private bool allHeroesHasDiedButOne()
	{
		int heroesNotDead = 0;
		for (int i = 0; i < heroManager.getNumSpawnedPlayers(); i++) {
			CHero hero = heroManager.getHero(i);
			if (hero.isAlive()) {
				heroesNotDead++;
			}
		}

		// Zero also ends the match, so if the last heroes die in the same frame every hero is
		// marked as a loser.
		return heroesNotDead <= 1;
	}

	protected override MatchResult generateMatchResult()
	{
		PlayerResult[] results = new PlayerResult[heroManager.getNumSpawnedPlayers()];
		for (int i = 0; i < results.Length; i++) {
			CHero hero = heroManager.getHero(i);
			results[i] = new PlayerResult (hero.isAlive() ? PlayerResultState.WINNER : PlayerResultState.LOSER, 0, hero.getKilledEnemies(), hero.getPickedCrystals(), hero.getPickedFlags());
		}

		return new MatchResult (CoreSingleton.instance.matchConfiguration.getMode(), results);
	}
}
