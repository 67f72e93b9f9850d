using System;
using System.Windows;

namespace Caldedex.Vap.Runtime.Base.Windows
{
    /// <summary>
    /// Basic window class for a hierarchical window concept.
    /// </summary>
    public class WindowBase : Window, IDisposable
    {
        public WindowBase()
        {
        }

        /// <summary>
        /// The owner relation gives the window hierarchy, for example minimizing and closing
        /// together with the owner.
        /// </summary>
        public WindowBase(Window owner)
        {
            Owner = owner;
        }

        public void Dispose()
        {
        }
    }
}
