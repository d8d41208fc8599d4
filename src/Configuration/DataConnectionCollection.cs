/*
 * Holds data connections keyed by module@mandator and loads each connection only when it is first
 * needed. The constructor takes every key the DataSettings finds in db.ini and stores it with a
 * null value, which marks a connection that has not been read yet. Single lookups (the indexer,
 * TryGetValue and the filtered GetConnections) read a null entry through
 * DataSettings.RefreshConnection and cache the result. Whole-collection views (Values, Contains,
 * CopyTo and enumeration) first call Refresh, which loads every remaining null entry. GetMandators
 * and GetModules look only at keys and never read connections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telbetra.Framework.ApplicationServices.Configuration
{
    internal class DataConnectionCollection : IDictionary<DataConnectionKey, DataConnection>
    {
        #region Member variables

        /// <summary>
        /// Backing store; a null value is a placeholder for a connection not yet read from the
        /// settings file.
        /// </summary>
        private IDictionary<DataConnectionKey, DataConnection> m_Connections = new Dictionary<DataConnectionKey, DataConnection>();

        #endregion

        #region DataConnectionCollection members

        public DataConnectionCollection(DataSettings settings)
        {
            this.Settings = settings;

            // RefreshConnectionKeys also fills the settings' mandator table and DefaultMandator,
            // which RefreshConnection later needs to follow redirects, so the keys must come from
            // there before any connection is loaded.
            foreach (DataConnectionKey key in this.Settings.RefreshConnectionKeys())
            {
                this.Connections[key] = null;
            }
        }

        #endregion

        #region Properties

        private IDictionary<DataConnectionKey, DataConnection> Connections
        {
            get { return m_Connections; }
        }

        private DataSettings m_Settings;
        private DataSettings Settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }

        #endregion
       
        #region IDictionary<DataConnectionKey,DataConnection> Members

        /// <summary>
        /// Passes straight through; a duplicate key throws ArgumentException from the inner
        /// Dictionary, and a null value becomes a placeholder that is loaded lazily.
        /// </summary>
        public void Add(DataConnectionKey key, DataConnection value)
        {
            this.Connections.Add(key, value);
        }

        public bool ContainsKey(DataConnectionKey key)
        {
            return this.Connections.ContainsKey(key);
        }

        public ICollection<DataConnectionKey> Keys
        {
            get { return this.Connections.Keys; }
        }

        public bool Remove(DataConnectionKey key)
        {
            return this.Connections.Remove(key);
        }

        /// <summary>
        /// Returns true for a present key even when its connection had to be loaded first; a
        /// missing key gives false and a null value without touching the file.
        /// </summary>
        public bool TryGetValue(DataConnectionKey key, out DataConnection value)
        {
            bool value_found = this.Connections.TryGetValue(key, out value);

            if (value_found && value == null)
            {
                value = this.Settings.RefreshConnection(key);
                this.Connections[key] = value;
            }

            return value_found;
        }

        public ICollection<DataConnection> Values
        {
            get 
            {
                // make sure all values are initialized
                this.Refresh();

                return this.Connections.Values; 
            }
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException from the inner dictionary; a present key with
        /// a null placeholder is read once, stored, and returned from the cache on later reads.
        /// </summary>
        public DataConnection this[DataConnectionKey key]
        {
            get 
            {
                DataConnection value = this.Connections[key];

                if (value == null)
                {
                    value = this.Settings.RefreshConnection(key);
                    this.Connections[key] = value;
                }

                return value;
            }
            // Stores the value as given; assigning null turns the entry back into a placeholder,
            // so the next read reloads it from the file.
            set { this.Connections[key] = value; }
        }

        #endregion

        #region ICollection<KeyValuePair<DataConnectionKey,DataConnection>> Members

        public void Add(KeyValuePair<DataConnectionKey, DataConnection> item)
        {
            this.Connections.Add(item);
        }

        public void Clear()
        {
            this.Connections.Clear();
        }

        /// <summary>
        /// Loads all placeholders first so the pair comparison sees real connections and not null
        /// values.
        /// </summary>
        public bool Contains(KeyValuePair<DataConnectionKey, DataConnection> item)
        {
            // refresh connections (if necessary)
            this.Refresh();
            return this.Connections.Contains(item);
        }

        public void CopyTo(KeyValuePair<DataConnectionKey, DataConnection>[] array, int arrayIndex)
        {
            // refresh connections (if necessary)
            this.Refresh();
            this.Connections.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Counts keys only, placeholders included, so nothing is loaded.
        /// </summary>
        public int Count
        {
            get { return this.Connections.Count; }
        }

        public bool IsReadOnly
        {
            get { return this.Connections.IsReadOnly; }
        }

        /// <summary>
        /// Does not refresh first, so a pair removes only if its value matches what is stored now,
        /// which may still be a null placeholder.
        /// </summary>
        public bool Remove(KeyValuePair<DataConnectionKey, DataConnection> item)
        {
            return this.Connections.Remove(item);
        }

        #endregion

        #region IEnumerable<KeyValuePair<DataConnectionKey,DataConnection>> Members

        public IEnumerator<KeyValuePair<DataConnectionKey, DataConnection>> GetEnumerator()
        {
            // refresh connections (if necessary)
            this.Refresh();
            return this.Connections.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Copies the keys into a list before the loop, because writing to the dictionary while
        /// enumerating its Keys would invalidate the enumerator and throw
        /// InvalidOperationException.
        /// </summary>
        private void Refresh()
        {
            foreach (DataConnectionKey key in new List<DataConnectionKey>(this.Connections.Keys))
            {
                if (this.Connections[key] == null)
                {
                    this.Connections[key] = this.Settings.RefreshConnection(key);
                }
            }
        }

        /// <summary>
        /// Collects each mandator once, in first-seen order, using the list's equality check to
        /// drop repeats; connections are not loaded.
        /// </summary>
        public Mandator[] GetMandators()
        {
            List<Mandator> mandators = new List<Mandator>();
            foreach (KeyValuePair<DataConnectionKey, DataConnection> item in this.Connections)
            {
                if (!mandators.Contains(item.Key.Mandator))
                {
                    mandators.Add(item.Key.Mandator);
                }
            }

            return mandators.ToArray();
        }

        /// <summary>
        /// Same as GetMandators, but for the module part of each key.
        /// </summary>
        public ModuleKey[] GetModules()
        {
            List<ModuleKey> modules = new List<ModuleKey>();
            foreach (KeyValuePair<DataConnectionKey, DataConnection> item in this.Connections)
            {
                if (!modules.Contains(item.Key.Module))
                {
                    modules.Add(item.Key.Module);
                }
            }

            return modules.ToArray();
        }

        /// <summary>
        /// Unfiltered form; Apply uses it so every connection, loaded or not, is returned.
        /// </summary>
        public DataConnection[] GetConnections()
        {
            return this.GetConnections(
                delegate(KeyValuePair<DataConnectionKey, DataConnection> item)
                {
                    return true;
                }
            );

        }

        public DataConnection[] GetConnections(ModuleKey module)
        {
            if (module == null) { throw new ArgumentNullException("module"); }

            return this.GetConnections(
                delegate(KeyValuePair<DataConnectionKey, DataConnection> item)
                {
                    // Matches modules through ModuleKey.Equals.
                    return item.Key.Module.Equals(module);
                }
            );
        }

        public DataConnection[] GetConnections(Mandator mandator)
        {
            if (mandator == null) { throw new ArgumentNullException("mandator"); }

            return this.GetConnections(
                delegate(KeyValuePair<DataConnectionKey, DataConnection> item)
                {
                    // Matches by mandator name with ordinal, case-sensitive comparison, so "M1"
                    // and "m1" select different connections.
                    return item.Key.Mandator.Name.Equals(mandator.Name);
                }
            );
        }

        private delegate bool FilterConnectionsCallback(KeyValuePair<DataConnectionKey, DataConnection> item);

        /// <summary>
        /// Works in two passes: the first collects matching pairs, the second loads null
        /// placeholders and writes them back, since writing during the first enumeration would
        /// throw. The returned array follows the enumeration order of the inner dictionary.
        /// </summary>
        private DataConnection[] GetConnections(FilterConnectionsCallback callback)
        {
            if (callback == null) { throw new ArgumentNullException("callback"); }

            List<KeyValuePair<DataConnectionKey, DataConnection>> items = new List<KeyValuePair<DataConnectionKey, DataConnection>>();
            foreach (KeyValuePair<DataConnectionKey, DataConnection> item in this.Connections)
            {
                if (callback(item))
                {
                    items.Add(item);
                }
            }

            DataConnection connection = null;
            List<DataConnection> connections = new List<DataConnection>();
            foreach (KeyValuePair<DataConnectionKey, DataConnection> item in items)
            {
                if (item.Value == null)
                {
                    connection = this.Settings.RefreshConnection(item.Key);
                    this.Connections[item.Key] = connection;
                }
                else
                { 
                    connection = item.Value; 
                }

                connections.Add(connection);
            }

            return connections.ToArray();
        }
    }
}
