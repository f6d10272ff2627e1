/*
 * Static coin balance kept in PlayerPrefs. It loads lazily on first read, with the -1 sentinel
 * meaning not yet loaded, and reports changes through onChanged.
 */
using UnityEngine;

public class Wallet
{
	const string KEY = "adjwiruajwheisasw";
	const int NOT_LOADED = -1;

	private static int coins = NOT_LOADED;

	public delegate void OnChanged(int coins);

	public static OnChanged onChanged;

	public static int Coins {
		get {
			if (coins == NOT_LOADED) {
				coins = PlayerPrefs.GetInt(KEY, 0);

				if (onChanged != null)
					onChanged(coins);
			}

			return coins;
		}
		private set {
			int oldCoins = Wallet.coins;
			Wallet.coins = value;
			PlayerPrefs.SetInt(KEY, coins);

			// Every write is saved, but listeners hear only real changes.
			if (oldCoins != value && onChanged != null)
				onChanged(value);
		}
	}

	public static void AddCoins(int value)
	{
		Coins += value;
	}

	public static void RemoveCoins(int value)
	{
		Coins -= value;
	}
}
