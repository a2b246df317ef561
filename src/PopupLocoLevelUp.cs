/*
 * Shows the level-up popup from a server parameter object. It displays the new level and the coin
 * reward, and it enables any normal room the player can now reach. InitPopup fills the labels and
 * marks rooms enabled. Close then opens PopupLocoUnlockedRoom for the room kept in unlockedRoom
 * before closing itself, so InitPopup must run before Close.
 */
using Sfs2X.Entities.Data;
using TaldaRio.Extensions;

public class PopupLocoLevelUp : TaldaRio.Popup
{
    /// <summary>
    /// Holds the last room that InitPopup enabled. It stays null when no room was unlocked, and
    /// then Close opens no follow-up popup.
    /// </summary>
    LocoSlotsRoom unlockedRoom;

    protected override void OnAwake()
    {
        base.OnAwake();

        TaldaRio.Button close = GetChildButton("ButtonClose");
        close.OnTouched += (TaldaRio.Button Button) => Close();
    }

    public void InitPopup(Sfs2X.Entities.Data.SFSObject parameters)
    {
        int level = parameters.GetInt("l");

        GetChildLabel("LabelLevel").text = level.ToString();

        var benevolences = parameters.GetSFSArray("ben");
        if (benevolences != null && benevolences.Size() > 0)
        {
            for (int i = 0; i < benevolences.Size(); i++)
            {
                var be = benevolences.GetSFSObject(i);
                string desc = be.GetUtfString("de");
                int amount = be.GetInt("int");

                // Only the entry described as lobby.coins sets the coin label; other reward
                // entries are read and then ignored.
                if (desc != null && desc.Equals("lobby.coins")) 
                {
                    GetChildLabel("LabelRewardCoins").text = amount.ToStringLocale();
                }
            }
        }

        var locoSlotsGameClient = gameClient as LocoSlotsGameClient;
        var locoSlotsRooms = locoSlotsGameClient.ListRooms;
        for (int i = 0; i < locoSlotsRooms.Count; i++)
        {
            var room = locoSlotsRooms[i];
            // The check enables every normal room that has become reachable. If several qualify,
            // only the last one in the list is announced.
            if (!room.IsEnabled && room.Active && room.Level <= gameClient.Player.UserVariables.Level &&
                room.Type == LocoSlotsRoom.RoomType.Normal)
            {
                room.IsEnabled = true;
                unlockedRoom = room;
            }
        }
    }


    public override void Close()
    {
        if (unlockedRoom != null)
        {                  
            this.OpenPopupGame<PopupLocoUnlockedRoom>((popup) =>
            {
                popup.InitPopup(unlockedRoom);
            });      
        }

        base.Close();
    }
}
