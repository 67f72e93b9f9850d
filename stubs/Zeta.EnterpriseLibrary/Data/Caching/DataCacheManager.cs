// Replacement of Zeta.EnterpriseLibrary (not public), written from its callers in this tree; not the original code.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Zeta.EnterpriseLibrary.Data.Caching
{
	/// <summary>
	/// ByType: the result depends on no named object and stays until all data is invalidated.
	/// </summary>
	public enum DataCacheUsage
	{
		ByType
	}

	/// <summary>
	/// Names the database objects (tables) a cached query result depends on.
	/// </summary>
	public class DataCacheInformation
	{
		public DataCacheInformation(params string[] relatedObjectNames)
		{
			RelatedObjectNames = relatedObjectNames.ToList();
		}

		public DataCacheInformation(DataCacheUsage usage)
		{
			RelatedObjectNames = new List<string>();
		}

		public IList<string> RelatedObjectNames { get; }
	}

	/// <summary>
	/// Holds query results in memory until data of a related object changes.
	/// </summary>
	public class DataCacheManager
	{
		private readonly Dictionary<string, KeyValuePair<DataCacheInformation, DataTable>> _entries =
			new Dictionary<string, KeyValuePair<DataCacheInformation, DataTable>>();

		internal DataTable Get(string key)
		{
			lock (_entries)
			{
				return _entries.TryGetValue(key, out var entry) ? entry.Value.Copy() : null;
			}
		}

		internal void Put(string key, DataCacheInformation information, DataTable table)
		{
			lock (_entries)
			{
				_entries[key] = new KeyValuePair<DataCacheInformation, DataTable>(information, table.Copy());
			}
		}

		/// <summary>
		/// Drops every result that depends on one of the named objects (all, when none are named).
		/// </summary>
		public void InvalidateData(int transactionKey, IList<string> relatedObjectNames)
		{
			lock (_entries)
			{
				foreach (var key in _entries.Keys.ToList())
				{
					if (relatedObjectNames == null || _entries[key].Key.RelatedObjectNames.Intersect(relatedObjectNames, StringComparer.OrdinalIgnoreCase).Any())
					{
						_entries.Remove(key);
					}
				}
			}
		}
	}
}
