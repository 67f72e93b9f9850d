/*
 * Gives business code one access point to logging, data access, string resources, settings, the
 * current transaction and the request context. HttpContext may be null outside a web request.
 */
using System;
using Caldedex.Vap.Runtime.DAL;
using Caldedex.Vap.Runtime.DAL.Managers;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;
using Zeta.EnterpriseLibrary.Data.Base;

namespace Caldedex.Vap.Runtime.BLL.Base.AppHost
{
	public interface IVapHost : IDisposable
	{
		IVapLogging Loggger { get; }

		DboManager DboManager { get; }

		IVapDataQuerier DataQuerier { get; }

		IStringResources ResMan { get; }

		HostSettings Settings { get; }

	    IAdoNetTransactionScope Transaction { get; }

	    IVapHttpContext HttpContext { get; }

		bool CheckForUpdatesIsDue { get; }
    }
}
