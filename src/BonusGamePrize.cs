/// <summary>One pick of a bonus game: position, option revealed, option ids won and the line (page) it was made on.</summary>
public class BonusGamePrize : SFSObjectWrapper<BonusGamePrize>
{
    public int Position { get; private set; }
    public byte Selection { get; private set; }
    public byte[] Prizes { get; private set; }
    public int[] PrizesLine { get; private set; }

    public BonusGamePrize(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        Position = rawObj.GetInt("position");
        Selection = rawObj.GetByte("selection");
        Prizes = rawObj.GetByteArray("prizes").Bytes;
        PrizesLine = rawObj.GetIntArray("prizesLine");
    }
}
