/*
 * Maps one row of the FootnoteTextBlocks table: an ID, a Type number and one Text column per
 * language entry in TextMl. Load fills Type and the texts. The protected Store(row) writes ID,
 * Type and the texts, and the public Store() opens an updater on the row with this ID, adds a row
 * when none exists and saves it, taking the ID back by ref. Name and Currents are neither read nor
 * written by Load or Store; Name is used only by CompareTo and ToString.
 */
using System;
using System.Diagnostics;
using System.Text;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.BLL.Collections;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public class VapFootnotes : DboBase, ICloneable, IComparable
    {
        #region Fields (4) 

        public string Name;
        public int Type;
        /// <summary>
        /// Always starts as a four-element array; CopyFrom replaces it with a deep clone of the
        /// source's array.
        /// </summary>
        public double[] Currents = new double[4];
        public LanguageStringCollection TextMl;
        #endregion Fields 

        #region Constructors (1) 

        public VapFootnotes(BLL.Base.AppHost.IVapHost appHost)
            : base(appHost)
        {
			TextMl = new LanguageStringCollection(appHost.Settings.CurrentUserLanguage, true);
        }


        #endregion Constructors 

        #region Properties (2) 

        private static string TableName
        {
            get { return "FootnoteTextBlocks"; }
        }
        public string Text
        {
            get { return TextMl.GetString(AppHost.Settings.DefaultLanguage); }
        }

        #endregion Properties 

        #region Methods (8) 

        // Public Methods (7) 

        public object Clone()
        {
			var newObj = new VapFootnotes(AppHost);
			newObj.CopyFrom(this);
			return newObj;
        }

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			var newObj = o as VapFootnotes;
			Debug.Assert(newObj != null);
			_id = newObj.ID;
			// Only the ID and a deep clone of Currents are copied here; Name, Type and TextMl keep
			// whatever values the target instance already had.
			Currents = DeepClone(newObj.Currents) as double[];
		}

        public int CompareTo(object obj)
        {
			var o = obj as VapFootnotes;
			Debug.Assert(o != null);
			// Orders by Name alone. Load never sets Name, so unless it is assigned elsewhere it is
			// null, and calling CompareTo on a null Name throws.
			return Name.CompareTo(o.Name);
        }

        public override void Delete()
        {
            // Nothing is deleted when the base class reports IsEmpty.
            if (!IsEmpty)
            {
                AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [FootnoteTextBlocks] WHERE [ID]=@ID",
                    AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
            }
        }

        public override void Load(System.Data.DataRow row)
        {
            base.Load(row);
            if (row != null)
            {
            	DBHelper.ReadField(out _id, row["ID"]);
            	DBHelper.ReadField(out Type, row["Type"]);
			    foreach(LanguageString textMl in TextMl)
			    {
				    string tmp;
					// An entry whose suffix is S reads column "Text" + S.
					DBHelper.ReadField(out tmp, row["Text"+textMl.DbFieldSuffix]);
					textMl.Text = tmp;
				}
            }
        }

        protected override void Store(System.Data.DataRow row)
        {
            base.Store(row); //Vererbung
            if (row != null)
            {
				// The ID is written into the row as well; the row itself is picked by the same ID
				// in Store().
				row["ID"] = DBHelper.WriteField(ID);
				row["Type"] = DBHelper.WriteField(Type);
				foreach (BLL.Collections.LanguageString ls in TextMl)
				{
					row["Text" + ls.DbFieldSuffix] = DBHelper.WriteField(ls.Text);
				}
            }
        }

		public override void Store()
		{
			using (IAdoNetUpdater conn = AppHost.DataQuerier.CreateUpdater())
            {
				conn.Open("SELECT * FROM [FootnoteTextBlocks] WHERE ID= @ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
				System.Data.DataRow row = conn.CheckGetOrAddNewRow();
				Store(row);
				// _id is passed by ref, so a newly inserted block gets its database ID back here.
				conn.Update(ref _id, TableName);
            }
		}

        public override string ToString()
        {
            return Name;
        }
        #endregion Methods 
    }

}
