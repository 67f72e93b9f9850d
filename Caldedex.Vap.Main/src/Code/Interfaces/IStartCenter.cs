using System;

namespace Caldedex.Vap.Main.Code.Interfaces
{
    /// <summary>
    /// A place where the user picks the edition to run (start form, main form, quick switch).
    /// </summary>
    public interface IStartCenter
    {
        /// <summary>
        /// Raised with the chosen edition key (<see cref="Caldedex.Vap.Runtime.BLL.Base.AppHost.AppVersion"/>).
        /// </summary>
        event EventHandler<ApplicationSelectedEventArgs> ApplicationSelected;
    }
}
