/*
 * Describes one player's tournament entry as read from a SmartFoxServer object: identity, level,
 * coins won, ranking flag, position and prize, all refreshed together by UpdateObject.
 */
using TaldaRio.Extensions;

public class TournamentPlayer : SFSObjectWrapper<TournamentPlayer>
{
    public long Id { get; private set; }
    public string NickName { get; private set; }
    public int Level { get; private set; }
    public long WonCoins { get; private set; }
    public bool IsRanking { get; private set; }
    public int Position { get; private set; }
    public long Prize { get; private set; }

    public TournamentPlayer(object obj) : base(obj) { }

    public override void UpdateObject()
    {
        base.UpdateObject();

        // Id, NickName and IsRanking are read without a fallback argument, unlike the other keys.
        Id = rawObj.GetLong("id");
        NickName = rawObj.GetUtfString("nickName");
        Level = rawObj.GetInt("level", 0);
        WonCoins = rawObj.GetLong("wonCoins", 0L);
        IsRanking = rawObj.GetBool("isRanking");
        Position = rawObj.GetInt("position", 0);
        Prize = rawObj.GetLong("prize", 0L);
    }
}
