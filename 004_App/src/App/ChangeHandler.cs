/*
 * Generic event-handler delegate whose sender and argument types are both chosen by the caller.
 */
namespace App
{
    public delegate void ChangeHandler<TSender, TEventArgs>(
        TSender sender,
        TEventArgs e
        );
}
