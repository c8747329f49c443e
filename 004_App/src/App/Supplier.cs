/*
 * Parameterless delegate that produces a value of the chosen type.
 */
namespace App
{
    public delegate TResult Supplier<TResult>();
}
