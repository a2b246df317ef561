/*
 * Extends the store popup for this game. It reports completed purchases to the current
 * LocoSlotsGameScene, shows the player's level in the shop label and picks a VIP badge from the
 * loyalty tier. Its purchase handler is attached in OnAwake and detached in OnDie.
 */
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

public class PopupStoreLocoSlots : PopupStore
{
    protected override void OnAwake()
    {
        base.OnAwake();

        // Removing the handler before adding it keeps a single subscription, even if OnAwake runs
        // again for the same popup.
        StoreController.Instance.OnStorePurchase -= PurchaseCallback;
        StoreController.Instance.OnStorePurchase += PurchaseCallback;
    }

    public void PurchaseCallback(string reason, PaymentReceipt receipt)
    {
        LocoSlotsGameScene keeper = Node.CurrentScene as LocoSlotsGameScene;
        // OnPurchaseComplete runs only when the reason equals completed, ignoring case, and the
        // current scene is this game's scene.
        if (keeper && "completed".EqualsIgnoreCase(reason))
        {
            keeper.OnPurchaseComplete();
        }
    }

    public override void Init(Sfs2X.Entities.Data.ISFSObject parameters)
    {
        base.Init(parameters);

        var levelLabel = GetChildLabel("LabelShopLevel");
        if (levelLabel)
        {
            levelLabel.text = Locales.Instance.Get("PopupStoreLocoSlots.ShopLevel", gameClient.Player.UserVariables.Level);
        }

        var vipButton = GetChildSprite("ButtonVIP");
        if (vipButton)
        {    
            switch(gameClient.Player.UserVariables.LoyaltyRangeIndex)
            {
                case 1:
                    vipButton.SetSprite("Vip_bronze");
                    break;
                case 2:
                    vipButton.SetSprite("Vip_silver");
                    break;
                case 3:
                    vipButton.SetSprite("Vip_gold");
                    break;
                case 4:
                    vipButton.SetSprite("Vip_platinum");
                    break;
                case 5:
                    vipButton.SetSprite("Vip_diamond");
                    break;
                case 6:
                    vipButton.SetSprite("Vip_doublediamond");
                    break;
                // Indexes 1 to 6 map to tiers; any other value, such as 0, shows the bronze badge.
                default:
                    vipButton.SetSprite("Vip_bronze");
                    break;
            }
        }
    }

    protected override void OnDie()
    {
        // The handler is detached only while a store controller instance still exists.
        if (StoreController.Instance)
        {
            StoreController.Instance.OnStorePurchase -= PurchaseCallback;
        }

        base.OnDie();
    }
}
