using TaldaRio;

/// <summary>One hidden reward of a bonus game; the widgets also set Selected once it is revealed.</summary>
public class BonusGamePrizeOption : SFSObjectWrapper<BonusGamePrizeOption>
{
    public byte Id { get; private set; }
    public SlotBonusPrizeType Type { get; private set; }
    public int Reward { get; private set; }
    public bool Selected { get; set; }

    public BonusGamePrizeOption(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        Id = rawObj.GetByte("id");
        Type = (SlotBonusPrizeType)rawObj.GetInt("type");
        Reward = rawObj.GetInt("reward");
        Selected = rawObj.GetBool("selected");
    }
}
