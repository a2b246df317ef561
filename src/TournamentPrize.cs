/*
 * One prize band of a tournament: the coin Prize for finishing positions MinPosition through
 * MaxPosition, refreshed from the raw object by UpdateObject.
 */
using TaldaRio.Extensions;

public class TournamentPrize : SFSObjectWrapper<TournamentPrize>
{
    public long Prize { get; private set; }
    public int MinPosition { get; private set; }
    public int MaxPosition { get; private set; }

    public TournamentPrize(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        Prize = rawObj.GetLong("prize", 0L);
        MinPosition = rawObj.GetInt("minPosition", 0);
        MaxPosition = rawObj.GetInt("maxPosition", 0);
    }
}
