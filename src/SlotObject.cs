using TaldaRio;

/// <summary>One symbol of a slot machine: id (reel sprite "slot" + id), type and payouts by count (Pt[count - 1]).</summary>
public class SlotObject : SFSObjectWrapper<SlotObject>
{
    public int Id { get; private set; }
    public SlotObjectType Type { get; private set; }
    public int[] Pt { get; private set; }

    public SlotObject(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        Id = rawObj.GetInt("id");
        Type = (SlotObjectType)rawObj.GetInt("type");
        Pt = rawObj.GetIntArray("pt");
    }
}
