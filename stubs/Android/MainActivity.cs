// Stands in for the Android side of the game (com.dalbetra.game.MainActivity): channel, billing, exchange and pending orders, answering as UnitySendMessage does.
using UnityEngine;

namespace com.dalbetra.game
{
    public class MainActivity
    {
        public static string channel = "";
        /// <summary>Only a test sets these: a paid purchase, an exchanged item, a pending order.</summary>
        public static bool answerPaid;
        public static string exchangeItem;
        public static string pendingOrder;
        public static bool exitRequested;

        private static MainActivity instance = new MainActivity();

        /// <summary>Asked once a run, when InteractiveManager wakes: the activity has signed the player in and answers LoginCallBack.</summary>
        public static MainActivity getInstance()
        {
            UnitySendMessage("LoginCallBack", "");
            return instance;
        }

        public string getChannelID()
        {
            return channel;
        }

        public void Message(string text)
        {
            Debug.Log("[Android] " + text);
        }

        public void ExitGame()
        {
            Debug.Log("[Android] ExitGame");
            exitRequested = true;
        }

        /// <summary>Billing: unpaid unless a test said otherwise.</summary>
        public void purchaseProduct(string productId)
        {
            UnitySendMessage(answerPaid ? "BuySuccess" : "purchaseFail", productId);
        }

        public void Exchange()
        {
            if (exchangeItem != null)
            {
                UnitySendMessage("ExchangeSuccess", exchangeItem);
            }
        }

        public void OppoMoreMarvellous()
        {
            Debug.Log("[Android] OppoMoreMarvellous");
        }

        public void supplementPurchase()
        {
            if (pendingOrder != null)
            {
                UnitySendMessage("BuDan", pendingOrder);
            }
        }

        private static void UnitySendMessage(string method, string argument)
        {
            GameObject.Find("InteractiveManager").SendMessage(method, argument);
        }
    }
}
