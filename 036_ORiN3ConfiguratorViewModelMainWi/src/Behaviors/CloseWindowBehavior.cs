using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevZest.Windows;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels.Bases;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewModel.MainWindow.Behaviors
{
    /// <summary>
    /// Runs <see cref="Command"/> when the window is closing. The command gets the closing event's
    /// <see cref="CancelEventArgs"/> (to keep the window open) and the splitter distances of the docking area
    /// (left, right, top, bottom), read from the view model of <see cref="DockControl"/>.
    /// </summary>
    public class CloseWindowBehavior : Behavior<Window>
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(CloseWindowBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty DockControlProperty =
            DependencyProperty.Register(nameof(DockControl), typeof(FrameworkElement), typeof(CloseWindowBehavior), new PropertyMetadata(null));

        public ICommand? Command
        {
            get => (ICommand?)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The docking area whose data context holds the splitter distances.
        /// </summary>
        public FrameworkElement? DockControl
        {
            get => (FrameworkElement?)GetValue(DockControlProperty);
            set => SetValue(DockControlProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Closing += OnClosing;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Closing -= OnClosing;
            base.OnDetaching();
        }

        private void OnClosing(object? sender, CancelEventArgs e)
        {
            var splitterDistances = new List<SplitterDistance>();
            if (DockControl?.DataContext is DockControlPanelViewModelBase dockControlPanelViewModel)
            {
                splitterDistances.Add(dockControlPanelViewModel.LeftSplitterDistance);
                splitterDistances.Add(dockControlPanelViewModel.RightSplitterDistance);
                splitterDistances.Add(dockControlPanelViewModel.TopSplitterDistance);
                splitterDistances.Add(dockControlPanelViewModel.BottomSplitterDistance);
            }

            var argument = new CloseCommandArgument(e, splitterDistances);
            if (Command?.CanExecute(argument) == true)
            {
                Command.Execute(argument);
            }
        }

        /// <summary>
        /// What the close command gets: the closing event's arguments and the splitter distances
        /// in the order left, right, top, bottom (empty when the docking area has none).
        /// </summary>
        public class CloseCommandArgument
        {
            public CloseCommandArgument(CancelEventArgs cancelEventArgs, IReadOnlyList<SplitterDistance> splitterDistances)
            {
                CancelEventArgs = cancelEventArgs;
                SplitterDistances = splitterDistances;
            }

            public CancelEventArgs CancelEventArgs { get; }

            public IReadOnlyList<SplitterDistance> SplitterDistances { get; }
        }
    }
}
