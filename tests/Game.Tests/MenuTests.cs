/*
 * Checks that the menu list clears the main screen and that each web page routine opens the web
 * view window without posting a scene.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheListClearsTheScreenAndOpensTheMenu()
	{
		using (var game = new GameHarness())
		{
			// Placed under Main so the test can see List destroy what the screen held; Unity's
			// overloaded equality makes a destroyed object compare equal to null.
			var old = new GameObject("OldScreen");
			old.transform.parent = GameCore.instance.Main.transform;

			game.Run(GameHarness.C<MenuController>().List());

			Assert.True(old == null);
			Assert.Empty(game.Scenes);
			game.StoppedAt("Menu/List", "MenuListAction.Create");
		}
	}

	[Theory]
	[InlineData("Help")]
	[InlineData("Beginner")]
	[InlineData("Commerce")]
	public void EachWebPageOpensInTheWebViewWindow(string page)
	{
		using (var game = new GameHarness())
		{
			UserModel.myUser.gameKey = "key-1";
			// Sets the three master define keys the pages read; the beginner value carries a
			// format slot.
			GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_define_list\":[{\"key\":\"HELP_URL\",\"value\":\"http://127.0.0.1/help\"},{\"key\":\"BEGINNER_URL\",\"value\":\"http://127.0.0.1/beginner?key={0}\"},{\"key\":\"INFO_COMMERCE_URL\",\"value\":\"http://127.0.0.1/commerce\"}]}"));
			var menu = GameHarness.C<MenuController>();
			IEnumerator routine = page == "Help" ? menu.Help() : page == "Beginner" ? menu.Beginner() : menu.Commerce();

			game.Run(routine);

			Assert.Empty(game.Scenes);
			game.StoppedAt("Network/Info", "WebViewWindowAction.Create");
			Assert.Contains("MenuController+<" + page + ">", game.Log);
		}
	}
}
