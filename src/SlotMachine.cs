using Sfs2X.Entities.Data;

/// <summary>The room's slot machine (room variable "sm"): its symbols, ordered by id.</summary>
public class SlotMachine : SFSObjectWrapper<SlotMachine>
{
    public SlotObject[] SlotObjects { get; private set; }
    /// <summary>Row of each column for every payline (index = line), as the server pays them.</summary>
    public int[][] PayLines { get; private set; }

    public SlotMachine(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        ISFSArray objects = rawObj.GetSFSArray("objects");
        SlotObjects = new SlotObject[objects.Count];
        for (int i = 0; i < SlotObjects.Length; i++)
        {
            SlotObjects[i] = new SlotObject(objects.GetSFSObject(i));
        }

        int[] rows = rawObj.GetIntArray("lines");
        PayLines = new int[rows.Length / WidgetGameSpinMachine.NUM_COLUMNS][];
        for (int l = 0; l < PayLines.Length; l++)
        {
            PayLines[l] = new int[WidgetGameSpinMachine.NUM_COLUMNS];
            System.Array.Copy(rows, l * PayLines[l].Length, PayLines[l], 0, PayLines[l].Length);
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
