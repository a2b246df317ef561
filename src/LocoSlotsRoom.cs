/// <summary>One room as the server lists it (room.list entries and the room variable "r").</summary>
public class LocoSlotsRoom : SFSObjectWrapper<LocoSlotsRoom>
{
    public enum RoomType
    {
        Normal = 0,
        MiniSlots = 1,
        Fake = 2,
    }

    public string RoomName { get; private set; }
    public RoomType Type { get; private set; }
    public bool Active { get; private set; }
    public bool CanJoin { get; private set; }
    public int Level { get; private set; }
    public int MaxLines { get; private set; }
    public bool IsBaseRoom { get; private set; }
    public string RoomImageResource { get; private set; }

    /// <summary>Set by the lobby from the player's level; not sent by the server.</summary>
    public bool IsEnabled { get; set; }

    public LocoSlotsRoom(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        RoomName = rawObj.GetUtfString("name");
        Type = (RoomType)rawObj.GetInt("type");
        Active = rawObj.GetBool("active");
        CanJoin = rawObj.GetBool("canJoin");
        Level = rawObj.GetInt("level");
        MaxLines = rawObj.GetInt("maxLines");
        IsBaseRoom = rawObj.GetBool("isBaseRoom");
        RoomImageResource = rawObj.GetUtfString("imageResource");
    }
}
