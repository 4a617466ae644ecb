/*
 * Endurance mode with no time limit. A solo match ends when hero 0 dies, and a multiplayer match
 * ends when at most one hero is alive. Solo results always mark the hero as winner; with several
 * spawned heroes only the survivors win.
 */
using UnityEngine;

public class SurvivalGame : GameBehaviour
{
	private CHeroManager heroManager;
	
	public SurvivalGame(CHeroManager heroManager) : base() {
		this.heroManager = heroManager;
	}

	public override float getDeltaTime()
	{
		return Time.deltaTime;
	}
	
	protected override bool checkIfMatchIsFinished()
	{
		// The end check asks the match configuration whether the match is multiplayer, while
		// generateMatchResult decides by whether more than one hero is spawned.
		if (CoreSingleton.instance.matchConfiguration.isMultiplayer())
		{
			return allHeroesHasDiedButOne();
		}
		else
		{
			return allHeroesHaveDied();
		}
	}
	
	private bool allHeroesHaveDied()
	{
		// Only hero 0 is checked, the single hero of a solo match.
		return !heroManager.getHero(0).isAlive();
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
		
		return heroesNotDead <= 1;
	}
	
	protected override MatchResult generateMatchResult()
	{
		
		PlayerResult[] results = new PlayerResult[heroManager.getNumSpawnedPlayers()];
		for (int i = 0; i < results.Length; i++) {
			CHero hero = heroManager.getHero(i);

			PlayerResultState state = PlayerResultState.WINNER;
			if (isMultiplayerMode())
			{
				state = hero.isAlive() ? PlayerResultState.WINNER : PlayerResultState.LOSER;
			}

			results[i] = new PlayerResult (state, 0, hero.getKilledEnemies(), hero.getPickedCrystals(), hero.getPickedFlags());
		}
		
		return new MatchResult (CoreSingleton.instance.matchConfiguration.getMode(), results);
	}
	
	private bool isMultiplayerMode()
	{
		return heroManager.getNumSpawnedPlayers() > 1;
	}
}
