/*
 * Holds a login name, a name, a password and a set of role flags for one row of the Users table.
 * Load copies the row's columns into the public fields, and Store(DataRow) writes them back. The
 * public Store finds or adds the row by ID and updates it, passing _id by reference. Clone creates
 * a new User and copies every field through CopyFrom, and CompareTo orders users by login name.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Zeta.EnterpriseLibrary.Data;
using System.Diagnostics;

namespace Caldedex.Vap.Runtime.DAL.Objects.Misc
{
	/// <summary>
	/// A simple data-wrapper class for redacteurs.
	/// </summary>
	public class User : DboBase, ICloneable, IComparable
	{
		public User(IVapHost appHost) : base(appHost)
		{
		}

		public string LoginName, Password, Name;
		/// <summary>
		/// IsActive starts true and the other flags start false, so a new user is active with no
		/// roles until they are set.
		/// </summary>
		public bool IsActive = true, IsAdmin, IsConstruction, IsDocumentation, IsVap, CanRelease;

		public override string ToString()
		{
			return string.Format("{0} ({1}, {2})", Name, LoginName, ID);
		}

		public override void Delete()
		{
			if (!IsEmpty)
			{
				// The query runs only for a non-empty object, and the ID is placed directly into
				// the SQL text.
				AppHost.DataQuerier.ExecuteNonQuery(string.Format("DELETE FROM [{0}] WHERE [ID]={1}", TableName, ID));
			}
		}

		/// <summary>
		/// Stores the current object to the DB.
		/// </summary>
		public override void Store()
		{
			using (var updater=AppHost.DataQuerier.CreateUpdater())
			{
				updater.Open("SELECT * FROM [Users] WHERE ID = @ID", 
					AppHost.DataQuerier.CreateParameterCollection(
					AppHost.DataQuerier.CreateParameter("@ID", ID)));

				var row=updater.CheckGetOrAddNewRow();

				Store(row);

				updater.Update(ref _id, TableName);
			}
		}

		public override void Load(DataRow row)
		{
			base.Load(row);
			// For a null row, every field keeps its current value after base.Load.
			if (row == null)
				return;
			DBHelper.ReadField(out _id, row["ID"]);
			
			DBHelper.ReadField(out LoginName, row["LoginName"]);
			DBHelper.ReadField(out Password, row["Password"]);
			DBHelper.ReadField(out Name, row["Name"]);
			DBHelper.ReadField(out IsActive, row["IsActive"]);
			DBHelper.ReadField(out IsAdmin, row["IsAdmin"]);
			DBHelper.ReadField(out IsConstruction, row["IsConstruction"]);
			DBHelper.ReadField(out IsDocumentation, row["IsDocumentation"]);
			DBHelper.ReadField(out IsVap, row["IsVap"]);
			DBHelper.ReadField(out CanRelease, row["CanRelease"]);
		}

		protected override void Store(DataRow row)
		{
			base.Store(row);
			if (row == null)
				return;

			row["LoginName"] = DBHelper.WriteField(LoginName);
			row["Password"] = DBHelper.WriteField(Password);
			row["Name"] = DBHelper.WriteField(Name);
			row["IsActive"] = DBHelper.WriteField(IsActive);
			row["IsAdmin"] = DBHelper.WriteField(IsAdmin);
			row["IsDocumentation"] = DBHelper.WriteField(IsDocumentation);
			row["IsConstruction"] = DBHelper.WriteField(IsConstruction);
			row["IsVap"] = DBHelper.WriteField(IsVap);
			row["CanRelease"] = DBHelper.WriteField(CanRelease);
		}

		private static string TableName { get { return "Users"; } }

		public object Clone()
		{
			User clone = new User(AppHost);
			clone.CopyFrom(this);
			return clone;
		}
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			User other = (o as User);
			// The argument must be a User; Debug.Assert checks this only in debug builds.
			Debug.Assert(other != null);
			_id = other.ID;
			LoginName = other.LoginName;
			Password = other.Password;
			Name = other.Name;
			IsActive = other.IsActive;
			IsAdmin = other.IsAdmin;
			IsConstruction = other.IsConstruction;
			IsDocumentation = other.IsDocumentation;
			IsVap = other.IsVap;
			CanRelease = other.CanRelease;
		}

		public int CompareTo(object obj)
		{
			User user = obj as User;
			Debug.Assert(user != null);
			// string.CompareTo compares using the current culture's rules. The argument must be a
			// User, which the assert checks only in debug builds.
			return LoginName.CompareTo(user.LoginName);
		}
	}
}
