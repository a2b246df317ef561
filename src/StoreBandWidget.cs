/*
 * Base for one purchasable pack row: a subclass builds the row in Init, records the method and
 * position with SetupPurchaseParameters, and hands a purchase of the pack to StoreController
 * through BeginPurchase.
 */
using Sfs2X.Entities.Data;
using TaldaRio;

/// <summary>One pack row of the store popup; games lay the row out in Init.</summary>
public abstract class StoreBandWidget : WidgetContainer
{
    public string PaymentMethod { get; private set; }
    public int Position { get; private set; }

    public abstract void Init(string paymentMethod, ISFSArray paymentMethods, ISFSObject pack, int pos);

    protected void SetupPurchaseParameters(string paymentMethod, int pos)
    {
        PaymentMethod = paymentMethod;
        Position = pos;
    }

    protected void BeginPurchase(string paymentMethod, ISFSArray paymentMethods, ISFSObject pack)
    {
        StoreController.Instance.BeginPurchase(paymentMethod, pack);
    }

    protected string GetLabelPriceText(string paymentMethod, ISFSObject pack)
    {
        return pack.GetUtfString("price");
    }
}
