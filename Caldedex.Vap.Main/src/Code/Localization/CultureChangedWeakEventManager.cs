/*
 * Passes CultureChanged events from HostSettings to listeners held weakly through WPF's
 * WeakEventManager, so a subscriber is not kept alive by the settings object. Current returns the
 * registered manager; AddListener and RemoveListener register listeners, and WPF calls
 * StartListening and StopListening to hook the real event.
 */
using System;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using System.Windows;

namespace Caldedex.Vap.Main.Code.Localization
{
	public class CultureChangedWeakEventManager : WeakEventManager
	{
		protected override void StartListening(object source)
		{
			// Sources that are not HostSettings are not hooked, so listeners added for them never
			// receive events.
			if (source is HostSettings)
			{
				HostSettings settings = source as HostSettings;
				settings.CultureChanged += new EventHandler(settingsCultureChanged);
			}
		}

		protected override void StopListening(object source)
		{
			if (source is HostSettings)
			{
				HostSettings settings = source as HostSettings;
				// Unsubscribing with a new delegate works because delegates to the same method and
				// instance compare equal.
				settings.CultureChanged -= new EventHandler(settingsCultureChanged);
			}
		}

		void settingsCultureChanged(object sender, EventArgs e)
		{
			base.DeliverEvent(sender, e);
		}

		internal void AddListener(object sender, IWeakEventListener listener)
		{
			base.ProtectedAddListener(sender, listener);
		}

		internal void RemoveListener(object sender, IWeakEventListener listener)
		{
			base.ProtectedRemoveListener(sender, listener);
		}

		public static CultureChangedWeakEventManager Current
		{
			get
			{
				CultureChangedWeakEventManager manager = (CultureChangedWeakEventManager)WeakEventManager.GetCurrentManager(typeof(CultureChangedWeakEventManager));
				// The first call creates and registers a manager, and later calls reuse it.
				if (manager == null)
				{
					manager = new CultureChangedWeakEventManager();
					WeakEventManager.SetCurrentManager(typeof(CultureChangedWeakEventManager), manager);
				}

				return manager;
			}
		}
	}
}
