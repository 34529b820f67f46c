/*
 * Finds where an element sits in the WPF logical tree. GetLogicalTree builds its ancestor chain
 * with the root first, and GetIndex uses that chain to rank a control among same-typed descendants
 * of its parent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewResource.AttachedProperties
{
    internal static class LogEnabledExtension
    {
        public static IEnumerable<DependencyObject> GetLogicalTree(this DependencyObject child)
        {
            DependencyObject? current = child;
            var tree = new List<DependencyObject>();
            while (current != null)
            {
                tree.Add(current);
                current = LogicalTreeHelper.GetParent(current);
            }

            // Parents were gathered child first, so reversing puts the root first: for root A,
            // parent B and element C, the list becomes A, B, C.
            tree.Reverse();
            return tree.OfType<DependencyObject>();
        }

        public static int GetIndex<T>(this T child) where T : Control
        {
            var tree = child.GetLogicalTree();
            if (tree.Count() < 2) { return 0; }
            // Counts the parent's T descendants, depth first, that come before the child; a
            // control with no parent gets 0.
            return tree?.ElementAt(tree.Count() - 2)?.GetChildren<T>().TakeWhile(it => it.Equals(child) is false).Count() ?? 0;
        }

        private static IEnumerable<T> GetChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            var children = LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>();
            foreach (var child in children)
            {
                if (child is T t)
                {
                    yield return t;
                }

                foreach (var it in child.GetChildren<T>())
                {
                    yield return it;
                }
            }
        }
    }
}
