using System;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.TakeoffPlugin.Utils
{
    /// <summary>
    /// Holds named cache units that share one flag: when a transaction begins, every unit stops
    /// caching and reads through, and when the database reports a change, all units are emptied and
    /// caching resumes.
    /// </summary>
    public class DatabaseCache
    {        
        private Dictionary<string,DatabaseCacheUnit> m_units;
        private bool                                 m_safe_to_cache;

        public DatabaseCache()
        {
            m_units = new Dictionary<string,DatabaseCacheUnit>();
            m_safe_to_cache = true;
        }

        /// <summary>
        /// Creates a unit tied to this host and registers it under the key; Dictionary.Add throws
        /// if the key is already registered.
        /// </summary>
        public DatabaseCacheUnit RegistCacheUnit(string cacheUnitKey, SelectFromDBHandler selectHandler)
        {
            DatabaseCacheUnit unit = new DatabaseCacheUnit(this, selectHandler);
            m_units.Add(cacheUnitKey, unit);
            return unit;
        }

        public bool UnRegisterCacheUnit(string cacheUnitKey)
        {
            bool result = false;
            if (m_units.ContainsKey(cacheUnitKey))
            {
                m_units.Remove(cacheUnitKey);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns null for an unknown key instead of throwing.
        /// </summary>
        public DatabaseCacheUnit GetCacheUnits(string unitKey)
        {
            if (m_units.ContainsKey(unitKey))
                return m_units[unitKey];
            return null;
        }

        /// <summary>
        /// Unlike GetCacheUnits, an unknown key throws KeyNotFoundException from the dictionary
        /// indexer.
        /// </summary>
        public object SelectFromCache(string cacheUnitKey, object dbKey)
        {
            return m_units[cacheUnitKey].Select(dbKey);
        }

        public bool SafeFroCache
        {
            get { return m_safe_to_cache; }
        }

        /// <summary>
        /// From this call until OnDatabaseChanged, Select invokes the handler every time and
        /// ProvideDataForCache stores nothing.
        /// </summary>
        public void OnDatabaseTransactionBeginning()
        {
            m_safe_to_cache = false;
        }

        /// <summary>
        /// Clears before re-enabling caching so values read before the change are not served
        /// afterwards.
        /// </summary>
        public void OnDatabaseChanged()
        {
            Clear();
            m_safe_to_cache = true;
        }

        public void Clear()
        {
            foreach (var unit in m_units.Values)
            {
                unit.ClearCache();
            }
        }
    }

    /// <summary>
    /// Memoizes one select handler per key, checking its host's flag on each call.
    /// </summary>
    public class DatabaseCacheUnit
    {
        private SelectFromDBHandler m_select_handler;
        private Dictionary<object,object> m_cache;
        private DatabaseCache m_host;

        public DatabaseCacheUnit(DatabaseCache host, SelectFromDBHandler selectHandler)
        {
            m_select_handler = selectHandler;
            m_host = host;
            m_cache = new Dictionary<object,object>();
        }

        /// <summary>
        /// With caching on, the first Select for a key invokes the handler and stores its result,
        /// including null; later calls return the stored value without invoking the handler.
        /// </summary>
        public object Select(object dbKey)
        {
            bool safe_to_cache = m_host.SafeFroCache;
            object db_ret = null;
            if (safe_to_cache)
            {
                if (!m_cache.TryGetValue(dbKey,out db_ret))
                {
                    db_ret = m_select_handler.Invoke(dbKey);
                    m_cache.Add(dbKey, db_ret);
                }
            }
            else
            {
                // Results read while caching is off are not stored, so they do not outlive the
                // pending change.
                db_ret = m_select_handler.Invoke(dbKey);
            }
            return db_ret;
        }

        public void ClearCache()
        {
            m_cache.Clear();
        }

        /// <summary>
        /// Returns false and stores nothing while caching is off; with caching on, a key already
        /// present makes Add throw.
        /// </summary>
        public bool ProvideDataForCache(object key,object value)
        {
            bool safe_to_cache = m_host.SafeFroCache;
            if (safe_to_cache)
            {
                m_cache.Add(key,value);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Immutable outcome of ending a transaction; ErrorCode defaults to 0 and ErrorMessage to null.
    /// </summary>
    public class DatabaseExecuteResult
    {
        public DatabaseExecuteResult(EndTransactionType t,bool succeed,int error_code=0,string error_message = null)
        {
            Type = t;
            Succeed = succeed;
            ErrorCode = error_code;
            ErrorMessage = error_message;
        }

        public EndTransactionType Type { get; private set; }
        public bool Succeed { get; private set; }
        public int ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
