using Xunit;

public class HangarTests {
	[Fact]
	public void ShopOpensWithItsItemsAndClosesSaving() {
		Play play = new Play().Run("wait 1", "click btn_shop", "wait 1");
		Assert.Equal("Shop tutorial 1.1.", play.Text("TextWindow(Clone)/ScrollableArea_Vertical/Content/text"));
		play.Run("click TextWindow(Clone)/btn_back", "wait 0.5");
		Assert.Equal("| 400", play.Text("CreditsText(Clone)"));
		Assert.Equal("Avenger", play.Text("Content_1/shop_list_item(Clone)[0]/title"));
		play.Run("key Escape", "wait 1");
		Assert.Null(play.Find("UI_Shop(Clone)"));
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(play.Data, "save.dat")));
	}
}
