/// <summary>
/// Announces a newly unlocked room by loading the room's remote image into the RoomName sprite with
/// a doubled loading spinner; the close button closes the popup.
/// </summary>
public class PopupLocoUnlockedRoom : TaldaRio.Popup
{
    protected override void OnAwake()
    {
        base.OnAwake();

        TaldaRio.Button close = GetChildButton("ButtonClose");
        close.OnTouched += (TaldaRio.Button Button) => Close();
    }

    public void InitPopup(LocoSlotsRoom room)
    {
        TaldaRio.RemoteSprite remoteImage = GetChildWidget<TaldaRio.RemoteSprite>("RoomName");
        remoteImage.CacheType = TaldaRio.DownloadController.CacheType.VersionMem;
        remoteImage.SpinnerScale = 2.0f;
        remoteImage.SetSprite(room.RoomImageResource);
    }
}
