/*
 * Base view model for a node in the object explorer tree. It holds observable display text and
 * status flags for the view, a collection of child nodes, and the node's context menu items, which
 * subclasses fill in. When IsSelected turns on, the node sends a SelectNodeMessage about itself
 * through the messenger. Mouse-down events arrive through the generated command, and a double
 * click is passed to an overridable hook. Eliminate shuts down the node and its whole subtree, and
 * RemoveChild detaches a child before eliminating it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer;
using Design.ORiN3.Configurator.ViewModel.ObjectExplorer.Messages.ORiN3Objects;
using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.Configurator.ViewModel.ObjectExplorer.ViewModels.TreeItem
{
    /// <summary>
    /// ツリーアイテムの基底クラス。
    /// </summary>
    public abstract partial class TreeItemViewModelBase : ObservableRecipientBase, ITreeItemViewModel
    {
        /// <summary>
        /// Set by the first Eliminate call so that any later call returns at once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// コンテキストメニューの項目。
        /// </summary>
        protected IList<IContextMenuItem> ContextMenuItems { get; } = new List<IContextMenuItem>();

        /// <summary>
        /// 表示名。
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private string _displayName = string.Empty;

        /// <summary>
        /// コメント。
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private string _displayComment = string.Empty;

        /// <summary>
        /// ツールチップのテキスト。
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private string _toolTipText = string.Empty;

        /// <summary>
        /// エラーメッセージ。
        /// </summary>
        [ObservableProperty]
        [NotNull]
        private string _errorMessage = string.Empty;

        /// <summary>
        /// 選択状態の判定結果。
        /// </summary>
        [ObservableProperty]
        private bool _isSelected = false;

        /// <summary>
        /// Attached状態。
        /// </summary>
        [ObservableProperty]
        private bool _attached = false;
        
        /// <summary>
        /// Error状態。
        /// </summary>
        [ObservableProperty]
        private bool _hasError = false;
        
        /// <summary>
        /// Start状態。
        /// </summary>
        [ObservableProperty]
        private bool _started = false;
        
        /// <summary>
        /// Done状態。
        /// </summary>
        [ObservableProperty]
        private bool _done = false;

        /// <summary>
        /// Do update状態。
        /// </summary>
        [ObservableProperty]
        private bool _isUpdated = false;

        /// <summary>
        /// 選択状態が変更された場合の処理。
        /// </summary>
        /// <param name="oldValue">変更前の値。</param>
        /// <param name="newValue">変更後の値。</param>
        partial void OnIsSelectedChanged(bool oldValue, bool newValue)
        {
            // Only a false-to-true change counts; deselecting does nothing. The generated setter
            // skips equal values, so setting true twice selects once.
            if (!oldValue && newValue)
            {
                OnSelected();
            }
        }

        /// <summary>
        /// 子アイテムのコレクション。
        /// </summary>
        public ObservableCollection<ITreeItemViewModel> Children { get; } = new();

        /// <summary>
        /// コンテキストメニューを返す。
        /// </summary>
        /// <returns>コンテキストメニュー。</returns>
        public IEnumerable<IContextMenuItem> GetContextMenuItems()
        {
            // Returns the live list rather than a copy, so items a subclass adds later are still
            // seen by callers.
            return ContextMenuItems;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="messenger">メッセンジャー。</param>
        protected TreeItemViewModelBase(IMessenger messenger) : base(messenger)
        {
        }
        
        /// <summary>
        /// 選択された場合の処理。
        /// </summary>
        protected virtual void OnSelected()
        {
            // The object explorer panel takes this as its selected item (context menu, delete).
            Messenger.Send(new SelectNodeMessage(this));
        }

        /// <summary>
        /// 子を削除する。
        /// </summary>
        /// <param name="child"><see cref="Children"/>要素のインスタンス。</param>
        protected void RemoveChild(TreeItemViewModelBase child)
        {
            // The bool result of Remove is ignored. The child is eliminated even if it was not in
            // Children.
            Children.Remove(child);
            // Detaching first means the view drops the node before its subtree is shut down.
            child.Eliminate();
        }

        /// <summary>
        /// このインスタンスによって使用されたすべてのリソースを解放する。
        /// </summary>
        public virtual void Eliminate()
        {
            if (_disposed)
            {
                return;
            }

            // Deactivates the node on the base recipient class before it is marked as disposed.
            IsActive = false;
            _disposed = true;
            // Recurses through the whole subtree. Children is not cleared, so the nodes stay in
            // the collection after they are eliminated.
            foreach (ITreeItemViewModel item in Children)
            {
                item.Eliminate();
            }
        }

        /// <summary>
        /// ツリーアイテムがダブルクリックされた場合の処理。
        /// </summary>
        /// <param name="e">RoutedEventArgs。</param>
        protected virtual void OnTreeItemDoubleClick(RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Generates a PreviewMouseDownCommand for the view to bind to mouse-down events.
        /// </summary>
        [RelayCommand]
        private void PreviewMouseDown(MouseButtonEventArgs e)
        {
            // Checks for exactly 2, so the second click of a double click runs the hook, but a
            // third rapid click (ClickCount 3) does not.
            if (e.ClickCount == 2)
            {
                OnTreeItemDoubleClick(e);
            }
        }

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Gives an empty string when no name has been set, because DisplayName starts as
            // string.Empty.
            return DisplayName;
        }

        /// <summary>
        /// アイテムを削除する，
        /// </summary>
        public virtual void Remove()
        {
        }
    }
}
