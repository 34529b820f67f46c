using System.Threading.Tasks;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

/// <summary>
/// Finds the candidate words for a search word (with a hint such as the text before it).
/// A null result means no list is shown.
/// </summary>
public delegate Task<object[]> FindWordDelegate(string word, string hint);
