/*
 * Base user control that tracks the article currently shown and the one shown before it, and lets
 * derived controls raise a bubbling routed event that carries a certificate data source. Load
 * moves the current article into the previous slot and stores the new article. It also drops any
 * cached capacity data. The event is posted through the dispatcher rather than raised inline.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Runtime.DAL.Objects.Vap;
using Caldedex.Vap.Main.Code.ListItems;
using Aspose.Words.Saving;

namespace Caldedex.Vap.Main.Code.Base
{
	public class ArticleBaseControl : UserControlBase
	{
		private Article _article;
		private Article _previousArticle;

		protected internal VapCapacityData _capacityData;

		public virtual void Load(Article article)
		{
			_previousArticle = _article;
			// The stored article is the one returned by EffectiveGhostLinkedArticle, not the
			// argument itself, so currentArticle can differ from what the caller passed in.
			_article = article.EffectiveGhostLinkedArticle;
			// Cached capacity data belonged to the previously loaded article, so every load resets
			// it to null.
			_capacityData = null;
		}

		/// <summary>
		/// Bubbling means handlers on parent elements in the visual tree also receive this event.
		/// </summary>
		public static readonly RoutedEvent FillCertificatesEvent = EventManager.RegisterRoutedEvent("FillCertificates", RoutingStrategy.Bubble, typeof(FillCertificatesEventEventHandler), typeof(ArticleBaseControl));
		
		public delegate void FillCertificatesEventEventHandler(object sender, FillCertificatesEventArgs e);
		
		public class FillCertificatesEventArgs : RoutedEventArgs
		{
			public FillCertificatesEventArgs(System.Collections.IEnumerable datasource, RoutedEvent routedEvent)
				: base(routedEvent)
			{
				Datasource = datasource;
			}

			public System.Collections.IEnumerable Datasource
			{
				get;
				set;
			}
		}

		public event FillCertificatesEventEventHandler FillCertificates
		{
			add { AddHandler(FillCertificatesEvent, value); }
			remove { RemoveHandler(FillCertificatesEvent, value); }
		}

		public virtual void raiseFillCertificatesEvent(System.Collections.IEnumerable datasource)
		{
			// A null data source raises nothing at all, so handlers never see a null Datasource
			// from this method.
			if (datasource == null)
			{
				return;
			}

			var newEventArgs = new FillCertificatesEventArgs(datasource, FillCertificatesEvent);

			// BeginInvoke queues the raise on the control's dispatcher, so handlers run
			// asynchronously after this method has already returned.
			this.Dispatcher.BeginInvoke(new Action(() =>
			{
				this.RaiseEvent(newEventArgs);
			}));
		}

		protected Article currentArticle
		{
			get { return _article; }
			set { _article = value; }
		}

		protected Article previousArticle
		{
			get { return _previousArticle; }
			set { _previousArticle = value; }
		}
	}
}
