/*
 * Declares a generic callback receiving the sender, an originating sender and event arguments.
 */
namespace App
{
    public delegate void ChangeEventHandler<TSender, TOriginalSender, TEventArgs>(TSender sender, TOriginalSender originalSender, TEventArgs e);
}
