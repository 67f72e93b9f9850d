/*
 * Converts the user's stored unit names into Unit values by exact, case-sensitive member-name
 * lookup.
 */
namespace Caldedex.Vap.Calculation.Extensions
{
    using Runtime.BLL.Base.AppHost;
    using System;
    using Units;

    public static class HostSettingsExtensions
    {
        public static Unit GetUserDrivePowerUnit(this HostSettings @this)
        {
            // Enum.Parse throws ArgumentException for a name that matches no member and
            // ArgumentNullException for null, so each setting must hold a valid Unit name.
            return (Unit)Enum.Parse(typeof(Unit), @this.UserDrivePowerUnit);
        }

        public static Unit GetUserTemperatureUnit(this HostSettings @this)
        {
            return (Unit)Enum.Parse(typeof(Unit), @this.UserTemperatureUnit);
        }

        public static Unit GetUserRefrigerantCapacityUnit(this HostSettings @this)
        {
            return (Unit)Enum.Parse(typeof(Unit), @this.UserRefrigerantCapacityUnit);
        }

        public static Unit GetUserPressureUnit(this HostSettings @this)
        {
            return (Unit)Enum.Parse(typeof(Unit), @this.UserPressureUnit);
        }
    }
}
