/*
 * Checks the character store reached from the menu: browsing with the arrows, each character's
 * name, price and material set, buying with coins, and selecting only owned characters. OpenStore
 * replays a first launch, including the 10000-coin claim, then presses Start, so each store test
 * begins on the first character with that balance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests {
	static string Name { get { return Play.Find ("NameLion").GetComponent<Text> ().text; } }

	static string[] Materials { get { return Play.Find ("MenuLion").GetComponent<MeshRenderer> ().materials.Select (m => m.name).ToArray (); } }

	static void OpenStore (params (string, int)[] prefs) {
		Play.Begin ("Splash", prefs);
		Play.Run ("wait 5.1", "click MenuController ClaimButton", "click MenuController StartButtonPress");
	}

	[Fact]
	public void BrowseBuyAndSelectCharacters () {
		OpenStore ();
		Assert.Equal ("Leonardo", Name);
		Assert.False (Play.Shown ("BUY") || Play.Shown ("Prev"));
		// The first character is owned, so selecting it leads through PurchaseCharacter to level
		// selection.
		Play.Run ("click Store SelectPlayer");
		Assert.True (Play.Shown ("PurchaseCharacter"));
		Play.Run ("click MenuController ExitPurchaseCharacter");
		Assert.True (Play.Shown ("LevelSelection"));

		// Next saves the browsed character in Player even before it is bought.
		Play.Run ("click MenuController GotoStoreSelection", "click Store NextButton");
		Assert.Equal ("Davinci", Name);
		Assert.Equal (2, PlayerPrefs.GetInt ("Player"));
		Assert.Equal ("30000", Play.Find ("BuyPrice").GetComponent<Text> ().text);
		Assert.True (Play.Shown ("BUY") && Play.Shown ("Specs2") && Play.Shown ("Effect"));
		Play.Run ("wait 0.5");
		Assert.False (Play.Shown ("Effect"));
		Assert.Equal (new[] { "Colour4", "Colour5", "Colour6" }, Materials);
		// Selecting an unbought character shows ErrorPurchase. Buying with 10000 coins against the
		// 30000 price shows ErrorCoins and leaves the balance unchanged.
		Play.Run ("click Store SelectPlayer");
		Assert.True (Play.Shown ("ErrorPurchase"));
		Play.Run ("click Store ClosePurchaseError", "click Store BuySelected");
		Assert.False (Play.Shown ("ErrorPurchase"));
		Assert.True (Play.Shown ("ErrorCoins"));
		Assert.Equal (10000, PlayerPrefs.GetInt ("GameCoins"));

		// With 50000 the purchase succeeds, leaving 40000 coins, hiding the price and saving 2 in
		// UnlockPlayer.
		PlayerPrefs.SetInt ("GameCoins", 50000);
		Play.Run ("click Store CloseErrorCoins", "click Store BuySelected");
		Assert.False (Play.Shown ("ErrorCoins") || Play.Shown ("BUY") || Play.Shown ("BuyPrice"));
		Assert.Equal (40000, PlayerPrefs.GetInt ("GameCoins"));
		Assert.Equal (2, PlayerPrefs.GetInt ("UnlockPlayer"));
		Assert.Contains ("ACHIEVEMENT_ID_UNLOCK_PLAYER_2", Play.Printed);

		// The third character is the last, so the Next arrow hides.
		Play.Run ("click Store NextButton");
		Assert.Equal ("MechaLion", Name);
		Assert.Equal ("60000", Play.Find ("BuyPrice").GetComponent<Text> ().text);
		Assert.False (Play.Shown ("Next"));
		Assert.True (Play.Shown ("Effect"));
		Assert.Equal (new[] { "Colour7", "Colour8", "Colour9" }, Materials);
		Play.Run ("click Store PreviousButton", "click Store PreviousButton");
		Assert.Equal ("Leonardo", Name);
		Assert.Equal (new[] { "Colour1", "Colour2", "Colour3" }, Materials);
		Play.Run ("click Store NextButton", "click Store SelectPlayer");
		Assert.True (Play.Shown ("LevelSelection"));
		Assert.False (Play.Shown ("Store"));
		Assert.Empty (PlayerLoop.Exceptions);
	}

	[Fact]
	public void ABalanceEqualToThePriceIsRefusedAndLockedCharactersStayLocked () {
		OpenStore ();
		// A balance exactly equal to the 60000 price is refused, while 60001 is accepted and
		// leaves 20001.
		PlayerPrefs.SetInt ("GameCoins", 60000);
		Play.Run ("click Store NextButton", "click Store NextButton", "click Store BuySelected");
		Assert.True (Play.Shown ("ErrorCoins"));
		Assert.Equal (60000, PlayerPrefs.GetInt ("GameCoins"));
		Play.Run ("click Store SelectPlayer");
		Assert.True (Play.Shown ("ErrorPurchase"));

		PlayerPrefs.SetInt ("GameCoins", 60001);
		Play.Run ("click Store BuySelected");
		Assert.Equal (20001, PlayerPrefs.GetInt ("GameCoins"));
		// With UnlockPlayer at 3, character 2 shows as owned and can be selected.
		Assert.Equal (3, PlayerPrefs.GetInt ("UnlockPlayer"));
		Play.Run ("click Store PreviousButton");
		Assert.False (Play.Shown ("BUY"));
		Play.Run ("click Store SelectPlayer");
		Assert.True (Play.Shown ("LevelSelection"));
	}

	[Fact]
	public void TheStoreOpensOnTheSavedCharacter () {
		Play.Begin ("Menu", ("GameCoins", 10000), ("UnlockedLevels", 1), ("Player", 3), ("UnlockPlayer", 2));
		// The saved Player 3 is still locked by UnlockPlayer 2. The static flag asks the menu to
		// open the store, and the menu clears it, opening on that character with its price.
		MenuController.nextpressed = true;
		Play.Run ("wait 0.04");
		Assert.True (Play.Shown ("Store"));
		Assert.False (MenuController.nextpressed);
		Assert.Equal ("MechaLion", Name);
		Assert.True (Play.Shown ("BUY"));
		Assert.Equal ("60000", Play.Find ("BuyPrice").GetComponent<Text> ().text);
	}
}
