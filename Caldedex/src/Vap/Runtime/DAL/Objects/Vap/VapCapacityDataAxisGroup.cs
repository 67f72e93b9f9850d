using System;
using System.Diagnostics;
#if NOBLAZOR
#endif
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Caldedex.Vap.Runtime.BLL.Collections;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
	public class VapCapacityDataAxisGroup : DboBase, ICloneable, IComparable
	{

		#region Fields (6) 

		public string _name;
		private double _pressureTolerance;
		private int _indicationInformationTextID;
		private bool _showIndication;
		private int _optimalHighPressureFormulaID;
		public decimal[] T0AxisPositions;
		public decimal[] TcAxisPositions;

		private enum AxisType
		{
			T0Axis,
			TcAxis
		}

		private LegendText _jndicationInformationText;
		private Formula _optimalHighPressureFormula;
		#endregion Fields 

		#region Constructors (1) 

		public VapCapacityDataAxisGroup(Runtime.BLL.Base.AppHost.IVapHost appHost)
			: base(appHost)
		{
		}

		#endregion Constructors 

		#region Properties (11) 

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		public double PressureTolerance
		{
			get { return _pressureTolerance; }
			set { _pressureTolerance = value; }
		}

		public int IndicationInformationTextID
		{
			get { return _indicationInformationTextID; }
			set { _indicationInformationTextID = value; }
		}

		public bool ShowIndication
		{
			get { return _showIndication; }
			set { _showIndication = value; }
		}

		public int OptimalHighPressureFormulaID
		{
			get { return _optimalHighPressureFormulaID; }

			set { _optimalHighPressureFormulaID = value; }
		}

		public VapCapacityData[] CapacityData
		{
			get { return AppHost.DboManager.GetVapCapacityDataByVapCapacityDataAxisGroup( this ); }
		}

		private static string TableName => "VapCapacityDataAxisGroups";

		#endregion Properties 

		#region Methods (10) 

		// Public Methods (9) 

		public double GetAxisPositionValue( double t0, double tg2 )
		{
			var v = AppHost.DboManager.GetVapCapacityDataAxisPositionValueByAxisGroupAndPositions( ID, t0, tg2 );

			return v > 0 ? v : double.MinValue;
		}

		public object Clone()
		{
			var newObj = new VapCapacityDataAxisGroup(AppHost);
			newObj.CopyFrom(this);
			return newObj;
		}
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			var newObj = o as VapCapacityDataAxisGroup;
			Debug.Assert(newObj != null);
			_id = newObj.ID;
			_name = newObj._name;
			_pressureTolerance = newObj._pressureTolerance;
			_indicationInformationTextID = newObj._indicationInformationTextID;
			_showIndication = newObj._showIndication;
			_optimalHighPressureFormulaID = newObj._optimalHighPressureFormulaID;
			T0AxisPositions = newObj.T0AxisPositions;
			TcAxisPositions = newObj.TcAxisPositions;
		}

		public int CompareTo(object obj)
		{
			var o = obj as VapCapacityDataAxisGroup;
			Debug.Assert(o != null);
			return _name.CompareTo(o._name) == 0 ? _id.CompareTo(o.ID) : _name.CompareTo(o._name);
		}

		public override void Delete()
		{
			if (!IsEmpty)
			{
				AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [VapCapacityDataAxisGroups] WHERE [ID]=@ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
			}
		}

		public override void Load(System.Data.DataRow row)
		{
			base.Load(row);
			if (row != null)
			{
				DBHelper.ReadField(out _id, row["ID"]);
				DBHelper.ReadField(out _name, row["Name"]);
				DBHelper.ReadField(out _indicationInformationTextID, row["IndicationInformationTextID"]);
				DBHelper.ReadField(out _pressureTolerance, row["PressureTolerance"]);
				DBHelper.ReadField(out _showIndication, row["ShowIndication"]);
				DBHelper.ReadField(out _optimalHighPressureFormulaID, row["OptimalHighPressureFormulaID"]);

				T0AxisPositions = AppHost.DboManager.LoadSimpleArrayFromTable<decimal>(AppHost.DataQuerier.ExecuteTable(@"SELECT [AxisValue] FROM [VapCapacityDataAxisPositions]
					    WHERE [VapCapacityDataAxisGroupID]= @VapCapacityDataAxisGroupID AND
                        [AxisType] = @AxisType", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@VapCapacityDataAxisGroupID", ID),
					  AppHost.DataQuerier.CreateParameter("@AxisType", AxisType.T0Axis.ToString()))));

				TcAxisPositions = AppHost.DboManager.LoadSimpleArrayFromTable<decimal>(AppHost.DataQuerier.ExecuteTable(@"SELECT [AxisValue] FROM [VapCapacityDataAxisPositions]
					    WHERE [VapCapacityDataAxisGroupID]= @VapCapacityDataAxisGroupID AND
                        [AxisType] = @AxisType", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@VapCapacityDataAxisGroupID", ID),
					  AppHost.DataQuerier.CreateParameter("@AxisType", AxisType.TcAxis.ToString()))));
			}
		}

		protected override void Store(System.Data.DataRow row)
		{
			base.Store(row);
			if (row != null)
			{
				row["Name"] = DBHelper.WriteField(_name);
				row["IndicationInformationTextID"] = DBHelper.WriteField(_indicationInformationTextID, NullBehaviour.StoreNullIfValueIs0);
				row["PressureTolerance"] = DBHelper.WriteField(_pressureTolerance);
				row["ShowIndication"] = DBHelper.WriteField(_showIndication);
				row["OptimalHighPressureFormulaID"] = DBHelper.WriteField(_optimalHighPressureFormulaID, NullBehaviour.StoreNullIfValueIs0);
			}
		}

		public override void Store()
		{
			using (var conn = AppHost.DataQuerier.CreateUpdater())
			{
				conn.Open("SELECT * FROM [VapCapacityDataAxisGroups] WHERE ID= @ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
				var row = conn.CheckGetOrAddNewRow();
				Store(row);
				conn.Update(ref _id, TableName);
			}

			StoreDetails();
		}

		private void StoreDetails()
		{
			// #1 delete all axis values of this group
			AppHost.DataQuerier.ExecuteNonQuery("DELETE FROM [VapCapacityDataAxisPositions] WHERE [VapCapacityDataAxisGroupID]=@ID", AppHost.DataQuerier.CreateParameterCollection(AppHost.DataQuerier.CreateParameter("@ID", ID)));
			// #2 T0 insert
			if(T0AxisPositions != null)
				foreach (var d in T0AxisPositions)
				{
					double val = (double)d;
					using (var conn = AppHost.DataQuerier.CreateUpdater())
					{
						conn.Open("SELECT TOP 1 * FROM [VapCapacityDataAxisPositions]", AppHost.DataQuerier.CreateParameterCollection());
						var row = conn.AddNewRow();
						row["VapCapacityDataAxisGroupID"] = DBHelper.WriteField(ID);
						row["AxisType"] = DBHelper.WriteField(AxisType.T0Axis.ToString());
						row["AxisValue"] = DBHelper.WriteField(val);
						conn.Update();
					}
				}
			// #3 Tc insert
			if (TcAxisPositions != null)
				foreach (var d in TcAxisPositions)
				{
					double val = (double)d;
					using (var conn = AppHost.DataQuerier.CreateUpdater())
					{
						conn.Open("SELECT TOP 1 * FROM [VapCapacityDataAxisPositions]", AppHost.DataQuerier.CreateParameterCollection());
						var row = conn.AddNewRow();
						row["VapCapacityDataAxisGroupID"] = DBHelper.WriteField(ID);
						row["AxisType"] = DBHelper.WriteField(AxisType.TcAxis.ToString());
						row["AxisValue"] = DBHelper.WriteField(val);
						conn.Update();
					}
				}
		}

		public override string ToString()
		{
			return _name;
		}

		public LegendText IndicationInformationText
		{
			get { return _jndicationInformationText ?? (_jndicationInformationText = AppHost.DboManager.GetLegendTextByID(IndicationInformationTextID)); }
		}

		public Formula OptimalHighPressureFormula
		{
			get { return _optimalHighPressureFormula ?? (_optimalHighPressureFormula = AppHost.DboManager.GetFormulaByID(OptimalHighPressureFormulaID)); }
		}



		#endregion Methods 
	}

}
