/*
 * Spends the given number of coins from the in-app purchase inventory's "coin" currency.
 */
using Digicrafts.IAP.Pro;
using Digicrafts.IAP.Pro.Core;
using UnityEngine;

public class CoinsShop : MonoBehaviour
{
    public void Consume(int amount)  {
        IAPCurrency curr = IAPInventoryManager.GetCurrency("coin");
        curr.Consume(amount, false);
    }
}
