/*
 * Checks the unit book screens through GameHarness. List must build the book from the master units
 * and the user's get flags, and Detail must load its confirm prefab.
 */
using System.Linq;
using Xunit;

public class BookTests
{
    [Fact]
    public void TheBookListsTheNumberedUnitsOfTheMasterData()
    {
        using (var game = new GameHarness())
        {
            GameValue.SetDataForMaster(new JsonObject("{\"now_date\":\"2026/12/01 10:00:00\",\"master_unit\":[{\"id\":7,\"book_id\":2},{\"id\":8,\"book_id\":0},{\"id\":9,\"book_id\":1}]}"));
            GameValue.SetDataForUser(new JsonObject("{\"user_unit_book\":[{\"master_unit_id\":9,\"get_flg\":1}]}"));

            game.Run(GameHarness.C<BookController>().List());

            Assert.Contains("BookListAction.Create", game.Log);
            // Unit 9 (book_id 1) comes before unit 7 (book_id 2), so the book follows book_id
            // order. Unit 8, with book_id 0, is left out.
            Assert.Equal(new[] { 9, 7 }, MasterUnitModel.GetBookList().Select(x => x.id));
            Assert.Equal(1, MasterUnitModel.Find(x => x.id == 9).bookFlg);
            Assert.Equal(0, MasterUnitModel.Find(x => x.id == 7).bookFlg);
        }
    }

    [Fact]
    public void AUnitOfTheBookOpensItsWindow()
    {
        using (var game = new GameHarness())
        {
            game.Run(GameHarness.C<BookController>().Detail(null));

            Assert.Contains("'UI/Book/UnitConfirm'", game.Log);
        }
    }
}
