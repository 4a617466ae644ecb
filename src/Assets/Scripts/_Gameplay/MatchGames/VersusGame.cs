/*
 * Two-team mode: the match ends when TEAM_1 or TEAM_2 has no living hero, and every hero on the
 * team of the first survivor found wins.
 */
using UnityEngine;

public class VersusGame : GameBehaviour
{
	private CHeroManager heroManager;

	public VersusGame(CHeroManager heroManager) : base() {
		this.heroManager = heroManager;
	}

	public override float getDeltaTime()
	{
		return Time.deltaTime;
	}

	protected override bool checkIfMatchIsFinished()
	{
		return allTeamsHasDiedButOne();
	}

	private bool allTeamsHasDiedButOne()
	{
		int heroesNotDead = 0;
		// heroesNotDead counts living TEAM_1 heroes and teamsWithHerosAlive counts living TEAM_2
		// heroes; heroes on any other team are not counted.
		int teamsWithHerosAlive = 0;
		for (int i = 0; i < heroManager.getNumSpawnedPlayers(); i++) {
			CHero hero = heroManager.getHero(i);
			if (hero.isAlive()) {
				if (hero.getTeam() == GameData.Team.TEAM_1) {
					heroesNotDead++;
				} else if (hero.getTeam() == GameData.Team.TEAM_2) {
					teamsWithHerosAlive++;
				}
			}
		}

		return heroesNotDead == 0 || teamsWithHerosAlive == 0;
	}

	protected override MatchResult generateMatchResult()
	{
		PlayerResult[] results = new PlayerResult[heroManager.getNumSpawnedPlayers()];

		int winnerTeam = calculateWinnerTeam ();
		for (int i = 0; i < results.Length; i++) {
			CHero hero = heroManager.getHero(i);
			results[i] = new PlayerResult (hero.getTeam() == winnerTeam ? PlayerResultState.WINNER : PlayerResultState.LOSER, 0, hero.getKilledEnemies(), hero.getPickedCrystals(), hero.getPickedFlags());
		}

		return new MatchResult (CoreSingleton.instance.matchConfiguration.getMode(), results);
	}

	private int calculateWinnerTeam()
	{
		// Returns the team of the first living hero in index order, which is the surviving team
		// once the other is wiped out. With nobody alive it returns TEAM_NONE, so only heroes
		// reporting that team are marked as winners.
		for (int i = 0; i < heroManager.getNumSpawnedPlayers(); i++) {
			CHero hero = heroManager.getHero(i);
			if (hero.isAlive()) {
				return hero.getTeam();
			}
		}
		return GameData.Team.TEAM_NONE;
	}
}
