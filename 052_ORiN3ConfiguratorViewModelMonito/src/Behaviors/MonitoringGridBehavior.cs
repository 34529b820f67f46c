/*
 * Extends a DataGrid so that edit, selection and key events reach delegates bound from outside and
 * the row's IMonitoringItemViewModel. A read-only row can only edit display column 1. Editing
 * column 1 attaches a popup-list behavior fed by FindWordFunc, and committing it sets DisplayName.
 * Committed column 3 text goes to SetValueFunc. IsEditing is raised when a cell is prepared for
 * edit and cleared when the edit ends. Space outside a TextBox removes the selected row through
 * RemoveRowFunc and keeps focus and the current column on the grid.
 */
using Galvolix.CommonUtilities.Windows.Wpf.Behavior;
using ORiN3.Configurator.ViewModel.Monitor.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewModel.Monitor.Behaviors
{
	internal class MonitorGridBehavior : Microsoft.Xaml.Behaviors.Behavior<DataGrid>
	{
		/// <summary>
		/// Read each time a column 1 cell is prepared for edit, so a new value only affects edits
		/// that start later.
		/// </summary>
		public static readonly DependencyProperty FindWordFuncProperty =
			DependencyProperty.Register(
				nameof(FindWordFunc),
				typeof(FindWordDelegate),
				typeof(MonitorGridBehavior),
				new PropertyMetadata()
			);

		/// <summary>
		/// Called only on committed edits in display column 3.
		/// </summary>
		public static readonly DependencyProperty SetValueFuncProperty =
			DependencyProperty.Register(
				nameof(SetValueFunc),
				typeof(SetValueDelegate),
				typeof(MonitorGridBehavior),
				new PropertyMetadata()
			);

		/// <summary>
		/// If unset, Space in the grid is not handled here and passes on unchanged.
		/// </summary>
		public static readonly DependencyProperty RemoveRowFuncProperty =
			DependencyProperty.Register(
				nameof(RemoveRowFunc),
				typeof(RemoveRowDelegate),
				typeof(MonitorGridBehavior),
				new PropertyMetadata()
			);

		public static readonly DependencyProperty ListItemTemplateProperty =
			DependencyProperty.Register(
				nameof(ListItemTemplate),
				typeof(DataTemplate),
				typeof(MonitorGridBehavior),
				new PropertyMetadata()
			);

		public FindWordDelegate? FindWordFunc
		{
			get => (FindWordDelegate?)GetValue(FindWordFuncProperty);
			set => SetValue(FindWordFuncProperty, value);
		}

		public SetValueDelegate? SetValueFunc
		{
			get => (SetValueDelegate?)GetValue(SetValueFuncProperty);
			set => SetValue(SetValueFuncProperty, value);
		}

		public RemoveRowDelegate? RemoveRowFunc
		{
			get => (RemoveRowDelegate?)GetValue(RemoveRowFuncProperty);
			set => SetValue(RemoveRowFuncProperty, value);
		}

		public DataTemplate? ListItemTemplate
		{
			get => (DataTemplate?)GetValue(ListItemTemplateProperty);
			set => SetValue(ListItemTemplateProperty, value);
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			//編集中の場合のOnCellEditEndingの呼ばれ方が分からなかったため、編集開始と終了のイベントを追加
			AssociatedObject.PreparingCellForEdit += OnPreparingCellForEdit;
			AssociatedObject.CellEditEnding += OnCellEditEnding;

			//項目の削除後に、他の行を選択したときにDatagridのCurrentCellの行が更新されない。
			//仕方ないので、選択行を変更したときにCurrentCellも変更するように対応している
			AssociatedObject.SelectedCellsChanged += OnSelectedCellsChanged;

			//項目の削除でDataGridへのフォーカスを維持するために、キーイベントを設定
			AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;

			//編集開始のチェックを行うためのイベントを設定
			AssociatedObject.BeginningEdit += OnBeginningEdit;
		}

		/// <summary>
		/// Removes every handler added in OnAttached, so a detached grid no longer calls into this
		/// behavior.
		/// </summary>
		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.PreparingCellForEdit -= OnPreparingCellForEdit;
			AssociatedObject.CellEditEnding -= OnCellEditEnding;
			AssociatedObject.SelectedCellsChanged -= OnSelectedCellsChanged;
			AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
			AssociatedObject.BeginningEdit -= OnBeginningEdit;
		}

		/// <summary>
		/// Moves the current cell to the selected row and keeps its column: if the current cell is
		/// row 2, column 3 and row 5 gets selected, it becomes row 5, column 3. With no selection
		/// or no current column, nothing changes.
		/// </summary>
		private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
		{
			if (AssociatedObject.CurrentCell.Item != AssociatedObject.SelectedItem && AssociatedObject.SelectedItem != null)
			{
				if (AssociatedObject.CurrentCell.Column != null)
				{
					AssociatedObject.CurrentCell = new DataGridCellInfo(AssociatedObject.SelectedItem, AssociatedObject.CurrentCell.Column);
				}

			}
		}

		private void OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
		{
			if (((FrameworkElement)e.Row).DataContext is IMonitoringItemViewModel item)
			{
				// For a read-only item, every column except display index 1 is blocked, so the
				// name stays editable. Rows whose DataContext is not a monitoring item edit
				// normally.
				if (item.IsReadOnly && e.Column.DisplayIndex != 1)
				{
					e.Cancel = true;
					return;
				}
			}
		}

		private void OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			if (e.Column.DisplayIndex == 1)
			{
				// A new popup-list behavior is added to the editing element on every column 1
				// edit, with partial updates split on '.'.
				var behaviors = Microsoft.Xaml.Behaviors.Interaction.GetBehaviors(e.EditingElement);
				TextBoxWithPopupListBehavior behavior = new TextBoxWithPopupListBehavior();
				behavior.PartialUpdateSeparateCharacter = '.';
				behavior.PartialUpdate = true;
				behavior.FindWordFunc = FindWordFunc;
				behaviors.Add(behavior);
			}

			if (((FrameworkElement)e.Row).DataContext is IMonitoringItemViewModel monitoringItem)
			{
				monitoringItem.IsEditing = true;
			}
		}

		private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			if (e.EditAction == DataGridEditAction.Commit)
			{
				// The row index comes from the row container, and the column is always 3 here. If
				// SetValueFunc is null, the value is dropped.
				if (e.Column.DisplayIndex == 3)
				{
					if (e.EditingElement is TextBox edit)
					{
						SetValueFunc?.Invoke(e.Row.GetIndex(), e.Column.DisplayIndex, edit.Text);
					}
				}
			}

			// IsEditing is cleared for both commit and cancel, pairing with
			// OnPreparingCellForEdit.
			if (((FrameworkElement)e.Row).DataContext is IMonitoringItemViewModel monitoringItem)
			{
				monitoringItem.IsEditing = false;

				if (e.EditAction == DataGridEditAction.Commit)
				{
					if (e.Column.DisplayIndex == 1)
					{
						if (e.EditingElement is TextBox edit)
						{
							//同名だった場合は何もしない。
							//UpdateName()を呼ぶと、アイコン他のイメージも再走査するため時間がかかるため
							if (edit.Text != monitoringItem.Name)
							{
								monitoringItem.DisplayName = edit.Text;
							}
						}
					}
				}
			}
		}

		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Skipped when the key comes from a TextBox, so typing a space while editing does not
			// delete a row.
			if (e.Key == Key.Space && !(e.OriginalSource is TextBox))//スペースキーで削除
			{
				if (RemoveRowFunc != null)
				{
					// Index and column are taken before removal, because removal changes the
					// selection. Col is -1 when there is no current column.
					int selectIndex = AssociatedObject.SelectedIndex;
					int col = AssociatedObject.CurrentCell.Column?.DisplayIndex ?? -1;

					RemoveRowFunc(selectIndex);

					// After removal, the grid gets focus back and the current cell moves to the
					// new selected item in the same column.
					AssociatedObject.Focus();
					if (col >= 0)
					{
						AssociatedObject.CurrentCell = new DataGridCellInfo(AssociatedObject.SelectedItem, AssociatedObject.Columns[col]);
					}

					e.Handled = true;
				}
			}
		}
	}

	public delegate void BeginEditDelegate(int row, int col);
	public delegate void EndEditDelegate(int row, int col);
	/// <summary>
	/// Receives the grid's SelectedIndex, which is -1 when nothing is selected.
	/// </summary>
	public delegate void RemoveRowDelegate(int row);
	public delegate void SetValueDelegate(int row, int col, string value);
}
