/*
 * Starts the game, checks the launcher creates the front end, and reaches the main menu after a
 * tap.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void Game_StartsThroughTheLauncher_ToTheMainMenu()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Run("wait 1");
			Assert.NotNull(game.FrontEnd);
			game.Run("wait 8", "click 480 320", "wait 1");
			Assert.Equal(FrontEndStateEnum.MainMenu, game.FrontEnd.GetFrontEndState());
		}
	}
}
