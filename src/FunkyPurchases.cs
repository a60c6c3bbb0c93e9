/*
 * Init sets the static initialized flag on its first call; later calls leave it unchanged.
 */
using UnityEngine;

public class FunkyPurchases
{
    public static bool initialized = false;

    public static void Init()
    {
        if (!initialized) {
            initialized = true;
        }
    }

    public static void BuyConsumable(string iapId)
    {
    }

    public static void BuyNonConsumable(string iapId)
    {
    }
}
