/*
 * Wraps one raw SmartFoxServer prize record for a spin and exposes its fields as read-only
 * properties that UpdateObject refills from rawObj. Price is not read from the record and changes
 * only through UpdatePrice. ReplaceObject swaps the prize's identity for that of its first
 * replacement.
 */
using TaldaRio;
using TaldaRio.Extensions;

public class SpinPrize : SFSObjectWrapper<SpinPrize>
{
    public int Line { get; private set; }

    public int Id { get; private set; }

    public SlotObjectType Type { get; private set; }

    public int Amount { get; private set; }

    public int Price { get; private set; }

    public SlotObject[] Replacements { get; private set; }

    public SpinPrize(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        Line = rawObj.GetInt("line", 0);
        Id = rawObj.GetInt("id", 0);
        Type = (SlotObjectType)rawObj.GetInt("type");
        Amount = rawObj.GetInt("amount");

        // A missing or empty "replacements" array leaves Replacements null, not an empty array.
        Replacements = GetSlotObjects(rawObj.GetArray("replacements", (Sfs2X.Entities.Data.ISFSArray)null));
    }

    SlotObject[] GetSlotObjects(Sfs2X.Entities.Data.ISFSArray array)
    {
        if (array == null || array.Count == 0) return null;

        SlotObject[] slotObjects = new SlotObject[array.Count];

        for (int i = 0; i < array.Count; i++)
        {
            slotObjects[i] = new SlotObject(array.GetSFSObject(i));
        }

        return slotObjects;
    }

    public void UpdatePrice(int price)
    {
        this.Price = price;
    }

    public void ReplaceObject()
    {
        // Only Id and Type come from the first replacement; Line, Amount and Price keep their
        // current values.
        if (Replacements != null && Replacements.Length > 0)
        {
            this.Id = Replacements[0].Id;
            this.Type = Replacements[0].Type;
        }
    }
}
