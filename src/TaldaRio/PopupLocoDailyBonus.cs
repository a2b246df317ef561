/*
 * Runs the daily bonus popup. A roulette wheel drops in, and the server's lobby.dailybonus reply
 * tells the wheel where to stop. Panels then slide in turn to show the wheel prize, the friends
 * bonus, the loyalty multiplier and the total before the player collects. InitPopup must run first
 * to set up the wheel, the day streak and friendsBonus, which OnReceivedDailyBonus adds into
 * totalPrize. Notifications are switched off in OnAwake and switched back on once, by PlayCollect
 * or OnDie, guarded by notificationsEnabled.
 */
using TaldaRio.Extensions;
using TaldaRio;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace TaldaRio
{
    public class PopupLocoDailyBonus : PopupDailyBonus
    {
        public const float LOWER_PANEL_ANIMTIME_IN = 0.5f;
        public const float LOWER_PANEL_ANIMTIME_OUT = 0.25f;
        /// <summary>
        /// This Y offset parks the daily and collect panels out of view; they slide to 0 to appear
        /// and back to this offset to hide.
        /// </summary>
        public const float LOWER_PANEL_OFFSET = -400;

        private SortingLayer sortingLayer;
        private DailyBonusRoulette roulette;
        private tk2dTextMesh labelBonusAmount;
        private tk2dTextMesh labelFriendsAmount;
        private tk2dTextMesh labelLoyaltyAmount;
        private tk2dTextMesh labelTotalAmount;
        private Node dailyPanel;

        private Node collectPanel;

        private Node extraInfo;
        private NodeAction extraInfoAnim;
        private tk2dTextMesh labelExtraInfo;
        private tk2dTextMesh labelExtraInfoAmount;
        private GridLayout extraInfoGrid;

        private enum ExtraInfoState
        {
            None,
            Friends,
            Loyalty
        }

        private int totalPrize;
        private int friendsBonus;
        private int friendsConnected;
        /// <summary>
        /// Set when notifications are turned back on, so that PlayCollect and OnDie do not both
        /// turn them on.
        /// </summary>
        private bool notificationsEnabled;
        private ExtraInfoState EIState;


        protected override void OnAwake()
        {
            base.OnAwake();

            this.sortingLayer = GetComponent<SortingLayer>();

            this.roulette = GetChildWidget<DailyBonusRoulette>("Roulette");
            this.roulette.OnSpined -= this.StopArrowAnimation;
            this.roulette.OnSpined += this.StopArrowAnimation;

            this.dailyPanel = GetChildGameObject("DailyPanel").GetOrAddComponent<Node>();
            this.collectPanel = GetChildGameObject("CollectPanel").GetOrAddComponent<Node>();

            // Both lower panels start hidden at the offset. IntroTweenFinished raises the daily
            // panel, and OnSliceSelected replaces it with the collect panel.
            this.dailyPanel.transform.localPosition = new Vector3(0.0f, LOWER_PANEL_OFFSET, 0.0f);
            this.collectPanel.transform.localPosition = new Vector3(0.0f, LOWER_PANEL_OFFSET, 0.0f);

            this.extraInfo = GetChildGameObject("ExtraInfo").GetOrAddComponent<Node>();
            // The info strip rests lowered at y 120 and rises to y 180 while an explanation is
            // shown.
            this.extraInfo.transform.localPosition = new Vector2(0.0f, 120.0f);
            this.extraInfoGrid = GetChildWidget<GridLayout>("GridPanel", this.extraInfo);
            this.labelExtraInfo = GetChildWidget<tk2dTextMesh>("LabelInfo", this.extraInfoGrid);
            this.labelExtraInfoAmount = GetChildWidget<tk2dTextMesh>("LabelAmount", this.extraInfoGrid);

            this.labelBonusAmount = GetChildLabel("LabelBonusAmount");
            this.labelFriendsAmount = GetChildLabel("LabelFriendsAmount");
            this.labelLoyaltyAmount = GetChildLabel("LabelLoyaltyAmount");
            this.labelTotalAmount = GetChildLabel("LabelTotalAmount");

            // Notifications stay off while this popup is open.
            this.gameClient.Player.DisableNotifications(); 

            Button accept = GetChildButton("ButtonAccept");
            if (accept != null)
                accept.OnTouched = (_) => PlayCollect();

            Button friendsInfo = GetChildButton("ButtonFriendsInfo");
            if (friendsInfo != null)
            {
                friendsInfo.OnTouched = (_) =>
                {
                    // Tapping the button for the strip already shown hides it; otherwise the strip
                    // switches to this explanation.
                    if (EIState == ExtraInfoState.Friends)
                        HideExtraInfo();
                    else
                        ShowExtraInfo(Locales.Instance.Get("PopupLocoDailyBonus.FriendsInfo", friendsConnected), friendsBonus.ToStringLocale(), ExtraInfoState.Friends);
                };
            }

            Button loyaltyInfo = GetChildButton("ButtonLoyaltyInfo");
            if (loyaltyInfo != null)
            {
                loyaltyInfo.OnTouched = (_) =>
                {
                    if (EIState == ExtraInfoState.Loyalty)
                        HideExtraInfo();
                    else
                        ShowExtraInfo(Locales.Instance.Get("PopupLocoDailyBonus.LoyaltyInfo", this.gameClient.Player.Loyalty.Title),
                        this.gameClient.Player.Loyalty.DailyBonusMult.ToStringLocale(1), ExtraInfoState.Loyalty);
                };
            }

        }

        /// <summary>
        /// Left empty so the base class wires no buttons; OnAwake sets up this popup's own buttons.
        /// </summary>
        protected override void InitButtons()
        {
        }

        private void ShowExtraInfo(string text, string amount, ExtraInfoState state)
        {
            // When another explanation is showing, the strip first lowers and only then rises with
            // the new text. EIState takes the new value at once, because HideExtraInfo has already
            // reset it to None.
            if (EIState != ExtraInfoState.None)
            {
                HideExtraInfo(() =>
                {
                    DoShowExtraInfo(text, amount, state);
                });
            }
            else
            {
                DoShowExtraInfo(text, amount, state);
            }
            EIState = state;
        }

        private void DoShowExtraInfo(string text, string amount, ExtraInfoState state)
        {
            // Stopping the current move first keeps a hide and a show from moving the strip at the
            // same time.
            StopAction(this.extraInfoAnim);

            this.extraInfoAnim = new NodeActionMoveToAxis(0.5f, new Vector2(0, 180.0f))
            {
                Interpolator = new Interpolator.BackOut(1.70158f)
            };

            this.labelExtraInfo.text = text; 
            this.labelExtraInfoAmount.text = amount;
            this.extraInfoGrid.LayoutLater();

            RunAction(this.extraInfoAnim, this.extraInfo);
        }

        private void HideExtraInfo(System.Action onFinished = null)
        {
            // The state is cleared at once rather than when the move ends, so a tap during the
            // hide already sees None.
            EIState = ExtraInfoState.None;
            StopAction(this.extraInfoAnim);

            this.extraInfoAnim = new NodeActionMoveToAxis(PopupLocoDailyBonus.LOWER_PANEL_ANIMTIME_OUT, new Vector2(0, 120.0f));
            this.extraInfoAnim.OnFinish((a) =>
            {
                if (onFinished != null)
                    onFinished();
            });

            RunAction(this.extraInfoAnim, this.extraInfo);
        }

        protected override NodeAction GetIntoTween()
        {         
            transform.localScale = Vector3.one;

            // The roulette starts at y 800 and drops to 0 over one second. The returned one-second
            // delay makes the base intro last as long as that drop.
            this.roulette.transform.localPosition = new Vector3(0, Mathf.Abs(-800), 0);     

            this.RunAction(new NodeActionMoveToAxis(1.0f, Vector2.zero){
                Interpolator = new Interpolator.BackOut(1.70158f)   
            }, this.roulette);         

            return new NodeActionDelay(1.0f);
        }

        protected override NodeAction GetOutroTween()
        { 
            // The outro lifts the roulette back to y 800 in half a second, and the returned delay
            // matches that time.
            this.RunAction(new NodeActionMoveToAxis(0.5f, new Vector2(0, Mathf.Abs(-800))), this.roulette);
            return new NodeActionDelay(0.5f);
        }

        protected override void IntroTweenFinished()
        {
            base.IntroTweenFinished();

            this.dailyPanel.RunAction(new NodeActionMoveToAxis(PopupLocoDailyBonus.LOWER_PANEL_ANIMTIME_IN, Vector2.zero){
                Interpolator = new Interpolator.BackOut(1.70158f)
            });
        }

        protected override void OnDie()
        {
            base.OnDie();

            // Turns notifications back on if the popup closes before PlayCollect has done so. On
            // this path SetAccumCoinsVales is not called.
            if (!this.notificationsEnabled)
            {
                this.notificationsEnabled = true;
                this.gameClient.Player.EnableNotifications(false, true);
            }
        }

        protected override void RegisterServerCommands()
        {
            base.RegisterServerCommands();

            SubscribeToServerExtension("lobby.dailybonus", OnReceivedDailyBonus);
        }

        void OnReceivedDailyBonus(ISFSObject obj)
        {
            DailyBonus bonus = new DailyBonus(obj);

            // friendsBonus was divided by the multiplier in InitPopup, so here the whole sum is
            // multiplied back. Example: a wheel prize of 1000 plus a friendsBonus of 300, with a
            // multiplier of 1.5, gives (1000 + 300) * 1.5 = 1950, which is then cast to int.
            this.totalPrize = (int)((bonus.WheelPrize + friendsBonus) * this.gameClient.Player.Loyalty.DailyBonusMult);

            this.labelBonusAmount.text = bonus.WheelPrize.ToStringLocale();
            this.labelTotalAmount.text = totalPrize.ToStringLocale();

            this.roulette.StopAtPrize(bonus.WheelPrize);
            this.roulette.OnSliceSelected -= OnSliceSelected;
            this.roulette.OnSliceSelected += OnSliceSelected;
        }

        void PlayCollect()
        {
            // The flag makes coin accumulation and the re-enabling of notifications happen once,
            // even if accept is touched again while the panel slides out.
            if (!this.notificationsEnabled)
            {
                this.notificationsEnabled = true;
                this.gameClient.Player.UserVariables.SetAccumCoinsVales(totalPrize);
                this.gameClient.Player.EnableNotifications(false, true);
            }

            // The popup closes only after the collect panel has slid down to the offset.
            this.collectPanel.RunAction(new NodeActionMoveToAxis(PopupLocoDailyBonus.LOWER_PANEL_ANIMTIME_OUT, new Vector2(0, PopupLocoDailyBonus.LOWER_PANEL_OFFSET)).OnFinish((a) =>
            {
                Close();
            }));    
        }


        public void StopArrowAnimation() 
        {
            // Called when the roulette reports that it has spun. A one-second scale action runs on
            // ArrowParent, and the RouletteSpinPointer animation stops when that action finishes.
            GetChildTransform("ArrowParent").Map((s) =>
            {        
                this.RunAction(new NodeActionScaleTo(1, 0) { Interpolator = Interpolator.Exp10Out }.OnFinish((a) =>
                {
                     GetChildWidget<Animation>("RouletteSpinPointer", s.GetGameObjectSafe()).Stop();
                }), s);
            });
        }

        void OnSliceSelected(RouletteSlice slice)
        {
            // The daily panel slides out in 0.25 seconds, and only after that does the collect
            // panel rise, in 0.5 seconds.
            this.dailyPanel.RunAction(new NodeActionMoveToAxis(PopupLocoDailyBonus.LOWER_PANEL_ANIMTIME_OUT, new Vector2(0, PopupLocoDailyBonus.LOWER_PANEL_OFFSET)).OnFinish((a) =>
            {
                this.collectPanel.RunAction(new NodeActionMoveToAxis(PopupLocoDailyBonus.LOWER_PANEL_ANIMTIME_IN, Vector2.zero){
                    Interpolator = new Interpolator.BackOut(1.70158f)
                });

            }));
        }

        protected override void AddDim()
        {
            isOpening = true;

            // A 1x1 near-black texture at 60 percent alpha becomes a sprite at one pixel per unit,
            // so scaling it by the camera's screen extents makes it cover the screen.
            Color color = new Color(10.0f / 255.0f, 10.0f / 255.0f, 10.0f / 255.0f, 0.6f);
            Texture2D tex = new Texture2D(1, 1);
            tex.SetPixel(0, 0, color);
            tex.Apply();

            Dim = new GameObject("DimFade");
            Dim.transform.parent = transform;
            SpriteRenderer renderer = Dim.AddComponent<SpriteRenderer>();
            Rect rect = new Rect(0, 0, tex.width, tex.height);
            Sprite sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f), 1);

            renderer.sortingLayerName = this.sortingLayer.LayerName;
            // Uses the popup's own sorting layer at one below defaultZ, so the dim draws behind
            // the popup.
            renderer.sortingOrder = defaultZ - 1;

            renderer.material.mainTexture = tex;
            renderer.sprite = sprite;
            Color c = renderer.color;
            c.a = 0;
            renderer.color = c;
            Dim.transform.position = new Vector3(0, 0, -1);
            Dim.transform.localScale = new Vector3(this.Cam.ScreenExtents.width, this.Cam.ScreenExtents.height, 1);

            // The dim fades in from alpha 0, and isOpening stays true until the fade finishes.
            NodeActionFadeIn fadeIn = new NodeActionFadeIn(OutroAnimationDuration);
            Dim.AddComponent<Node>().RunAction(fadeIn);
            fadeIn.OnFinish((a) =>
            {
                this.isOpening = false;
            });

        }

        public override void InitPopup(DailyBonus bonus)
        {
            this.roulette.Init((bonus.WheelData));

            // found records a day whose ConnectedFriends is not -1; days are highlighted up to and
            // including the first such day.
            int found = -1;

            this.friendsBonus = 0;
            this.friendsConnected = 0;

            for (int i = 0; i < bonus.DayInfo.Count; ++i)
            {
                DailyBonusDayInfo day = bonus.DayInfo[i];
                if (found == -1)
                {
                    var dayInfo = GetChildWidget<tk2dSprite>(string.Format("Day{0}", i + 1), this.dailyPanel);
                    if (dayInfo != null)
                    {
                        // The first day gets the left cap, the last day the right cap, and every
                        // other day the center piece. Example: with five days and friends data on
                        // the third day, days 1 to 3 show Left, Center, Center.
                        dayInfo.SetSprite((i == 0) ? "btnActiveLeft" : (i == (bonus.DayInfo.Count - 1)) ?
                            "btnActiveRight" : "btnActiveCenter");
                    }
                }

                if (day.ConnectedFriends != -1)
                {
                    found = i;

                    // If several days carry friends data, the last of them sets these values.
                    this.friendsConnected = day.ConnectedFriends;
                    // Coins per friend are divided by the loyalty multiplier and cast to int
                    // before being multiplied by the friend count, so that OnReceivedDailyBonus
                    // applies the multiplier once to the sum. Example: 3 friends at 150 coins each
                    // with a multiplier of 1.5 give 3 * 100 = 300.
                    this.friendsBonus = day.ConnectedFriends * (int)((day.CoinsPerfFriend / this.gameClient.Player.Loyalty.DailyBonusMult));
                }
            }

            this.labelFriendsAmount.text = this.friendsBonus.ToStringLocale();
            this.labelLoyaltyAmount.text = this.gameClient.Player.Loyalty.DailyBonusMult.ToStringLocale(1);

            this.gameClient.dailyBonusShowed = true;
        }
    }
}
