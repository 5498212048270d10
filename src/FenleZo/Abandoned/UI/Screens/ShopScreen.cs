/*
 * Shop screen. On each show it fills in localized prices for the chapter, bundle and no-ads
 * products, looked up by product id in the purchase manager. It also sets the VIP discount text
 * and shows the restore-purchases button only on iPhone and macOS players. The buy and restore
 * buttons play a click and pass the request on to PurchaseManager.
 */
using UnityEngine;
using Abandoned.Audio;
using FenleZo.Abandoned.Model.Managers;
using UnityEngine.UI;

namespace FenleZo.Abandoned.UI.Screens
{
    public class ShopScreen : BaseScreen
    {
        public GameObject restorePurchasesObject;

        [Header("Prices")]
        public Text priceChapter2;
        public Text priceChapter3;
        public Text priceVip;
        public LocalizedTextProUI discountVip;
        public Text priceNoAds;

        void Start()
        {
            BackAction = MenuController.Instance.mainMenuScreen.ShowScreen;
        }

        protected override void BeforeShow()
        {
            // Restore purchases is offered only on iPhone and macOS players and hidden on every
            // other platform.
            if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                restorePurchasesObject.SetActive(true);
            }
            else
            {
                restorePurchasesObject.SetActive(false);
            }

            // Each price comes from the purchase manager's product table, keyed by product id.
            // Prices therefore depend on product data already being loaded into that table when
            // the screen opens.
            priceChapter2.text = PurchaseManager.Instance.localizedProducts["com.welrevel.throughabandoned.chapter2"].localizedPriceString;
            priceChapter3.text = PurchaseManager.Instance.localizedProducts["com.welrevel.throughabandoned.chapter3"].localizedPriceString;
            priceVip.text = PurchaseManager.Instance.localizedProducts["com.welrevel.throughabandoned.chapter23"].localizedPriceString;
            priceNoAds.text = PurchaseManager.Instance.localizedProducts["com.welrevel.throughabandoned.noads"].localizedPriceString;

            // Puts the discount number into the first key of the localized label, the same way the
            // main menu does.
            discountVip.keys[0] = PurchaseManager.Instance.discount.ToString();
            discountVip.UpdateTexts();
        }

        public void BuyChapter(int id)
        {
            AudioManager.Instance.ClickSound();
            PurchaseManager.Instance.BuyChapter(id);
        }

        public void BuyRemoveAds()
        {
            AudioManager.Instance.ClickSound();
            PurchaseManager.Instance.BuyRemoveAds();
        }

        public void RestorePurchases()
        {
            AudioManager.Instance.ClickSound();
            PurchaseManager.Instance.RestorePurchases();
        }

        /// <summary>
        /// Public so that it can be called once the no-ads purchase completes; it returns to the
        /// main menu.
        /// </summary>
        public void RemoveAdsDone()
        {
            MenuController.Instance.mainMenuScreen.ShowScreen();
        }
    }
}
