using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Caldedex.Vap.Runtime.Windows.Helper
{
    public static class WpfHelper
    {
        /// <summary>
        /// All elements of type T below depObj in the visual tree (depObj itself excluded),
        /// depth first in child order. Only what has been built is found: items of an items
        /// control appear once their containers have been generated.
        /// </summary>
        public static T[] GetVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            var children = new List<T>();
            if (depObj != null)
            {
                addVisualChildren(depObj, children);
            }

            return children.ToArray();
        }

        private static void addVisualChildren<T>(DependencyObject parent, List<T> children) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    children.Add((T)child);
                }

                addVisualChildren(child, children);
            }
        }
    }
}
