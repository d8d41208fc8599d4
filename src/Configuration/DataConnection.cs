/*
 * Holds the settings of one data connection: a key, module identifiers, database name and file,
 * data and base paths, server, driver, extra parameters, collation, location, two flags and a
 * service endpoint. The internal constructors set every value through the public setters, so the
 * same null and empty checks guard both construction and later changes. The two shorter
 * constructors forward to the full one with fixed defaults, and Clone goes through the copy
 * constructor.
 */
namespace Telbetra.Framework.ApplicationServices.Configuration
{
	using System;

	using Telbetra.Framework.Net;
	using Telbetra.Framework.Text;
	using Telbetra.Framework.Interop;

	/// <summary>
	/// Only code in the same assembly can create instances; other code gets them already built and
	/// can then change every value except Key.
	/// </summary>
	public sealed class DataConnection : ICloneable
	{
		/// <summary>
		/// These null starting values never survive construction: each constructor assigns Key and
		/// all five paths through setters that reject null.
		/// </summary>
		private DataConnectionKey m_Key = null;
		private ModuleName m_AdministrationModule;
		private ModuleKey m_ConnectionId;

		private DataConnectionPath m_DatabaseName = null;
		private DataConnectionPath m_DatabaseFile = null;
		private DataConnectionPath m_DataPath = null;
		private DataConnectionPath m_BaseDataPath = null;
		private DataConnectionPath m_ServerName = null;

		private string m_DriverName = string.Empty;
		private string m_Additionals = string.Empty;
		private string m_AdditionalConnectionParameters = string.Empty;

		private Collation m_Collation = Collation.DatabaseDefault;
		private DatabaseLocation m_Location = DatabaseLocation.LocalServer;

		private bool m_TrustedConnection = false;
		private bool m_IsRedirected = false;

		private IPv4EndPoint m_ServiceConnection;

		/// <summary>
		/// Takes the key, module, connection id, database name and database file from the caller
		/// and defaults the rest. Both data paths become .\default\, the server becomes
		/// &lt;localmachine&gt;\telbetra and the driver becomes SQL Server. The extra strings are
		/// empty, collation and location take their defaults, both flags are false and the endpoint
		/// is built from zero values.
		/// </summary>
		internal DataConnection(DataConnectionKey key, ModuleName administrationModule, ModuleKey connectionId, DataConnectionPath databaseName, DataConnectionPath databaseFile)
			: this(key, administrationModule, connectionId, databaseName, databaseFile, new DataConnectionPath(@".\default\"), new DataConnectionPath(@".\default\"), new DataConnectionPath(@"<localmachine>\telbetra"), "SQL Server", string.Empty, string.Empty, Collation.DatabaseDefault, DatabaseLocation.LocalServer, false, false, new IPv4EndPoint(0L, 0))
		{
		}

		/// <summary>
		/// Takes the paths, server and driver from the caller, but uses the same defaults as the
		/// shortest constructor for the extra strings, collation, location, flags and endpoint.
		/// </summary>
		internal DataConnection(DataConnectionKey key, ModuleName administrationModule, ModuleKey connectionId, DataConnectionPath databaseName, DataConnectionPath databaseFile, DataConnectionPath dataPath, DataConnectionPath baseDataPath, DataConnectionPath serverName, string driverName)
			: this(key, administrationModule, connectionId, databaseName, databaseFile, dataPath, baseDataPath, serverName, driverName, string.Empty, string.Empty, Collation.DatabaseDefault, DatabaseLocation.LocalServer, false, false, new IPv4EndPoint(0L, 0))
		{
		}

		internal DataConnection(DataConnectionKey key, ModuleName administrationModule, ModuleKey connectionId, DataConnectionPath databaseName, DataConnectionPath databaseFile, DataConnectionPath dataPath, DataConnectionPath baseDataPath, DataConnectionPath serverName, string driverName, string additionals, string additionalConnectionParameters, Collation collation, DatabaseLocation location, bool trustedConnection, bool isRedirected, IPv4EndPoint serviceConnection)
		{
			// Each assignment runs a property setter. A null argument throws
			// ArgumentNullException, and an empty administration module or base data path throws
			// ArgumentException, before any object is returned.
			this.Key = key;
			this.AdministrationModule = administrationModule;
			this.ConnectionId = connectionId;
			this.DatabaseName = databaseName;
			this.DatabaseFile = databaseFile;
			this.DataPath = dataPath;
			this.BaseDataPath = baseDataPath;
			this.ServerName = serverName;
			this.DriverName = driverName;
			this.Additionals = additionals;
			this.AdditionalConnectionParameters = additionalConnectionParameters;
			this.Collation = collation;
			this.Location = location;
			this.TrustedConnection = trustedConnection;
			this.IsRedirected = isRedirected;
			this.ServiceConnection = serviceConnection;
		}

		/// <summary>
		/// Copies all sixteen values through the setters, which accept them again because other
		/// already passed the same checks. Key and the path objects are reference types, so they
		/// are shared with other rather than duplicated.
		/// </summary>
		internal DataConnection(DataConnection other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			this.Key = other.Key;
			this.ConnectionId = other.ConnectionId;
			this.DataPath = other.DataPath;
			this.BaseDataPath = other.BaseDataPath;
			this.DatabaseName = other.DatabaseName;
			this.DatabaseFile = other.DatabaseFile;
			this.DriverName = other.DriverName;
			this.ServerName = other.ServerName;
			this.AdministrationModule = other.AdministrationModule;
			this.Additionals = other.Additionals;
			this.AdditionalConnectionParameters = other.AdditionalConnectionParameters;
			this.Collation = other.Collation;
			this.Location = other.Location;
			this.TrustedConnection = other.TrustedConnection;
			this.IsRedirected = other.IsRedirected;
			this.ServiceConnection = other.ServiceConnection;
		}

		public DataConnectionKey Key
		{
			get { return m_Key; }
			// Private, so the key stays as a constructor set it; ToString depends on it being
			// non-null.
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_Key = value;
			}
		}

		public ModuleName AdministrationModule
		{
			get { return m_AdministrationModule; }
			// The null test comes first, so null gives ArgumentNullException; a non-null value
			// that ModuleName.IsNullOrEmpty reports as empty gives ArgumentException instead.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (ModuleName.IsNullOrEmpty(value))
				{
					throw new ArgumentException("The administration module must not be empty.");
				}

				m_AdministrationModule = value;
			}
		}

		public ModuleKey ConnectionId
		{
			get { return m_ConnectionId; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_ConnectionId = value;
			}
		}

		public DataConnectionPath DatabaseName
		{
			get { return m_DatabaseName; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_DatabaseName = value;
			}
		}

		public DataConnectionPath DatabaseFile
		{
			get { return m_DatabaseFile; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_DatabaseFile = value;
			}
		}

		public DataConnectionPath DataPath
		{
			get { return m_DataPath; }
			// Only null is rejected here; unlike BaseDataPath, an empty path is accepted.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_DataPath = value;
			}
		}

		public DataConnectionPath BaseDataPath
		{
			get { return m_BaseDataPath; }
			// Rejects both null and a path that DataConnectionPath.IsNullOrEmpty reports as empty,
			// each with its own exception type.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (DataConnectionPath.IsNullOrEmpty(value))
				{
					throw new ArgumentException("The base data path must not be empty.");
				}

				m_BaseDataPath = value;
			}
		}

		public DataConnectionPath ServerName
		{
			get { return m_ServerName; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_ServerName = value;
			}
		}

		public string DriverName
		{
			get { return m_DriverName; }
			// This string, like Additionals and AdditionalConnectionParameters, may be empty but
			// is never null, since it starts as string.Empty and the setter rejects null.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_DriverName = value;
			}
		}

		public string Additionals
		{
			get { return m_Additionals; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_Additionals = value;
			}
		}

		public string AdditionalConnectionParameters
		{
			get { return m_AdditionalConnectionParameters; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_AdditionalConnectionParameters = value;
			}
		}

		public Collation Collation
		{
			get { return m_Collation; }
			set { m_Collation = value; }
		}

		public DatabaseLocation Location
		{
			get { return m_Location; }
			set { m_Location = value; }
		}

		public bool TrustedConnection
		{
			get { return m_TrustedConnection; }
			set { m_TrustedConnection = value; }
		}

		public bool IsRedirected
		{
			get { return m_IsRedirected; }
			set { m_IsRedirected = value; }
		}

		public IPv4EndPoint ServiceConnection
		{
			get { return m_ServiceConnection; }
			// Casting to object makes this a plain reference test for null that bypasses any
			// equality operator the endpoint type defines.
			set
			{
				if ((object)value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_ServiceConnection = value;
			}
		}

		public override string ToString()
		{
			// Two connections with equal keys print the same text even if their other settings
			// differ.
			return this.Key.ToString();
		}

		#region  ICloneable Members 

		public object Clone()
		{
			// The result is typed as object, so callers must cast it back to DataConnection.
			return new DataConnection(this);
		}

		#endregion
	}
}
