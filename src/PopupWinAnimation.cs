/*
 * Plays one of four win celebrations over the game and can post the win to Facebook when it
 * closes. Init picks the prefab for the chosen WinAnimations value and instantiates it with the
 * coins won. When time is positive, Init also schedules Close after that many seconds. Close
 * builds a localized share message from the win name and the room name. It posts that message
 * automatically for timed popups, or for other popups when the share checkbox is ticked, and then
 * closes.
 */
using Facebook.Unity;
using TaldaRio;
using TaldaRio.Extensions;
using TaldaRio.FacebookSDK;
using UnityEngine;

public class PopupWinAnimation : Popup
{
    public enum WinAnimations
    {
        BigWin,
        MegaWin,
        UltimateWin,
        FiveOfAKind,
    }

    WinAnimations selectedAnimation;
    public GameObject BigWin;
    public GameObject MegaWin;
    public GameObject UltimateWin;
    public GameObject FiveOfAKind;

    string roomName;
    bool shouldAutoPostPrize;

    public void Init(WinAnimations selected, long coins, string roomName, float time)
    {        
        // A positive time marks an automatic popup: it closes itself and also posts the win
        // through the permission-requesting call.
        shouldAutoPostPrize = time > 0;

        selectedAnimation = selected;
        this.roomName = roomName;

        GameObject animation = null;
        switch(selected)
        {
            case WinAnimations.BigWin:
                animation = BigWin;
                break;
            case WinAnimations.MegaWin:
                animation = MegaWin;
                break;
            case WinAnimations.UltimateWin:
                animation = UltimateWin;
                break;
            case WinAnimations.FiveOfAKind:
                animation = FiveOfAKind;
                break;
            default:
                break;
        }
                       
        ShowAnimation(animation, coins);

        if (time > 0)
            Invoke("Close", time);
    }
	
    /// <summary>
    /// Left empty so that the base popup's intro tween does not run.
    /// </summary>
    public override void IntroTween()
    {
    }

    private void ShowAnimation(GameObject animation, long coins)
    {       
        // The chosen prefab is instantiated under the popup and its AnimationInstance starts
        // playing at once.
        var instance = InstantiateObject(animation, this.transform);
        var comp = instance.GetComponent<AnimationInstance>();
        comp.Play();

        // A Node is added when missing so that the prefab's children can be found by name, which
        // wires its close button and the total-win counter.
        Node node = instance.GetOrAddComponent<Node>();
        node.GetChildButton("ButtonCloseFreeSpins").OnTouched = (_) => Close();

        node.GetTransform("LabelTotalWinEnd").Map(l =>
        {
            LabelAnimatedNumber labelAnimatedNumber = l.GetOrAddComponent<LabelAnimatedNumber>();
            // The total label counts toward the coin amount passed to Init.
            labelAnimatedNumber.Map((al) => al.SetNextValue(coins));
        });
    }

    public override void Close()
    {
        string winName = string.Empty;
        
        switch (selectedAnimation)
        {
            case WinAnimations.BigWin:
                winName = "Big Win";
                break;
            case WinAnimations.MegaWin:
                winName = "Mega Win";
                break;
            case WinAnimations.UltimateWin:
                winName = "Ultimate Win";
                break;
            case WinAnimations.FiveOfAKind:
                winName = "Five of a Kind";
                break;
        }

        // Timed popups post through PostFeedWithPermission; manual popups post only when
        // CheckBoxSendFreeSpins is ticked.
        if (shouldAutoPostPrize)
        {
            string name = Locales.Instance.Get("GameScene.Win.ShareMessage", winName, 
            Locales.Instance.Get(string.Format("LocoSlots.Rooms.{0}", roomName)));

            FacebookController.PostFeedWithPermission(name, GetRandomPublishMessage());
        }
        else if (GetChildCheckBox("CheckBoxSendFreeSpins").IsChecked())
        {
            string name = Locales.Instance.Get("GameScene.Win.ShareMessage", winName, 
            Locales.Instance.Get(string.Format("LocoSlots.Rooms.{0}", roomName)));

            FacebookController.PostFeed(name, GetRandomPublishMessage());               
        }

        base.Close();
    }

    private string GetRandomPublishMessage()
    {
        return "Play now and try to beat him.";
    }
}
