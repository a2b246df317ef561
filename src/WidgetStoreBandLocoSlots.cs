/*
 * Store band for one coin pack shown at position pos. Init picks a badge and coin icon by
 * position, then shows the amount, the pre-multiplier amount, the multiplier tag, the loyalty
 * points and the price. It also wires the buy button to BeginPurchase with the given payment
 * method and pack.
 */
using TaldaRio.Extensions;
using Sfs2X.Entities.Data;
using UnityEngine;

public class WidgetStoreBandLocoSlots : StoreBandWidget
{
    public WidgetStoreBandLocoSlots() : base()
    {
    }

    public override void Init(string paymentMethod, ISFSArray paymentMethods, ISFSObject pack, int pos)
    {
        SetupPurchaseParameters(paymentMethod, pos);

        // Position 1 shows the BestValue badge and position 3 shows MostPopular. Any other
        // position hides the badge.
        if (pos == 1)
        {
            GetChildSprite("SpriteBestValue").SetSprite("BestValue");
        }
        else if (pos == 3)
        {
            GetChildSprite("SpriteBestValue").SetSprite("MostPopular");
        }
        else
        {
            GetChildSprite("SpriteBestValue").gameObject.SetActive(false);
        }

        // The icon name is built from the position; for example, pos 2 uses coins2.
        GetChildSprite("CoinsIcon").SetSprite("coins" + pos);

        int amount = pack.GetInt("amount");
        // A missing multiplier counts as 0, which hides the old value and the multiplier tag
        // below.
        int multiplier = pack.ContainsKey("multiplier") ? pack.GetInt("multiplier") : 0;

        tk2dTextMesh oldValue = GetChildLabel("LabelOldValue");

        if (multiplier == 0)
        {
            oldValue.gameObject.SetActive(false);
            GetChildSprite("Sprite2x1").gameObject.SetActive(false);
        }
        else
        {
            // This is integer division. Amount 25000 with multiplier 2 shows an old value of 12500
            // and the tag 2X1, while amount 1000 with multiplier 3 shows 333.
            int original = amount / multiplier;

            oldValue.text = original.ToStringLocale();

            GetChildLabel("Label2x1").text = multiplier + "X1";
        }

        GetChildLabel("LabelValue").text = amount.ToStringLocale();

        // A pack without loyaltyPoints shows +0 Loyalty Points.
        int loyaltyPoints = pack.GetInt("loyaltyPoints", 0);

        GetChildLabel("LabelLoyaltyPoints").text = "+" + loyaltyPoints.ToStringLocale() + " Loyalty Points";

        TaldaRio.Button btnBuy = GetChildButton("ButtonBuy");

        // The handler captures paymentMethod, paymentMethods and pack, so each tap purchases the
        // pack passed to this Init call.
        btnBuy.OnTouched = delegate(TaldaRio.Button _)
        {
            BeginPurchase(paymentMethod, paymentMethods, pack);
        };

        tk2dTextMesh labelPrice = GetChildLabel("LabelPrice");

        labelPrice.text = GetLabelPriceText(paymentMethod, pack);
    }
}
