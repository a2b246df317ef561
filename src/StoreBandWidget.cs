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

    /// <summary>Buys with the given method, or the first the server offers when none is given.</summary>
    protected void BeginPurchase(string paymentMethod, ISFSArray paymentMethods, ISFSObject pack)
    {
        if (string.IsNullOrEmpty(paymentMethod) && paymentMethods != null && paymentMethods.Size() > 0)
        {
            paymentMethod = paymentMethods.GetUtfString(0);
        }
        StoreController.Instance.BeginPurchase(paymentMethod, pack);
    }

    protected string GetLabelPriceText(string paymentMethod, ISFSObject pack)
    {
        return pack.ContainsKey("price") ? pack.GetUtfString("price") : string.Empty;
    }
}
