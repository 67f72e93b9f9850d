using System;
using System.Windows.Input;

namespace Caldedex.Vap.Runtime.Windows.Controls
{
    /// <summary>
    /// Shows the wait cursor over the whole application while it lives:
    /// <c>using (new WaitCursor()) { ... }</c>. Disposing brings back the cursor that was set
    /// before, so nested uses keep the wait cursor until the outermost one ends. UI thread only.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private readonly Cursor _previousCursor;
        private bool _disposed;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            Mouse.OverrideCursor = _previousCursor;
        }
    }
}
