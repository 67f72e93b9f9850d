/*
 * A data object for a row of VapMotorsArticles that links one motor ID to one article ID and holds
 * two maximum currents. Load, Store(row) and the public Store follow the same updater pattern as
 * the other data objects. The VapMotor and Article properties resolve the IDs through DboManager
 * on every access, and ToString and CompareTo build on them. ReplacePlaceholders renders the
 * {Imax} token from the two currents.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
	using System;
	using System.Data;
	using System.Diagnostics;

	using Caldedex.Vap.Runtime.BLL.Base.AppHost;
	using Caldedex.Vap.Runtime.DAL.Objects.Article;
	using Caldedex.Vap.Runtime.DAL.Objects.TechnicalData;

	using Zeta.EnterpriseLibrary.Data;

	/// <summary>
	/// Data transfer object of Caldedex.Vap.Runtime.DAL.Objects.Vap.VapMotorsArticle
	/// </summary>
	public class VapMotorsArticle : Caldedex.Vap.Runtime.DAL.Base.DboBase, ICloneable, IComparable, ITechnicalDataValuePlaceholderAware
	{
		#region Fields

		/// <summary>
		/// Only the IDs are held here; the linked objects are looked up each time the relation
		/// properties are read.
		/// </summary>
		private int _vapMotorId;
		private int _articleId;
		private double _Imax1;
		private double _Imax2;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public VapMotorsArticle(IVapHost appHost) : base(appHost)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// IDataTransferObject Methods
		/// </summary>
		public override void Delete()
		{
			if (!this.IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery(
					"DELETE FROM [VapMotorsArticles] WHERE [ID]=@ID",
					AppHost.DataQuerier.CreateParameterCollection(
						AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
			}
		}

		/// <summary>
		/// IDataTransferObject Methods
		/// </summary>
		public override void Store()
		{
			// Updating a database row
			using (var updater = AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open(
					"SELECT * FROM [VapMotorsArticles] WHERE ID= @ID",
					AppHost.DataQuerier.CreateParameterCollection(
						AppHost.DataQuerier.CreateParameter("@ID", this.ID)));
				DataRow row = updater.CheckGetOrAddNewRow();
				Store(row);
				// The updater can assign _id through the ref parameter.
				updater.Update(ref this._id, TableName);
			}
		}

		/// <summary>
		/// Returns the name of the dto as string. Mainly for debug purpose.
		/// </summary>
		/// <returns>The name of the dto.</returns>
		public override string ToString()
		{
			// Each relation property performs a lookup and may return null, so both are read once.
			// Example result: "7, <motor name>, <article>", or just "7" when neither resolves.
			var motor = VapMotor;
			var article = Article;

			if (motor != null && article != null)
			{
				return string.Format("{0}, {1}, {2}", this.ID, motor, article);
			}

			if (motor != null)
			{
				return string.Format("{0}, {1}", this.ID, motor);
			}

			if (article != null)
			{
				return string.Format("{0}, {1}", this.ID, article);
			}

			return this.ID.ToString();
		}

		public string ReplacePlaceholders(string value, Func<string, object> getViewValue)
		{
			string result = value;

			// Exact comparison with zero picks the form. Imax1=0, Imax2=3.456 gives "3.5"; both
			// zero gives "0.0"; 2 and 3 give "2.0 / 3.0".
			if (Imax1 == 0)
			{
				result = result.Replace("{Imax}", string.Format("{0:N1}", Imax2));
			}
			else if (Imax2 == 0)
			{
				result = result.Replace("{Imax}", string.Format("{0:N1}", Imax1));
			}
			else
			{
				result = result.Replace("{Imax}", string.Format("{0:N1} / {1:N1}", Imax1, Imax2));
			}

			return result;
		}

		#endregion

		#region DBO Properties

		private static string TableName => "VapMotorsArticles";

		public int VapMotorID
		{
			get { return this._vapMotorId; }
			set { this._vapMotorId = value; }
		}

		public int ArticleID
		{
			get { return this._articleId; }
			set { this._articleId = value; }
		}

		#endregion

		#region Object Relations

		/// <summary>
		/// A new DboManager lookup on every get; ToString shows that the result may be null.
		/// </summary>
		public VapMotor VapMotor
		{
			get { return this.AppHost.DboManager.GetVapMotorByID(this._vapMotorId); }
		}

		public Article Article
		{
			get { return this.AppHost.DboManager.GetArticleByID(this._articleId); }
		}

		#endregion

		#region Value Properties

		public double Imax1
		{
			get { return this._Imax1; }
			set { this._Imax1 = value; }
		}

		public double Imax2
		{
			get { return this._Imax2; }
			set { this._Imax2 = value; }
		}

		#endregion

		#region IDataTransferObject Member Functions

		public override void Load(DataRow row)
		{
			// Read base class
			base.Load(row);

			// With a null row, only the base class state is loaded.
			if (row == null)
			{
				return;
			}

			// Read fields of this class
			DBHelper.ReadField(out this._id, row["ID"]);
			DBHelper.ReadField(out this._vapMotorId, row["VapMotorID"]);
			DBHelper.ReadField(out this._articleId, row["ArticleID"]);

			DBHelper.ReadField(out this._Imax1, row["IMax1"]);
			DBHelper.ReadField(out this._Imax2, row["IMax2"]);
		}

		protected override void Store(DataRow row)
		{
			// Write base class
			base.Store(row);

			if (row == null)
			{
				return;
			}

			// Write field of this class
			row["VapMotorID"] = DBHelper.WriteField(this._vapMotorId);
			row["ArticleID"] = DBHelper.WriteField(this._articleId);

			row["IMax1"] = DBHelper.WriteField(this._Imax1);
			row["IMax2"] = DBHelper.WriteField(this._Imax2);
		}

		#endregion

		#region ICloneable Member Functions

		public object Clone()
		{
			var result = new VapMotorsArticle(AppHost);
			result.CopyFrom(this);
			return result;
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			var rhs = o as VapMotorsArticle;
			Debug.Assert(rhs != null);
			this._id = rhs.ID;
			this._vapMotorId = rhs._vapMotorId;
			this._articleId = rhs._articleId;
			this._Imax1 = rhs._Imax1;
			this._Imax2 = rhs._Imax2;
		}

		#endregion

		#region IComparable Members

		public int CompareTo(object obj)
		{
			var rhs = obj as VapMotorsArticle;
			Debug.Assert(rhs != null);

			// Orders by motor name, then by article, then by ID. This side's motor and article
			// must resolve to objects, because CompareTo is called on them. Each comparison is
			// computed a second time when it is nonzero.
			var lhs1 = VapMotor;
			var lhs2 = rhs.VapMotor;
			var lhs3 = Article;
			var lhs4 = rhs.Article;

			if (lhs1.CompareTo(lhs2) == 0)
			{
				if (lhs3.CompareTo(lhs4) == 0)
				{
					return this._id.CompareTo(rhs.ID);
				}

				return lhs3.CompareTo(lhs4);
			}

			return lhs1.CompareTo(lhs2);
		}

		#endregion
	}
}
