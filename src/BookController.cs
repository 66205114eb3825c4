/*
 * Opens the book list screen and its unit detail window, each as a coroutine that blocks clicks
 * until its UI is ready. List builds the screen from scratch behind a fade and fills it with
 * UpdateListAsync. ReList reuses the existing BookListAction.instance, so List must have created
 * one first, and Detail opens a window for one MasterUnitModel.
 */
using System.Collections;

public class BookController : CommonController
{
	public IEnumerator List()
	{
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		GameCore.instance.Refresh();
		yield return null;

		BookListAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return null;

        yield return StartCoroutine(BookListAction.instance.UpdateListAsync());

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator ReList()
	{
		GameCore.instance.ActiveClick(false);

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

        // No Refresh or Create runs here; only the existing instance's UI and list are updated.
        BookListAction.instance.UpdateUI();

        yield return StartCoroutine(BookListAction.instance.UpdateListAsync());

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Detail(MasterUnitModel masterUnit)
	{
		GameCore.instance.ActiveClick(false);
		yield return null;

		BookUnitWindowAction.Create(GameCore.instance.Main, 3500, masterUnit);
		yield return null;

		GameCore.instance.ActiveClick(true);
	}
}
