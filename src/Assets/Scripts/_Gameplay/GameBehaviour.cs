/*
 * Base for match modes: it holds the enemy survival factor, which starts at 3 and rises over time,
 * and caches the match result. Subclasses decide when the match ends and who wins. isMatchFinished
 * builds the result once and then keeps returning true.
 */
using UnityEngine;

public abstract class GameBehaviour
{
	private MatchResult result;
	protected MatchConfiguration matchConfiguration;
	protected float matchTime;

	#region Overridable methods

	public GameBehaviour()
	{
		matchConfiguration = CoreSingleton.instance.matchConfiguration;
		resetMatch();
	}

	public void resetMatch()
	{
		result = null;
		matchConfiguration.currentSurvivalFactorForEnemies = 3;
	}

	public void setCurrentTime(float value)
	{
		matchTime = value;
	}
    private const float TIME_BEFORE_IMPROVE_ENEMIES = 3f;
    float _fFactorTime = TIME_BEFORE_IMPROVE_ENEMIES;

	public virtual void update()
	{
        // Every 3 seconds of summed frame time adds 0.1 to the factor; after 30 s it is 3 + 10 ×
        // 0.1 = 4.0.
        _fFactorTime -= Time.deltaTime;
        if (_fFactorTime <= 0f)
        {
            _fFactorTime = TIME_BEFORE_IMPROVE_ENEMIES;
            matchConfiguration.currentSurvivalFactorForEnemies += 0.1f;
        }
    }

	#endregion
	#region Abstract methods
	public abstract float getDeltaTime();
	protected abstract bool checkIfMatchIsFinished();
	protected abstract MatchResult generateMatchResult();
	#endregion

	public bool isMatchFinished()
	{
		if (result != null) {
			return true;
		}
		bool matchFinished = checkIfMatchIsFinished ();
		if (matchFinished) {
			result = generateMatchResult ();
		}

		return matchFinished;
	}

	public MatchResult getMatchResult()
	{
		return result;
	}
}
