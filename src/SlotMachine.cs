using Sfs2X.Entities.Data;

/// <summary>The room's slot machine (room variable "sm"): its symbols, ordered by id.</summary>
public class SlotMachine : SFSObjectWrapper<SlotMachine>
{
    public SlotObject[] SlotObjects { get; private set; }

    public SlotMachine(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        ISFSArray objects = rawObj.GetSFSArray("objects");
        SlotObjects = new SlotObject[objects == null ? 0 : objects.Count];
        for (int i = 0; i < SlotObjects.Length; i++)
        {
            SlotObjects[i] = new SlotObject(objects.GetSFSObject(i));
        }
    }

    /// <summary>Null when no symbol has that id.</summary>
    public SlotObject GetSlotObject(int id)
    {
        foreach (SlotObject slotObject in SlotObjects)
        {
            if (slotObject.Id == id) return slotObject;
        }
        return null;
    }
}
