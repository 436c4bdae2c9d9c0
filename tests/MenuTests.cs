using GameScripts;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void TouchToPlayLeadsToTheMainMenu()
	{
		Assert.False(MainMenuUIController.instance.isMainMenuShowing);
		Play("click btTouchToPlay", "wait 1");
		Assert.True(MainMenuUIController.instance.isMainMenuShowing);
	}
}
