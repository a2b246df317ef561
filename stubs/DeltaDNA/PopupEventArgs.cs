// Stand-in for the DeltaDNA SDK's DeltaDNA.Messaging.PopupEventArgs: the type name that src/ IPopup mentions.
namespace DeltaDNA.Messaging
{
    public class PopupEventArgs { }
}
