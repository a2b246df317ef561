/*
 * Banner widget that shows the largest current tournament pot. On start it asks the game client
 * for the room tournament list, and it re-requests the list every 10 seconds through Invoke. The
 * subscribed room.listTournaments reply is scanned for the highest pot value, which is written
 * locale-formatted to the jackpot label.
 */
using TaldaRio;
using Sfs2X.Entities.Data;
using TaldaRio.Extensions;
using UnityEngine;

public class WidgetJackpotBanner : Node
{
    LocoSlotsGameClient locoSlotsGameClient;

    tk2dTextMesh labelJackpotValue;

    public WidgetJackpotBanner()
    {
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        // gameClient must be a LocoSlotsGameClient, because the cast gives null otherwise and
        // RequestTournaments uses the result without a check.
        locoSlotsGameClient = gameClient as LocoSlotsGameClient;

        labelJackpotValue = GetChildLabel("LabelJackpotValue");
    }

    protected override void OnStart()
    {
        base.OnStart();

        RequestTournaments();
    }

    protected override void RegisterServerCommands()
    {
        base.RegisterServerCommands();

        // The handler below reads the tournament array from this server extension reply.
        SubscribeToServerExtension("room.listTournaments", OnReceivedRoomListTournaments);
    }

    void RequestTournaments()
    {
        locoSlotsGameClient.RequestRoomListTournaments();

        // Invoke by method name schedules this same method to run in 10 seconds, so each call
        // schedules the next and the list is polled every 10 seconds.
        Invoke("RequestTournaments", 10);
    }

    protected void OnReceivedRoomListTournaments(ISFSObject obj)
    {
        Debug.Log("RECIVED ROOMLIST: " + obj.GetDump(true));

        ISFSArray tournaments = obj.GetSFSArray("tournaments");

        // Starts at 0, so a missing or empty list, or pots that are all 0 or negative, display as
        // 0.
        long maxPot = 0;

        if (tournaments != null && tournaments.Count > 0)
        {
            for (int i = 0; i < tournaments.Count; i++)
            {
                ISFSObject t = tournaments.GetSFSObject(i);

                if (t != null)
                {
                    // A missing pot key counts as 0. For example, pots 500, 1200 and 800 leave
                    // maxPot at 1200.
                    if (t.GetLong("pot", 0) > maxPot)
                    {
                        maxPot = t.GetLong("pot", 0);
                    }
                }
            }
        }

        labelJackpotValue.text = maxPot.ToStringLocale();
    }
}
