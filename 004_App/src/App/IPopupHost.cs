/*
 * A popup host exposes the container its notification popups are placed in.
 */
namespace App
{
    public interface IPopupHost
    {
        Common.NotificationCenter.NotificationPopupContainer PopupContainer { get; }
    }
}
