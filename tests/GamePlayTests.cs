using UnityEngine;
using Xunit;

public class GamePlayTests : SceneTest
{
	[Fact]
	public void NextLevelUnlocksOnlyPastTheHighestUnlockedLevel ()
	{
		var gm = Load<GamePlayManager> ("GamePlay");
		gm.nextLevel ();
		Assert.Equal (2, GameConstants.activeLevel);
		Assert.Equal (2, PlayerPrefs.GetInt (GameConstants.unlockedLevels));

		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 5);
		gm.nextLevel ();
		Assert.Equal (3, GameConstants.activeLevel);
		Assert.Equal (5, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
	}
}
