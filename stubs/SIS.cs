// Stand-in for the in-app purchase plug-in (namespace SIS). It stands in for billing, so it answers
// unpaid: PurchaseProduct buys nothing and a restore finds nothing. Only a test's own call marks a
// product purchased, through DBManager.purchased, which only the tests can reach.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace SIS
{
    public static class DBManager
    {
        internal static readonly HashSet<string> purchased = new();

        public static bool isPurchased(string id) => purchased.Contains(id);
    }

    public static class IAPManager
    {
        public static void PurchaseProduct(string id) { }
    }

    public class UIText : MonoBehaviour { }
}
