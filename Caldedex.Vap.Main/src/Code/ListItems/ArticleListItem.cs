/*
 * Wraps an Article for list display, exposing its description, motor power and stroke volume as
 * text formatted with one decimal place. StrokeVolume picks the raw number, which
 * DisplayStrokeVolume formats in the user's culture. DisplayStrokeVolume then prefixes "2 x " for
 * duplex articles and, for the Hgz and FZ kinds, puts the lower stroke volume in front. Two items
 * are equal when their articles share an ID.
 */
using System;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;
using Zeta.EnterpriseLibrary.Common;
using Caldedex.Vap.Runtime.BLL.Collections;
using System.Globalization;
using System.Threading;

namespace Caldedex.Vap.Main.Code.ListItems
{
	public class ArticleListItem : ListItemBase<ArticleListItem, Article>
	{
		public string Text
		{
			get { return Item.Description1; }
		}

		public string KwPs
		{
			get
			{
				// The culture's own NumberFormat may be read-only, so a writable clone is needed
				// before setting one decimal digit.
				NumberFormatInfo nfi = (NumberFormatInfo)Thread.CurrentThread.CurrentCulture.NumberFormat.Clone();
				nfi.NumberDecimalDigits = 1;
					
				string kwPs;
				if (Item.IsDuplexArticle)
				{
					// With "N" and one decimal digit, 7.5 kW and 10.2 PS format as "2 x 7.5 / 2 x
					// 10.2" in an English culture.
					kwPs = string.Format(nfi, "2 x {0:N} / 2 x {1:N}", Item.NominalMotorPowerKW, Item.NominalMotorPowerPS);
				}
				else
				{
					kwPs = string.Format(nfi, "{0:N} / {1:N}", Item.NominalMotorPowerKW, Item.NominalMotorPowerPS);
				}

				return kwPs;
			}
		}
		
		public string DisplayStrokeVolume
		{
			get
			{
				string strokeVolume;

				if (ConvertHelper.IsFloat(this.StrokeVolume))
				{
					// This getter uses the application's user culture, while KwPs uses the thread
					// culture.
					NumberFormatInfo nfi = AppHost.Host.Current.Settings.CurrentUserCulture.NumberFormat.Clone() as NumberFormatInfo;
					if (nfi != null)
					{
						nfi.NumberDecimalDigits = 1;
					}

					strokeVolume = string.Format(nfi, "{0:N}", Convert.ToDouble(this.StrokeVolume));
				}
				else
				{
					strokeVolume = this.StrokeVolume.ToString();
				}

				if (Item.IsDuplexArticle)
				{
					strokeVolume = "2 x " + strokeVolume;
				}
				// The lower stroke volume comes first, so a result reads like "12.0 / 2 x 15.5".
				if (Item.IsHgzArticle || Item.IsFZArticle)
				{
					NumberFormatInfo nfiUpper = AppHost.Host.Current.Settings.CurrentUserCulture.NumberFormat.Clone() as NumberFormatInfo;
					if (nfiUpper != null)
					{
						nfiUpper.NumberDecimalDigits = 1;
					}

					string strokeVolumeUpper = string.Format(nfiUpper, "{0:N}", Convert.ToDouble(Item.LowerStrokeVolume));
					strokeVolume = string.Format("{0} / {1}", strokeVolumeUpper, strokeVolume);
				}

				return strokeVolume;
			}
		}

		public string PredecessorType
		{
			get { return Item.PredecessorType; }
		}

		public decimal StrokeVolume
		{
			get
			{
				decimal strokeVolumeToReturn = Item.StrokeVolume;
				// For these kinds, StrokeVolumeCCM replaces StrokeVolume only when it is positive;
				// a zero keeps the base value.
				if (Item.IsFKArticle || Item.IsFZArticle || Item.IsFdkArticle || Item.IsFArticle)
				{
					if (Item.StrokeVolumeCCM > 0)
					{
						strokeVolumeToReturn = Item.StrokeVolumeCCM;
					}
				}

				return strokeVolumeToReturn;
			}
		}


		/// <summary>
		/// 	Gets or sets the structure item.
		/// </summary>
		/// <value>The structure item.</value>
		public MenuStructureItem StructureItem { get; set; }

		/// <summary>
		/// 	Gets or sets the size item.
		/// </summary>
		/// <value>The size item.</value>
		public ArticleSizeListItem SizeItem { get; set; }

		public override bool Equals(object obj)
		{
			if (obj is ArticleListItem)
			{
				ArticleListItem other = obj as ArticleListItem;

				return Item.ID == other.Item.ID;
			}

			return false;
		}

		public override int GetHashCode()
		{
			return Item.GetHashCode();
		}
	}
}
