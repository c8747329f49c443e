using System.Windows;
using System.Windows.Media;

namespace Common.UI.Helpers
{
    public static class TransformHelper
    {
        /// <summary>
        /// Gives the element's render transform of type T, directly or inside a TransformGroup,
        /// and adds one beside the transform already there when there is none.
        /// </summary>
        public static T FindOrAddRenderTransform<T>(this UIElement element) where T : Transform, new()
        {
            Transform current = element.RenderTransform;
            var found = current as T;
            if (found != null)
                return found;

            var group = current as TransformGroup;
            if (group != null)
            {
                foreach (Transform child in group.Children)
                {
                    found = child as T;
                    if (found != null)
                        return found;
                }
            }
            else
            {
                group = new TransformGroup();
                if (current != null && !current.Value.IsIdentity)
                    group.Children.Add(current);
                element.RenderTransform = group;
            }

            found = new T();
            group.Children.Add(found);
            return found;
        }
    }
}
