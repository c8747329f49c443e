namespace App
{
    public interface IPopupHost
    {
        Common.NotificationCenter.NotificationsPopupContainer PopupContainer { get; }
    }
}
