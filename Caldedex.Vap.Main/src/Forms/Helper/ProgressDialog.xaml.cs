/*
 * Progress window tied to a BackgroundWorker. It shows a Cancel button only when the worker
 * supports cancellation, and it refuses to close while a worker that cannot be cancelled is still
 * busy. ShowDialogDelay opens it modally after a timer, and CloseDelayedDialog stops that timer
 * before closing, so a pending show is dropped.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Caldedex.Vap.Main.Code.Base;

namespace Caldedex.Vap.Main.Forms.Helper
{
	public partial class ProgressDialog : WindowBase
	{
		#region Fields

		private readonly BackgroundWorker _worker;
		private DispatcherTimer _delayShowDialogTimer;

		#endregion

		#region Con/Destructors

		/// <summary>
		/// Without an owner, the window is kept topmost and centred on the screen.
		/// </summary>
		public ProgressDialog(String windowtitle, string message, BackgroundWorker worker)
		{
			InitializeComponent();
			Topmost = true;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			_worker = worker;
			Title = windowtitle;
			TitleTextBlock.Text = message;
		}

		public ProgressDialog(Window owner, string windowtitle, string message, BackgroundWorker worker)
			: base(owner)
		{
			InitializeComponent();
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			_worker = worker;
			Title = windowtitle;
			TitleTextBlock.Text = message;
		}

		#endregion

		#region Members

		public void ShowDialogDelay(int delay)
		{
			// The delay is in milliseconds; for example, 500 gives a half-second wait before the
			// modal dialog opens.
			_delayShowDialogTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, delay) };
			_delayShowDialogTimer.Tick += delegate
			{
				// The timer is stopped before ShowDialog because ShowDialog blocks until the
				// window closes, and the timer would otherwise tick again and try to show the
				// dialog a second time.
				_delayShowDialogTimer.Stop();
				ShowDialog();
			};
			_delayShowDialogTimer.Start();
		}

		public void CloseDelayedDialog()
		{
			_delayShowDialogTimer.Stop();
			Close();
		}

		#endregion

		#region Eventhandler

		#region Ui Eventhandler

		private void updateUi()
		{
			if (_worker != null)
			{
				CancelButton.Visibility = _worker.WorkerSupportsCancellation
											? Visibility.Visible
											: Visibility.Collapsed;
			}
		}

		private void onProgressDialogLoaded(object sender, RoutedEventArgs e)
		{
			updateUi();
		}

		private void OnCancelButtonClick(object sender, RoutedEventArgs e)
		{
			if (_worker != null && _worker.WorkerSupportsCancellation)
			{
				_worker.CancelAsync();
			}

			Close();
		}

		/// <summary>
		/// Closing is cancelled while a non-cancellable worker is busy. A busy worker that supports
		/// cancellation gets a cancellation request, and the window closes without waiting for the
		/// worker to stop.
		/// </summary>
		private void onProgressDialogClosing(object sender, CancelEventArgs e)
		{
			if (_worker != null && _worker.IsBusy && !_worker.WorkerSupportsCancellation)
			{
				e.Cancel = true;
			}
			else if (_worker != null && _worker.IsBusy && _worker.WorkerSupportsCancellation)
			{
				_worker.CancelAsync();
				e.Cancel = false;
			}
			else
			{
				e.Cancel = false;
			}
		}

		private void onProgressDialogClosed(object sender, EventArgs e)
		{
			if (_delayShowDialogTimer != null)
				_delayShowDialogTimer.Stop();
		}
		#endregion

		#endregion
	}
}
