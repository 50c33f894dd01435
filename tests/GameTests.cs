using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>The game as the example host starts and drives it: scene 0 first, then a player's input.</summary>
public class GameTests
{
	public GameTests () => Host.Boot ();

	static void Run (params string[] lines)
	{
		foreach (var line in lines)
			Host.Do (line);
	}

	[Fact]
	public void SplashOpensTheMainMenuAfterSixSeconds ()
	{
		Run ("wait 5.9");
		Assert.Equal (0, Application.loadedLevel);
		Run ("wait 0.2");
		Assert.Equal ("StartScene", Application.loadedLevelName);
	}
}
