/*
 * Maps one row of the ShipmentVolumeTextBlocks table to an object: an order position, a
 * multilingual text in TextML, and three visibility flags. The static ShipmentVolumeTextBlocks
 * property reads every row in OrderPosition order and builds instances through Load, while Store
 * and Delete write back or remove the row with this object's ID. TextML decides which Text columns
 * are read and written, since each of its language strings maps to one column. Clone and CopyFrom
 * produce a copy with its own TextML, and CompareTo sorts by order position, then by text.
 */
using System;
using System.Collections;
using System.Data;

using Caldedex.Vap.Runtime.Base;
using Caldedex.Vap.Runtime.Base.Configuration;
using Caldedex.Vap.Runtime.Base.DataLayer;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Runtime.DataLayer.Misc
{
    public class ShipmentVolumeTextBlock : DboBase, ICloneable, IComparable
    {
        /// <summary>
        /// Every construction queries the table for its highest OrderPosition and adds one, so a
        /// new block sorts after all stored ones; for example, a highest position of 7 gives 8.
        /// Load overwrites the value for rows read back, but the query still runs once per
        /// instance, including inside the list property and Clone.
        /// </summary>
        public int OrderPosition = AppHost.Host.Current.DboManager.GetHighestOrderPosition(TableName) + 1;
        /// <summary>
        /// Load and Store walk this collection to build the Text column names, so the table needs
        /// one Text column for each language string it contains.
        /// </summary>
        public Caldedex.Runtime.Data.LanguageStringCollection TextML = new Caldedex.Runtime.Data.LanguageStringCollection(true);
        public bool IsVisibleInternet = true;
        public bool IsVisiblePrintedCatalogue = true;
        public bool IsVisibleVap = true;

        #region Static Methods

        /// <summary>
        /// Returns null rather than an empty array, both when the query yields no table and when no
        /// row survives the IsEmpty filter, so callers must check for null before iterating.
        /// </summary>
        public static ShipmentVolumeTextBlock[] ShipmentVolumeTextBlocks
        {
            get
            {
                DataTable data =
                    AppHost.Host.Current.DataQuerier.ExecuteTable(string.Format(
                                                                      "SELECT * FROM [{0}] ORDER BY [OrderPosition]",
                                                                      TableName));
                if (data == null)
                    return null;

                var holder = new ArrayList(data.Rows.Count);
                ShipmentVolumeTextBlock item;

                foreach (DataRow row in data.Rows)
                {
                    item = new ShipmentVolumeTextBlock();
                    item.Load(row);

                    // Rows whose loaded item reports IsEmpty are dropped from the result.
                    if (!item.IsEmpty)
                        holder.Add(item);
                }

                if (holder.Count == 0)
                    return null;

                // ToArray with a type argument is what turns the untyped ArrayList into a real
                // ShipmentVolumeTextBlock array, so the cast succeeds.
                return (ShipmentVolumeTextBlock[]) holder.ToArray(typeof (ShipmentVolumeTextBlock));
            }
        }

        #endregion

        public override void Store()
        {
            using (IAdoNetUpdater updater = AppHost.Host.Current.DataQuerier.CreateUpdater())
            {
                updater.Open("SELECT * FROM [ShipmentVolumeTextBlocks] WHERE [ID]=@ID",
                             AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                                 AppHost.Host.Current.DataQuerier.CreateParameter("@ID", ID)));
                // The row returned here is filled by the protected Store(row) overload and then
                // written back by Update.
                DataRow row = updater.CheckGetOrAddNewRow();

                Store(row);
                // _id is passed by reference, so the updater can assign the ID the database gives
                // the row and this object carries it afterwards.
                updater.Update(ref _id, TableName);
            }
        }

        public override void Delete()
        {
            // An empty object is skipped without touching the database.
            if (IsEmpty)
                return;

            AppHost.Host.Current.DataQuerier.ExecuteNonQuery("DELETE FROM [ShipmentVolumeTextBlocks] WHERE [ID]=@ID",
                                                             AppHost.Host.Current.DataQuerier.CreateParameterCollection(
                                                                 AppHost.Host.Current.DataQuerier.CreateParameter("@ID",
                                                                                                                  ID)));
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Returns the current text for current locale from the TextML property.
        /// </summary>
        public string Text
        {
            get { return TextML.GetString(); }
        }

        /// <summary>
        /// Builds a short flag code in fixed I, P, V order; for example, Internet and Vap visible
        /// but the printed catalogue hidden gives "IV", and all three hidden gives "".
        /// </summary>
        public string VisibilityString
        {
            get
            {
                var result = "";

                if (IsVisibleInternet)
                    result += "I";
                if (IsVisiblePrintedCatalogue)
                    result += "P";
                if (IsVisibleVap)
                    result += "V";

                return result;
            }
        }

        public override void Load(DataRow row)
        {
            // The base class gets the row before the null check, so it sees a null row too; only
            // this class's own fields are left untouched in that case.
            base.Load(row);

            if (row == null)
                return;

            DBHelper.ReadField(out _id, row["ID"]);
            DBHelper.ReadField(out OrderPosition, row["OrderPosition"]);
            DBHelper.ReadField(out IsVisibleInternet, row["IsVisibleInternet"]);
            DBHelper.ReadField(out IsVisiblePrintedCatalogue, row["IsVisiblePrintedCatalogue"]);
            DBHelper.ReadField(out IsVisibleVap, row["IsVisibleVap"]);

            string tmp;
            foreach (Caldedex.Runtime.Data.LanguageString s in TextML)
            {
                // The column name is "Text" plus the language string's suffix, and the value read
                // is stored straight into that language string.
                DBHelper.ReadField(out tmp, row["Text" + s.DbFieldSuffix]);
                s.Text = tmp;
            }
        }

        /// <summary>
        /// The ID column is not written here; the ID is handled by the updater in Store().
        /// </summary>
        protected override void Store(DataRow row)
        {
            base.Store(row);

            if (row == null)
                return;

            row["OrderPosition"] = DBHelper.WriteField(OrderPosition);
            row["IsVisibleInternet"] = DBHelper.WriteField(IsVisibleInternet);
            row["IsVisiblePrintedCatalogue"] = DBHelper.WriteField(IsVisiblePrintedCatalogue);
            row["IsVisibleVap"] = DBHelper.WriteField(IsVisibleVap);

            foreach (Caldedex.Runtime.Data.LanguageString s in TextML)
            {
                row["Text" + s.DbFieldSuffix] = DBHelper.WriteField(s.Text);
            }
        }

        #region Properties

        /// <summary>
        /// Shared by the OrderPosition field initializer and the list query, so renaming the table
        /// means changing this value and the literal table names in Store and Delete.
        /// </summary>
        private static string TableName
        {
            get { return "ShipmentVolumeTextBlocks"; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Method to clone current instance
        /// </summary>
        /// <returns>a clone of current instance</returns>
        public object Clone()
        {
            var cloned = new ShipmentVolumeTextBlock();
            cloned.CopyFrom(this);
            return cloned;
        }

        /// <summary>
        /// The base part is always copied; the fields of this class are copied only when o is a
        /// ShipmentVolumeTextBlock, and the ID is copied along with them.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            var src = o as ShipmentVolumeTextBlock;

            if (src != null)
            {
                _id = src.ID;
                OrderPosition = src.OrderPosition;
                // TextML is cloned rather than shared, so editing a copy's texts leaves the source
                // unchanged.
                TextML = src.TextML.Clone() as Caldedex.Runtime.Data.LanguageStringCollection;
                IsVisibleInternet = src.IsVisibleInternet;
                IsVisiblePrintedCatalogue = src.IsVisiblePrintedCatalogue;
                IsVisibleVap = src.IsVisibleVap;
            }
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders by OrderPosition first and falls back to Text only on a tie; for example,
        /// positions 2 and 5 sort 2 first, and two blocks at position 3 sort alphabetically by
        /// their current-locale text.
        /// </summary>
        public int CompareTo(object obj)
        {
            var item = obj as ShipmentVolumeTextBlock;

            if (OrderPosition == item.OrderPosition)
                return Text.CompareTo(item.Text);

            return OrderPosition.CompareTo(item.OrderPosition);
        }

        #endregion
    }
}
