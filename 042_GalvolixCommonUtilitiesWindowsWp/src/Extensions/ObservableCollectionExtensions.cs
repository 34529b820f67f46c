using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Extensions
{
    /// <summary>
    /// Adds several items to an observable collection, one change notification per item.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
