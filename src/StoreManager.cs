/*
 * Runs a three-character store screen that keeps its state in PlayerPrefs: "Player" is the
 * character being shown (1 to 3), and "UnlockPlayer" is a single number, the highest character
 * bought. Start restores the screen for the stored position. NextButton and PreviousButton step it
 * by one and redraw the model, name and buy button. BuySelected spends "GameCoins" to raise the
 * unlock level, and SelectPlayer moves on only when the shown character is unlocked. Because
 * unlocking is one ordinal, buying character 3 also counts character 2 as unlocked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {


	/// <summary>
	/// Prices[0] is the cost of character 2 and Prices[1] the cost of character 3; character 1 has
	/// no price and never shows the buy button.
	/// </summary>
	public int[] Prices;


	public GameObject Next, Prev,effect;
	public GameObject ErrorPurchase, ErrorCoins;

	public Text BuyPrice, NameLion;

	/// <summary>
	/// specs[0..2] are the three character models; each branch below leaves exactly one of them
	/// active, matching "Player".
	/// </summary>
	public GameObject[] specs;

	public GameObject ButtonClick,BUY;


	// Use this for initialization
	void Start () {

		// First-run defaults: character 1 is shown and only character 1 is unlocked. Save writes
		// the keys out straight away.
		if (PlayerPrefs.HasKey ("Player")) {
		} else {
			PlayerPrefs.SetInt ("Player", 1);
			PlayerPrefs.Save ();
		}

		if (PlayerPrefs.HasKey ("UnlockPlayer")) {
		} else {
			PlayerPrefs.SetInt ("UnlockPlayer", 1);
			PlayerPrefs.Save ();
		}

		// Prev is hidden on the first character and Next on the last, so browsing stays in the
		// range 1 to 3.
		if (PlayerPrefs.GetInt ("Player") == 1) {

			specs [0].SetActive (true);
			specs [1].SetActive (false);
			specs [2].SetActive (false);
			NameLion.text = "Leonardo";
			Prev.SetActive (false);
			Next.SetActive (true);
			BUY.SetActive (false);

		} else if (PlayerPrefs.GetInt ("Player") == 2) {

			specs [0].SetActive (false);
			specs [1].SetActive (true);
			specs [2].SetActive (false);
			NameLion.text = "Davinci";

			Prev.SetActive (true);
			Next.SetActive (true);
			if (PlayerPrefs.GetInt ("UnlockPlayer") >= 2) {
				BUY.SetActive (false);
			} else {
				BuyPrice.text = Prices[0].ToString ();
				BUY.SetActive (true);
			}

		} else if (PlayerPrefs.GetInt ("Player") == 3) {
			specs [0].SetActive (false);
			specs [1].SetActive (false);
			specs [2].SetActive (true);
			NameLion.text = "MechaLion";
			Prev.SetActive (true);
			Next.SetActive (false);

			if (PlayerPrefs.GetInt ("UnlockPlayer") == 3) {
				BUY.SetActive (false);
			} else {
				BuyPrice.text = Prices[1].ToString ();
				BUY.SetActive (true);
			}

		} 

		ErrorCoins.SetActive (false);
		ErrorPurchase.SetActive (false);

	}



	public void NextButton() {

		ErrorCoins.SetActive (false);
		ErrorPurchase.SetActive (false);

		if (PlayerPrefs.GetInt ("Player") == 1) {
			
			PlayerPrefs.SetInt ("Player", 2);

			Prev.SetActive (true);
			Next.SetActive (true);
			effect.SetActive (true);
			specs [0].SetActive (false);
			specs [1].SetActive (true);
			specs [2].SetActive (false);
			NameLion.text = "Davinci";

			if (PlayerPrefs.GetInt ("UnlockPlayer") >= 2) {
				BUY.SetActive (false);
			} else {
				BuyPrice.text = Prices[0].ToString ();
				BUY.SetActive (true);
			}

		} else if(PlayerPrefs.GetInt ("Player") == 2) {

			PlayerPrefs.SetInt ("Player", 3);

			Prev.SetActive (true);
			Next.SetActive (false);
			effect.SetActive (true);
			specs [0].SetActive (false);
			specs [1].SetActive (false);
			specs [2].SetActive (true);
			NameLion.text = "MechaLion";
			if (PlayerPrefs.GetInt ("UnlockPlayer") >= 3) {
				BUY.SetActive (false);
			} else {
				BuyPrice.text = Prices[1].ToString ();
				BUY.SetActive (true);
			}

		}

		// Turning ButtonClick off and on re-enables it on every press, even when it was already
		// active.
		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}



	public void PreviousButton() {

		ErrorCoins.SetActive (false);
		ErrorPurchase.SetActive (false);

		if (PlayerPrefs.GetInt ("Player") == 2) {
			PlayerPrefs.SetInt ("Player", 1);

			Prev.SetActive (false);
			Next.SetActive (true);
			effect.SetActive (true);
			specs [0].SetActive (true);
			specs [1].SetActive (false);
			specs [2].SetActive (false);
			NameLion.text = "Leonardo";
			BUY.SetActive (false);

		} else if (PlayerPrefs.GetInt ("Player") == 3) {
			PlayerPrefs.SetInt ("Player", 2);

			Prev.SetActive (true);
			Next.SetActive (true);
			effect.SetActive (true);
			specs [0].SetActive (false);
			specs [1].SetActive (true);
			specs [2].SetActive (false);
			NameLion.text = "Davinci";

			if (PlayerPrefs.GetInt ("UnlockPlayer") >= 2) {
				BUY.SetActive (false);
			} else {
				BuyPrice.text = Prices[0].ToString ();
				BUY.SetActive (true);
			}
		}

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
	}



	public void BuySelected() {

		if (PlayerPrefs.GetInt ("Player") == 2) {

			// The coin check is strict. With 3000 coins and a price of 3000, the purchase fails
			// and ErrorCoins shows. With 5000 coins, 5000 - 3000 leaves 2000, and the 20000 bonus
			// below brings the total to 22000.
			if ((Prices[0] < PlayerPrefs.GetInt ("GameCoins")) && (PlayerPrefs.GetInt("SelectedPlayer") < 2)) {
				
				PlayerPrefs.SetInt ("GameCoins", (PlayerPrefs.GetInt ("GameCoins") - Prices[0]));
				// UnlockPlayer is overwritten rather than raised, so it becomes exactly this
				// character's number.
				PlayerPrefs.SetInt ("UnlockPlayer", 2);
				playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_UNLOCK_PLAYER_2");
				PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 20000);
				PlayerPrefs.Save ();

				BUY.SetActive (false);

			} else {

				ErrorCoins.SetActive (true);

			}


		} else if (PlayerPrefs.GetInt ("Player") == 3) {

			if ((Prices[1] < PlayerPrefs.GetInt ("GameCoins")) && (PlayerPrefs.GetInt("SelectedPlayer") < 3)) {
				
				PlayerPrefs.SetInt ("GameCoins", (PlayerPrefs.GetInt ("GameCoins") - Prices[1]));
				PlayerPrefs.SetInt ("UnlockPlayer", 3);
				playServicesScript.UnlockAchievement ("ACHIEVEMENT_ID_UNLOCK_PLAYER_3");
				PlayerPrefs.SetInt ("GameCoins", PlayerPrefs.GetInt ("GameCoins") + 20000);
				PlayerPrefs.Save ();
				
				BUY.SetActive (false);

			} else {

				ErrorCoins.SetActive (true);

			}


		}


		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);

	}



	public void SelectPlayer() {

		if (PlayerPrefs.GetInt ("Player") == 1) {

			// Character 1 is always owned, so it goes on to GotoPurchaseCharacter without any
			// check.
			MenuController.instance.GotoPurchaseCharacter ();

		} else if (PlayerPrefs.GetInt ("Player") == 2) {

			if (PlayerPrefs.GetInt ("UnlockPlayer") >= 2) {

				MenuController.instance.GotoLevelSelection ();

			} else {

				// ErrorPurchase stays up until ClosePurchaseError hides it or a Next or Previous
				// press clears it.
				ErrorPurchase.SetActive (true);

			}

		} else if (PlayerPrefs.GetInt ("Player") == 3) {
			
			if (PlayerPrefs.GetInt ("UnlockPlayer") == 3) {

				MenuController.instance.GotoLevelSelection ();

			} else {

				ErrorPurchase.SetActive (true);

			}
		} 

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);

	}


	public void ClosePurchaseError() {

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
		ErrorPurchase.SetActive (false);

	}



	public void CloseErrorCoins() {

		ButtonClick.SetActive (false);
		ButtonClick.SetActive (true);
		ErrorCoins.SetActive (false);
	}



}
