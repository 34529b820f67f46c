namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

/// <summary>
/// A message that names one item (for example the row item a data grid should move to).
/// </summary>
public interface IItemMessage
{
    object Item { get; }
}
