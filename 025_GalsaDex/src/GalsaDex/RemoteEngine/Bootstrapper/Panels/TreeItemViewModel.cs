/*
 * A tri-state checkbox tree node: setting IsChecked pushes the value down to every child and asks
 * the parent to recompute, while UpdateCheckState derives a node's state from its children and
 * passes it upward only when it changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace GalsaDex.RemoteEngine.Bootstrapper.Panels
{
    internal class TreeItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        public ObservableCollection<TreeItemViewModel> Children { get; } = new ObservableCollection<TreeItemViewModel>();

        public TreeItemViewModel? Parent { get; set; } = null;

        public string File { get; init; } = string.Empty;

        public bool? IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
                Parent?.UpdateCheckState(); // 親に再計算を通知

                // 子供にも反映
                foreach (var child in Children)
                {
                    // Each child's setter calls back into this node's UpdateCheckState, so this
                    // node is recomputed from its children as they change.
                    child.IsChecked = value;
                }
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        public void UpdateCheckState()
        {
            var newState = _isChecked;
            // Null children count in neither tally, so they yield null; for children true, true,
            // false the counts are 2 and 1, giving null. A node with no children gets true.
            int checkedCount = Children.Count(x => x.IsChecked.HasValue && ((bool)x.IsChecked));
            int uncheckCount = Children.Count(x => x.IsChecked.HasValue && !((bool)x.IsChecked));
            if (checkedCount == Children.Count)
            {
                newState = true;
            }
            else if (uncheckCount == Children.Count)
            {
                newState = false;
            }
            else
            {
                newState = null;
            }

            // Stopping when unchanged ends the upward recursion.
            if (newState != _isChecked)
            {
                _isChecked = newState;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
                Parent?.UpdateCheckState(); // 上に伝播
            }
        }

        private bool? _isChecked = false;

        private string _name = string.Empty;
    }
}
