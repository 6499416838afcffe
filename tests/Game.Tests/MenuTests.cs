using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartFadesTheLogosShowsProgressAndLoadsTheMainMenu()
	{
		Run.From(null);
		Assert.Equal("Logo", Application.loadedLevelName);
		StandIn.Run(6.2f);
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.True(GameObject.Find("Progress").activeSelf);
		StandIn.Run(2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
