/*
 * Loads and stores data connection settings in a db.ini file, which holds a "version" section, a
 * "MANDANTEN" section listing mandators, and one section per connection named module@mandator.
 * Refresh clears all values, requires the file to exist, reads version and culture values, builds
 * a new DataConnectionCollection (which reads mandators and connection keys), and records the
 * file's last-write time. Connections are read section by section only when the collection first
 * needs them. Apply requires the same file time as at the last Refresh, then writes the version
 * values and every connection back. Refresh must run before any connection method, since the
 * collection does not exist until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Telbetra.Framework.ApplicationServices;
using Telbetra.Framework.ApplicationServices.Globalization;
using Telbetra.Framework.IO;
using Telbetra.Framework.Net;
using Microsoft.Win32;

namespace Telbetra.Framework.ApplicationServices.Configuration
{
    internal class DataSettings : IDataSettings
    {
        #region Member variables

        /// <summary>
        /// Stays null until Refresh; the connection methods use it directly and fail before the
        /// first Refresh.
        /// </summary>
        private DataConnectionCollection m_Connections;

        private string m_FileName = String.Empty;
        private string m_VersionProductId = String.Empty;
        private string m_VersionIdent = String.Empty;
        private SpecialCulture m_Culture = SpecialCulture.DefaultCulture;
        private Mandator m_DefaultMandator = Mandator.Empty;
        
        /// <summary>
        /// Case-insensitive, so a section "sales@m1" is accepted for a mandator listed as "M1", and
        /// the key then carries the listed mandator object.
        /// </summary>
        private Dictionary<string, Mandator> m_Mandators = new Dictionary<string, Mandator>(StringComparer.OrdinalIgnoreCase);

        // work around to avoid manual reconfiguration
        private DateTime m_LastWriteTime = DateTime.Now;

        #endregion

        #region DataSettings members 

        /// <summary>
        /// GetFullPath resolves the fixed name against the process's current directory.
        /// </summary>
        internal DataSettings()
        {
            // we use the application directory as initial path, we have no valid path information here
            // the path information is part of the file name string
            this.FileName = Path.GetFullPath("db.ini");
        }

        /// <summary>
        /// Takes a directory; the file name is always db.ini inside it.
        /// </summary>
        internal DataSettings(string path)
        {
            this.FileName = Path.Combine(path, "db.ini");
        }

        #endregion

        #region Properties

        public string FileName
        {
            get { return m_FileName; }
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                m_FileName = value;
            }
        }

        public string VersionProductId
        {
            get { return m_VersionProductId; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                m_VersionProductId = value; 
            }
        }

        public string VersionIdent
        {
            get { return m_VersionIdent; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                m_VersionIdent = value; 
            }
        }

        public SpecialCulture Culture
        {
            get { return m_Culture; }
            set
            {
                if (value == null) { throw new ArgumentNullException("value"); }

                m_Culture = value;
            }
        }

        public Mandator DefaultMandator
        {
            get { return m_DefaultMandator; }
            set
            {
                if (value == null) { throw new ArgumentNullException("value"); }

                m_DefaultMandator = value; 
            }
        }

        private DataConnectionCollection Connections
        {
            get { return this.m_Connections; }
        }

        private IDictionary<string, Mandator> Mandators
        {
            get { return m_Mandators; }
        }

        private DateTime LastWriteTime
        {
            get { return this.m_LastWriteTime; }
            set { this.m_LastWriteTime = value; }
        }
        #endregion

        #region IDataSettings Members

        public Mandator[] GetMandators()
        {
            return this.Connections.GetMandators();
        }

        public ModuleKey[] GetModules()
        {
            return this.Connections.GetModules();
        }

        /// <summary>
        /// Checks the key first so a missing key yields a message with its text; the indexer then
        /// loads the connection if it is still a placeholder.
        /// </summary>
        public DataConnection GetConnection(DataConnectionKey key)
        {
            if (key == null) { throw new ArgumentNullException("key"); }

            if (!this.Connections.ContainsKey(key))
            {
                throw new KeyNotFoundException(
                        String.Format(CultureInfo.InvariantCulture,
                        "The data connection key '{0}' was not found in the data settings.",
                        key)
                    );
            }

            return this.Connections[key];
        }

        public DataConnection GetConnection(ModuleKey module, Mandator mandator)
        {
            if (module == null) { throw new ArgumentNullException("module"); }
            if (mandator == null) { throw new ArgumentNullException("mandator"); }

            return this.GetConnection(new DataConnectionKey(module, mandator));
        }

        /// <summary>
        /// The key is rebuilt from plain names, which still finds the stored entry because key
        /// equality uses only the text, e.g. "sales" and "M1" look up "sales@M1"; "m1" would not
        /// match.
        /// </summary>
        public DataConnection GetConnection(string module, string mandator)
        {
            if (module == null) { throw new ArgumentNullException("module"); }
            if (mandator == null) { throw new ArgumentNullException("mandator"); }

            return this.GetConnection(new DataConnectionKey(module, mandator));
        }

        /// <summary>
        /// Stores under the connection's own key, adding the key if it is new; nothing reaches the
        /// file until Apply.
        /// </summary>
        public void SetConnection(DataConnection connection)
        {
            if (connection == null) { throw new ArgumentNullException("connection"); }

            this.Connections[connection.Key] = connection;
        }

        public DataConnection[] GetConnections(ModuleKey module)
        {
            return this.Connections.GetConnections(module);
        }

        public DataConnection[] GetConnections(Mandator mandator)
        {
            return this.Connections.GetConnections(mandator);
        }

        /// <summary>
        /// Sets each connection in order; a null element throws from SetConnection after the
        /// earlier ones were already stored.
        /// </summary>
        public void SetConnections(DataConnection[] connections)
        {
            if (connections == null) { throw new ArgumentNullException("connections"); }

            foreach (DataConnection connection in connections)
            {
                this.SetConnection(connection);
            }
        }

        /// <summary>
        /// Writes version values, then every connection; GetConnections() loads all remaining
        /// placeholders first, so unchanged connections are written back with the values read from
        /// the file. LastWriteTime is not updated here, and writing changes the file's time, so a
        /// second Apply needs a Refresh in between.
        /// </summary>
        public void Apply()
        {
            // we can apply changes only if the settings are
            // available (e.g. the db.ini is on disk)
            this.CheckIfAvailable();

            // workaround to avoid manual reconfiguration
            // applying changes only when these settings files were not changed
            if (!this.LastWriteTime.Equals(File.GetLastWriteTime(this.FileName)))
            {
                throw new InvalidOperationException(
                    String.Format(CultureInfo.InvariantCulture, 
                    "Conflict in data settings detected. Changes cannot be applied due to modifications in data configuration file '{0}'.",
                    this.FileName)
                    );
            }

            InitializationFile.WriteString(this.FileName, "version", "versionproductid", this.VersionProductId);
            
            // only for compatibility reasons
            InitializationFile.WriteString(this.FileName, "version", "versionident", this.VersionIdent);
            InitializationFile.WriteString(this.FileName, "version", "datalang", this.Culture.LanguageName);
            InitializationFile.WriteString(this.FileName, "version", "datacountry", this.Culture.RegionName);

            foreach (DataConnection connection in this.Connections.GetConnections())
            {
                this.ApplyConnection(connection);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears first, so if the file is missing the FileNotFoundException leaves empty values
        /// rather than stale ones.
        /// </summary>
        public void Refresh()
        {
            this.Clear();

            // we can refresh the settings only if the
            // settings were available (e.g. the db.ini is on disk)
            this.CheckIfAvailable();

            this.VersionProductId = InitializationFile.ReadString(this.FileName, "version", "versionproductid");
            this.VersionIdent = InitializationFile.ReadString(this.FileName, "version", "versionident");
            string language = InitializationFile.ReadString(this.FileName, "version", "datalang");
            string country = InitializationFile.ReadString(this.FileName, "version", "datacountry");
            this.Culture = SpecialCulture.GetSpecialCulture(country, language);

            // Building the collection reads MANDANTEN and all connection keys, which sets
            // DefaultMandator before any connection is loaded.
            this.m_Connections = new DataConnectionCollection(this);

            // workaround to avoid manual reconfiguration
            this.LastWriteTime = File.GetLastWriteTime(this.FileName);
        }

        /// <summary>
        /// Resets values to their defaults; clearing Mandators matters because RefreshMandators
        /// adds entries with Add, which would throw on the names left from an earlier Refresh.
        /// </summary>
        private void Clear()
        {
            // initialize application settings on empty
            // values, just for fallback reasons
            this.VersionProductId = String.Empty;
            this.VersionIdent = String.Empty;
            this.Culture = SpecialCulture.DefaultCulture;
            this.DefaultMandator = Mandator.Empty;

            // removing all items from the application settings
            if (this.Connections != null)
            {
                this.Connections.Clear();
            }

            // removing all mandator settings from the settings collection
            this.Mandators.Clear();
        }

        /// <summary>
        /// Used by both Refresh and Apply; throws FileNotFoundException carrying the file name.
        /// </summary>
        private void CheckIfAvailable()
        {
            // check if file is available, otherwise
            // we cannot refresh or apply changes
            if (!File.Exists(this.FileName))
            {
                throw new FileNotFoundException("Data configuration file not found.", this.FileName);
            }
        }

        /// <summary>
        /// Accepts sections of the form module@mandator whose mandator is listed in MANDANTEN, e.g.
        /// "sales@M1" gives module "sales" and mandator "M1"; sections without "@", such as
        /// "version" and "MANDANTEN", and sections naming unlisted mandators are skipped.
        /// </summary>
        internal DataConnectionKey[] RefreshConnectionKeys()
        {
            this.RefreshMandators();

            List<DataConnectionKey> collection = new List<DataConnectionKey>();
            string[] sections = InitializationFile.ReadSections(this.FileName);

            Regex regex = new Regex(@"([\w0-9_]+)@([^\]]+)");

            Match match = null;
            foreach (string section in sections)
            {
                match = regex.Match(section);
                if (match.Success && Mandators.ContainsKey(match.Groups[2].Value))
                {
                    collection.Add(
                        new DataConnectionKey(new ModuleKey(match.Groups[1].Value), Mandators[match.Groups[2].Value])
                        );
                }
            }

            return collection.ToArray();
        }

        /// <summary>
        /// Builds one connection from its section. When "redirecttodefaultmandator" is nonzero,
        /// most values are read from the same module's section under the default mandator, e.g. key
        /// "sales@M2" with default "M1" reads "sales@M1".
        /// </summary>
        internal DataConnection RefreshConnection(DataConnectionKey key)
        {
            if (key == null) { throw new ArgumentNullException("key"); }

            string section = key.ToString();
            int redirected = InitializationFile.ReadInt32(this.FileName, section, "redirecttodefaultmandator");

            if (redirected != 0)
            {
                // use instead the connection of the defaultmandant
                section = new DataConnectionKey(key.Module, this.DefaultMandator).ToString();
            }

            // The admin module name is created with the Attachment flag; ApplyConnection writes it
            // back in its "C" format.
            ModuleName administration = new ModuleName(InitializationFile.ReadString(this.FileName, section, "adminexe"), ModuleNameFlags.Attachment);
            ModuleKey connectionId = new ModuleKey(InitializationFile.ReadString(this.FileName, section, "connectionid"));
            DataConnectionPath database = new DataConnectionPath(InitializationFile.ReadString(this.FileName, section, "database"));
            DataConnectionPath databaseFile = new DataConnectionPath(InitializationFile.ReadString(this.FileName, section, "databasefile"));
            // The data path always comes from the key's own section, and the redirected section's
            // value is kept as the base data path.
            DataConnectionPath dataPath = new DataConnectionPath(InitializationFile.ReadString(this.FileName, key.ToString(), "datapath"));
            DataConnectionPath baseDataPath = new DataConnectionPath(InitializationFile.ReadString(this.FileName, section, "datapath"));
            DataConnectionPath serverName = new DataConnectionPath(InitializationFile.ReadString(this.FileName, section, "servername"));
            string driver = InitializationFile.ReadString(this.FileName, section, "driver");
            string additionals = InitializationFile.ReadString(this.FileName, section, "additionals");
            string additionalConnectionParams = InitializationFile.ReadString(this.FileName, section, "additionalconnectionparam");
            string collationKey = InitializationFile.ReadString(this.FileName, section, "collation");
            string locationStr = InitializationFile.ReadString(this.FileName, section, "location");
            int useTrustedConnection = InitializationFile.ReadInt32(this.FileName, section, "trustedconnection");

            // A "serviceconnection" value that does not parse gives an endpoint built from 0 and
            // 0.
            IPv4EndPoint remoteEndPoint = null;
            if (!IPv4EndPoint.TryParse(InitializationFile.ReadString(this.FileName, section, "serviceconnection"), ref remoteEndPoint))
            {
                remoteEndPoint = new IPv4EndPoint(0, 0);
            }

            // Starts at 0 and takes the first enum name that matches the "collation" text ignoring
            // case; any other text leaves 0.
            Telbetra.Framework.Text.Collation collation = 0;

            foreach (string item in Enum.GetNames(typeof(Telbetra.Framework.Text.Collation)))
            {
                if (String.Equals(item, collationKey, StringComparison.OrdinalIgnoreCase))
                {
                    collation = (Telbetra.Framework.Text.Collation)Enum.Parse(typeof(Telbetra.Framework.Text.Collation), item);
                    break;
                }
            }

            // Same matching for "location"; unmatched text gives Unknown.
            DatabaseLocation location = DatabaseLocation.Unknown;
            foreach (string item in Enum.GetNames(typeof(DatabaseLocation)))
            {
                if (String.Equals(item, locationStr, StringComparison.OrdinalIgnoreCase))
                {
                    location = (DatabaseLocation)Enum.Parse(typeof(DatabaseLocation), item);
                    break;
                }
            }   

            // An empty data path falls back to the relative path ".\default\".
            if (String.IsNullOrEmpty(dataPath.Path))
            {
                dataPath = new DataConnectionPath(@".\default\");
            }

            // Passes a copy of the requested key, not the redirected one, together with the
            // redirect flag so ApplyConnection can write it back.
            return new DataConnection(new DataConnectionKey(key), 
                administration, connectionId,
                database, databaseFile, dataPath, baseDataPath, serverName, driver, additionals, additionalConnectionParams,
                collation, location, useTrustedConnection != 0, redirected != 0, remoteEndPoint
                );
        }

        /// <summary>
        /// Adds every MANDANTEN entry as a mandator with its name and value; the entry whose name
        /// matches "defaultmandant" ignoring case is created as the default and stored in
        /// DefaultMandator, which otherwise stays Empty from Clear.
        /// </summary>
        private void RefreshMandators()
        {
            string defaultMandator = InitializationFile.ReadString(this.FileName, "version", "defaultmandant", String.Empty);
            Mandator mandator;

            foreach (KeyValuePair<string, string> item in InitializationFile.ReadSection(this.FileName, "MANDANTEN"))
            {
                if (String.Equals(item.Key, defaultMandator, StringComparison.OrdinalIgnoreCase))
                {
                    mandator = new Mandator(item.Key, item.Value, true);
                    this.DefaultMandator = mandator;
                    Mandators.Add(item.Key, mandator);
                }
                else
                {
                    Mandators.Add(item.Key, new Mandator(item.Key, item.Value));
                }
            }
        }

        /// <summary>
        /// Writes every field to the key's own section, even for a redirected connection, so values
        /// read from the default mandator's section are copied there; because the redirect flag is
        /// written too, the next read still takes them from the default section.
        /// </summary>
        private void ApplyConnection(DataConnection connection)
        {   
            if (connection == null) { throw new ArgumentNullException("connection"); }

            string section = connection.Key.ToString();

            InitializationFile.WriteString(this.FileName, section, "location",              connection.Location.ToString());
            InitializationFile.WriteString(this.FileName, section, "driver",                connection.DriverName);
            InitializationFile.WriteString(this.FileName, section, "database",              connection.DatabaseName.Path);
            InitializationFile.WriteString(this.FileName, section, "databasefile",          connection.DatabaseFile.Path);
            InitializationFile.WriteString(this.FileName, section, "servername",            connection.ServerName.Path);
            InitializationFile.WriteString(this.FileName, section, "datapath",              connection.DataPath.Path);

            // Booleans are stored as 1 or 0, matching the nonzero test used when reading.
            int useTrustedConnection = 0;
            if (connection.TrustedConnection)
            {
                useTrustedConnection = 1;
            }
            InitializationFile.WriteInt32(this.FileName, section, "trustedconnection", useTrustedConnection);

            int redirected = 0;
            if (connection.IsRedirected)
            {
                redirected = 1;
            }
            InitializationFile.WriteInt32(this.FileName, section, "redirecttodefaultmandator", redirected);

            InitializationFile.WriteString(this.FileName, section, "additionals",           connection.Additionals);
            InitializationFile.WriteString(this.FileName, section, "additionalconnectionparam", connection.AdditionalConnectionParameters);
            InitializationFile.WriteString(this.FileName, section, "collation",             connection.Collation.ToString());
            InitializationFile.WriteString(this.FileName, section, "adminexe",              connection.AdministrationModule.ToString("C", CultureInfo.InvariantCulture));
            InitializationFile.WriteString(this.FileName, section, "connectionid",          connection.ConnectionId.ToString());
            InitializationFile.WriteString(this.FileName, section, "serviceconnection",     connection.ServiceConnection.ToString());
        }

        #endregion
    }
}
