using System.Collections.ObjectModel;

namespace Common
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Removes the item when the collection still holds it and does nothing otherwise, so an
        /// item that is let go twice is removed once.
        /// </summary>
        public void RemoveSafe(T item)
        {
            int index = IndexOf(item);
            if (index >= 0)
                RemoveAt(index);
        }
    }
}
