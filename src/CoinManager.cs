/*
 * Keeps process-wide static counts of coins registered and collected; the increment methods return
 * the new count, and ResetCoins zeroes both.
 */
using UnityEngine;

public class CoinManager : MonoBehaviour
{

	public static int COINS_COLLECTED;
	public static int COINS_REGISTERED = 0;

	public static int RegisterCoin()
	{
		return ++COINS_REGISTERED;
	}

	public static int CollectCoin()
	{
		return ++COINS_COLLECTED;
	}

	public static void ResetCoins()
	{
		COINS_REGISTERED = COINS_COLLECTED = 0;
	}
    
}
