/*
 * Maps a row of VapDefaultOperatingCondition to an object: a named set of optional operating
 * values plus a reference to an info text. Load turns fields that read as NaN into null properties
 * through readFieldDoubleNullable. Store writes every field back through an updater that updates
 * the row with the current ID or adds a new one. The tooltip text is fetched by
 * InfoTextResourcesID on first use and cached.
 */
using System;
using System.Data;
using Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Base;
using Caldedex.Vap.Runtime.DAL.Objects.Misc;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;


namespace Caldedex.Vap.Runtime.DAL.Objects.Vap
{
    public class VapDefaultOperatingCondition : DboBase
    {
        private TextResource _toolTip;

        public override void Store()
        {
            using ( IAdoNetUpdater updater = AppHost.DataQuerier.CreateUpdater() )
            {
                updater.Open( "SELECT * FROM VapDefaultOperatingCondition WHERE ID=@ID",
                              AppHost.DataQuerier.CreateParameterCollection( AppHost.DataQuerier.CreateParameter( "@ID", ID ) ) );
                DataRow row = updater.CheckGetOrAddNewRow();
                row[ "Name" ] = DBHelper.WriteField( Name );
                // Both a null property and a value equal to Double.MinValue are written as a
                // database null.
                row[ "To" ] = DBHelper.WriteField( To == Double.MinValue ? null : To );
                row[ "Tc" ] = DBHelper.WriteField( Tc == Double.MinValue ? null : Tc );
                row[ "Tv1" ] = DBHelper.WriteField( Tv1 == Double.MinValue ? null : Tv1 );
                row[ "Dtv1h" ] = DBHelper.WriteField( Dtv1h == Double.MinValue ? null : Dtv1h );
                row[ "Dtcu2" ] = DBHelper.WriteField( Dtcu2 == Double.MinValue ? null : Dtcu2 );
                row[ "Phd" ] = DBHelper.WriteField( Phd == Double.MinValue ? null : Phd );
                row[ "Tga" ] = DBHelper.WriteField( Tga == Double.MinValue ? null : Tga );
                row[ "Tle" ] = DBHelper.WriteField( Tle == Double.MinValue ? null : Tle );
                row[ "Frequency" ] = DBHelper.WriteField( Frequency == Double.MinValue ? null : Frequency );
                // RotationSpeed and the text ID are written as they are, without the MinValue
                // check.
                row[ "RotationSpeed" ] = DBHelper.WriteField( RotationSpeed );
                row[ "InfoTextResourcesID" ] = DBHelper.WriteField( InfoTextResourcesID );

                // _id receives the assigned ID when a row was added.
                updater.Update( ref this._id, TableName );
            }
        }

        public string TableName
        {
            get { return "VapDefaultOperatingCondition"; }
        }

        public override void Load( DataRow row )
        {
            // There is no null-row check here, so a null row throws when the first field is read
            // after the base load.
            base.Load( row );
            Name = DBHelper.ReadFieldString( row[ "Name" ] );
            To = readFieldDoubleNullable( row[ "To" ] );
            Tc = readFieldDoubleNullable( row[ "Tc" ] );
            Tv1 = readFieldDoubleNullable( row[ "Tv1" ] );
            Dtv1h = readFieldDoubleNullable( row[ "Dtv1h" ] );
            Dtcu2 = readFieldDoubleNullable( row[ "Dtcu2" ] );
            Phd = readFieldDoubleNullable( row[ "Phd" ] );
            Tga = readFieldDoubleNullable( row[ "Tga" ] );
            Tle = readFieldDoubleNullable( row[ "Tle" ] );
            Frequency = readFieldDoubleNullable( row[ "Frequency" ] );
            RotationSpeed = readFieldDoubleNullable( row[ "RotationSpeed" ] );
            InfoTextResourcesID = DBHelper.ReadFieldInteger( row[ "InfoTextResourcesID" ] );
        }

        public double? RotationSpeed { get; set; }
        public double? Frequency { get; set; }
        public double? Tle { get; set; }
        public double? Tga { get; set; }
        public double? Phd { get; set; }
        public double? Dtcu2 { get; set; }
        public double? Dtv1h { get; set; }
        public double? Tv1 { get; set; }
        public double? Tc { get; set; }
        public double? To { get; set; }
        public string Name { get; set; }
        public int InfoTextResourcesID { get; set; }

        public VapDefaultOperatingCondition( IVapHost appHost )
            : base( appHost ) { }

        /// <summary>
        /// Falls back to a new, empty TextResource when the manager finds none, so ToolTip is never
        /// null. The result is cached, so a later change to InfoTextResourcesID is not reflected.
        /// </summary>
        public TextResource ToolTip => _toolTip ?? (_toolTip = AppHost.DboManager.GetTextResourceByID( InfoTextResourcesID ) ?? new TextResource( AppHost ));

        private double? readFieldDoubleNullable( object fieldValue )
        {
            // Reads with NaN as the fallback and then maps NaN to null, so any field that yields
            // NaN becomes null.
            double ret = DBHelper.ReadFieldDouble( fieldValue, double.NaN );
            if ( double.IsNaN( ret ) )
                return null;
            return ret;
        }

        public bool Same( VapDefaultOperatingCondition condition )
        {
            // Compares only five values; Name, Tv1, Dtv1h, Dtcu2, Frequency and RotationSpeed are
            // ignored. Lifted == on nullables treats two nulls as equal and a null against a
            // number as unequal.
            return Tle == condition.Tle && Tga == condition.Tga && Phd == condition.Phd && Tc == condition.Tc && To == condition.To;
        }
    }
}
