/*
 * Accepts text messages through two Notify overloads, one also taking a Stage value.
 */
namespace App
{
    public interface INotificationSink
    {
        void Notify(string message);
        void Notify(string message, Stage stage);
    }
}
