/*
 * Reads a bonus game's status from a raw server object into typed properties: the initial pot, the
 * slot prize, a custom object and an optional result. The nested result wraps each pick as a
 * BonusGamePrize, together with the last pick, the total win, the multiplier and whether the bonus
 * has finished.
 */
using Sfs2X.Entities.Data;

namespace BrineTiaGames
{
    /// <summary>The running bonus game as the server sends it (bonus.status / bonus.select answers).</summary>
    public class BonusStatus : SFSObjectWrapper<BonusStatus>
    {
        public long InitialPot { get; private set; }
        public SpinPrize SlotPrize { get; private set; }
        public ISFSObject Custom { get; private set; }
        /// <summary>Null until the first pick.</summary>
        public BonusResult Result { get; private set; }

        public BonusStatus(object obj) : base(obj) { }

        public override void UpdateObject()
        {
            base.UpdateObject();

            InitialPot = rawObj.GetLong("initialPot");
            SlotPrize = new SpinPrize(rawObj.GetSFSObject("slotPrize"));
            // A missing "custom" becomes an empty object, so readers need not check for null.
            Custom = rawObj.GetSFSObject("custom") ?? SFSObject.NewInstance();
            ISFSObject result = rawObj.GetSFSObject("result");
            // The result exists only when the object carries "result"; callers check it for null
            // before Finished.
            Result = result == null ? null : new BonusResult(result);
        }

        public class BonusResult : SFSObjectWrapper<BonusResult>
        {
            public BonusGamePrize[] Prizes { get; private set; }
            public BonusGamePrize LastPrize { get; private set; }
            public long TotalWinCoins { get; private set; }
            public int WinMultiplier { get; private set; }
            public bool Finished { get; private set; }

            public BonusResult(object obj) : base(obj) { }

            public override void UpdateObject()
            {
                base.UpdateObject();

                ISFSArray prizes = rawObj.GetSFSArray("prizes");
                // The array is sized from the received prizes, and each element is wrapped in
                // order, so index i matches the server's i-th pick.
                Prizes = new BonusGamePrize[prizes.Count];
                for (int i = 0; i < Prizes.Length; i++)
                {
                    Prizes[i] = new BonusGamePrize(prizes.GetSFSObject(i));
                }
                // The last pick is read separately from the list.
                LastPrize = new BonusGamePrize(rawObj.GetSFSObject("lastPrize"));
                TotalWinCoins = rawObj.GetLong("totalWinCoins");
                WinMultiplier = rawObj.GetInt("winMultiplier");
                Finished = rawObj.GetBool("finished");
            }
        }
    }
}
