// Stand-in for Prism.Core's System.Collections.ObjectModel.CollectionExtensions (Prism adds AddRange to Collection<T>).
namespace System.Collections.ObjectModel;

public static class CollectionExtensions
{
    /// <summary>Adds the items one by one (an ObservableCollection raises one change event per item).</summary>
    public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
    {
        ArgumentNullException.ThrowIfNull(collection);
        ArgumentNullException.ThrowIfNull(items);
        foreach (var item in items)
        {
            collection.Add(item);
        }
        return collection;
    }
}
