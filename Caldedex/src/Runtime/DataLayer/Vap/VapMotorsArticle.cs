/*
 * Maps one row of the VapMotorsArticles table, which links a motor ID to an article ID. Load
 * copies the columns out of a DataRow, and Store(row) writes them back. Store() selects the row by
 * ID through an updater, fills it through Store(row) and writes it back. The VapMotor and Article
 * properties look up their objects through Host.Current.DboManager on every read. ToString and
 * CompareTo use those lookups, and Clone builds its copy through CopyFrom.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.Base.AppHost;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Runtime.DataLayer.Vap
{
	public class VapMotorsArticle : DboBase, ICloneable, IComparable
	{
		#region Fields
		private int _vapMotorId;
		private int _articleId;
		#endregion Fields

		#region Methods
		#region Delete

		public override void Delete()
		{
			// Only a non-empty record sends the DELETE, and the row is matched by ID alone.
			if (IsEmpty == false)
			{
				Host.Current.DataQuerier.ExecuteNonQuery("DELETE FROM [VapMotorsArticles] WHERE [ID]=@ID",
								Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@ID", ID)));
			}
		}

		#endregion Delete
		#region Store

		public override void Store()
		{
			using (IAdoNetUpdater updater = Host.Current.DataQuerier.CreateUpdater())
			{
				// The row selected by ID is filled by Store(row), then Update writes it. Because
				// _id is passed by ref, Update can set the ID on this object.
				updater.Open(@"SELECT * FROM [VapMotorsArticles] WHERE ID= @ID",
								 Host.Current.DataQuerier.CreateParameterCollection(Host.Current.DataQuerier.CreateParameter("@ID", ID)));

				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);

				updater.Update(ref _id, TableName);
			}
		}
		#endregion Store
		#region ToString

		public override string ToString()
		{
			// Each property read is a fresh DboManager lookup, so both are read once into locals.
			VapMotor vapMotor = this.VapMotor;
			Caldedex.Runtime.DataLayer.Article.Article article = this.Article;

			// With ID 7, both parts found gives "7, motor, article", only the motor gives "7,
			// motor", and neither gives "7".
			if (vapMotor != null && 
				 article != null)
			{
				return string.Format("{0}, {1}, {2}", ID, vapMotor, article);
			}
			else if (vapMotor != null)
			{
				return string.Format("{0}, {1}", ID, vapMotor);
			}
			else if (article != null)
			{
				return string.Format("{0}, {1}", ID, article);
			}
			
			return ID.ToString();
		}

		#endregion ToString
		#endregion Methods

		#region Properties

		private static string TableName
		{
			get
			{
				return "VapMotorsArticles";
			}
		}

		public int VapMotorID
		{
			get
			{
				return _vapMotorId;
			}
			set
			{
				_vapMotorId = value;
			}
		}

		public int ArticleID
		{
			get
			{
				return _articleId;
			}
			set
			{
				_articleId = value;
			}
		}

		#region VapMotor

		public VapMotor VapMotor
		{
			get
			{
				return Host.Current.DboManager.GetVapMotorByID(_vapMotorId);
			}
		}

		#endregion VapMotor
		#region Article

		public Caldedex.Runtime.DataLayer.Article.Article Article
		{
			get
			{
				return Host.Current.DboManager.GetArticleByID(_articleId);
			}
		}

		#endregion Article

		#endregion Properties

		#region Load and store

		public override void Load(DataRow row)
		{
			base.Load(row);

			// base.Load runs even for a null row, and the return then leaves the fields of this
			// class unchanged.
			if (row == null)
				return;

			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _vapMotorId, row["VapMotorID"]);
			DBHelper.ReadField(out _articleId, row["ArticleID"]);
		}

		protected override void Store(DataRow row)
		{
			// Only the two link columns are written here; ID is not set on the row.
			base.Store(row);

			if (row == null)
				return;

			row["VapMotorID"] = DBHelper.WriteField(_vapMotorId);
			row["ArticleID"] = DBHelper.WriteField(_articleId);
		}

		#endregion Load and store
		#region Clone

		/// <summary>
		/// Create an exact copy
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			VapMotorsArticle result = new VapMotorsArticle();
			result.CopyFrom(this);
			return result;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			VapMotorsArticle dbo = o as VapMotorsArticle;

			// _id is copied along with the link IDs, so a clone has the same ID as its source.
			_id = dbo.ID;
			_vapMotorId = dbo._vapMotorId;
			_articleId = dbo._articleId;
		}

		#endregion Clone
		#region CompareTo

		public int CompareTo(object obj)
		{
			VapMotorsArticle motorsArticle = obj as VapMotorsArticle;

			VapMotor left = this.VapMotor;
			VapMotor right = motorsArticle.VapMotor;

			Caldedex.Runtime.DataLayer.Article.Article leftArticle = this.Article;
			Caldedex.Runtime.DataLayer.Article.Article rightArticle = motorsArticle.Article;

			// Records sort by motor, then by article, then by ID. Two records with equal motors
			// and articles but IDs 3 and 5 compare as 3 before 5.
			if (left.CompareTo(right) == 0)
			{
				if (leftArticle.CompareTo(rightArticle) == 0)
				{
					return _id.CompareTo(motorsArticle.ID);
				}
				else
				{
					return leftArticle.CompareTo(rightArticle);
				}
			}
			else
			{
				return left.CompareTo(right);
			}
		}
		#endregion CompareTo
	}
}
