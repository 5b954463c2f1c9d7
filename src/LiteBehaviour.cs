using UnityEngine;

/// <summary>
/// LevelPoint compares MAX_LITE_LEVEL with the 1-based position from NewLevelMap.levelToNumber, so
/// 13 means the thirteenth level_map entry.
/// </summary>
public class LiteBehaviour : MonoBehaviour {

	/// <summary>
	/// Whether we are in lite or the full version of the game
	/// </summary>
	public const bool IS_LITE = true;

    /// <summary>
    /// For which market is the game compiled
    /// </summary>
    public const Market MARKET = Market.Play;

    /// <summary>
    /// Defines the maxmimum lite level. Each level greater than this one
    /// can't be played in lite.
    /// </summary>
    public const int MAX_LITE_LEVEL = 13;

	/// <summary>
	/// Link to market page of the game
	/// </summary>
	private const string MARKET_LINK_PLAY = "market://details?id=com.tornero.kingscanfly";

	private const string MARKET_LINK_AMAZON = "http://www.amazon.com/gp/mas/dl/android?p=com.tornero.kingscanfly";

	/// <summary>
	/// Defines the market in which the game runs.
	/// </summary>
    public enum Market
	{
        Play,
        Amazon,
        None
	}

	private void ViewFullClicked()
    {
		string marketLink = MARKET_LINK_PLAY;
		Application.OpenURL(marketLink);
	}
}
