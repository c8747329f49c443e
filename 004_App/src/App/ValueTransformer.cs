/*
 * Declares a callback that maps one object to a replacement object.
 */
namespace App
{
    public delegate object ValueTransformer(object original);
}
