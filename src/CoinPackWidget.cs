using UnityEngine;

// This is all goop which is a ui widget for displaying things like this...
// http://www.gamasutra.com/view/news/213512/Too_damn_many_forms_of_Wonderputt_making_IAP_art.php
public class CoinPackWidget : MonoBehaviour {
    public string currencyPrefix;
    public UILabel currencyAmountLabel;
    public UILabel priceLabel;
    public UILabel descriptionLabel;
    public GameObject purchasedWidget;  // For the lifetime purchase widget

    public void UpdateWithItemId (string id) {
        // Without the manager, labels keep their previous text.
        if (InAppPurchaseManager.instance == null) return;

        if (priceLabel != null) {
            priceLabel.text = InAppPurchaseManager.instance.GetLocalizedPriceForItem(id);
        }
        if (currencyAmountLabel != null) {
            // N0 groups thousands with no decimals, e.g. 10000 becomes "10,000" under an English
            // culture.
            currencyAmountLabel.text = currencyPrefix + InAppPurchaseManager.instance.GetCurrencyAmountForItem(id).ToString("N0");
        }
        if (descriptionLabel != null) {
            descriptionLabel.text = InAppPurchaseManager.instance.GetLocalizedDescriptionForItem(id).ToUpper();
        }
        if (purchasedWidget != null) {   // Only for the ads-removal purchase widget
            // A positive balance marks the lifetime item as owned: the purchased badge is shown
            // and this widget hidden.
            bool purchased = (InAppPurchaseManager.instance.GetItemBalance(id) > 0);
            purchasedWidget.SetActive(purchased);
            gameObject.SetActive(!purchased);
        }
    }
}
