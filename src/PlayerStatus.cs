/// <summary>The player's slot state in the room, sent under "status" with every spin and welcome answer.</summary>
public class PlayerStatus : SFSObjectWrapper<PlayerStatus>
{
    /// <summary>
    /// Codes for State; this class attaches no behaviour to them and keeps whatever number arrives.
    /// </summary>
    public const int STATE_IDLE = 0;
    public const int STATE_SCATTER = 1;
    public const int STATE_BONUS = 2;

    public int State { get; private set; }
    public int DefaultBet { get; private set; }
    public int[] BetAmounts { get; private set; }
    public int ScatterBet { get; private set; }
    public int ScatterLines { get; private set; }
    public int ScatterAmount { get; private set; }

    public PlayerStatus(object obj) : base(obj) { }

    /// <summary>
    /// The base constructor calls this, and it rereads rawObj on each later call; base.UpdateObject
    /// runs first, so rawObj is never null when the keys are read.
    /// </summary>
    public override void UpdateObject()
    {
        base.UpdateObject();

        State = rawObj.GetInt("state");
        DefaultBet = rawObj.GetInt("defaultBet");
        BetAmounts = rawObj.GetIntArray("betAmounts");
        ScatterBet = rawObj.GetInt("scatterBet");
        ScatterLines = rawObj.GetInt("scatterLines");
        ScatterAmount = rawObj.GetInt("scatterAmount");
    }
}
