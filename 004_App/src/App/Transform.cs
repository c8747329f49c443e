/*
 * Single-argument converter delegate whose result type comes first in the parameter list.
 */
namespace App
{
    public delegate TResult Transform<TResult, TArg>(TArg arg);
}
