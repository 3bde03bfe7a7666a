// Stand-in for the phone's native side (Google Play billing): a purchase always answers unpaid,
// unless a test's own call sets AnswerPaid. The answer goes back to the game by message, as the
// phone's plugin does: SendMessage to the receiver object named by the game.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NativePlatform
{
    public static class NativeBilling
    {
        private static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>
        /// False: every purchase answers unpaid. Only a test sets it to true.
        /// </summary>
        public static bool AnswerPaid { get; set; }

        /// <summary>
        /// Answers on `receiver` with PaymentSuccess(sku) when paid, else PaymentFailure(message).
        /// </summary>
        public static void Purchase(string sku, string receiver)
        {
            GameObject target = GameObject.Find(receiver);
            if (AnswerPaid)
            {
                owned.Add(sku);
                Console.WriteLine("[native] billing: " + sku + " paid");
                target.SendMessage("PaymentSuccess", sku);
            }
            else
            {
                Console.WriteLine("[native] billing: " + sku + " not paid");
                target.SendMessage("PaymentFailure", "purchase of " + sku + " not paid");
            }
        }

        public static bool IsOwned(string sku)
        {
            return owned.Contains(sku);
        }
    }
}
