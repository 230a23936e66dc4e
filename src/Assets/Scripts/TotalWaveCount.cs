using UnityEngine;

// Sets the score
public class TotalWaveCount : MonoBehaviour
{
	/// <summary>
	/// Reports the score to the leaderboard at start
	/// </summary>
	private void Start ()
	{
		// Reports nothing unless both singletons exist; the wave count reached becomes the
		// leaderboard score.
		if( GPManager.Instance != null && GeneralManager.Instance != null )
		{
			int wave = GeneralManager.Instance.getWaveCount();
			string str = wave.ToString();
			long score = long.Parse( str );
			GPManager.Instance.ReportScore( "LEADERBOARD_ID_PLACEHOLDER", score );
		}
	}
}
