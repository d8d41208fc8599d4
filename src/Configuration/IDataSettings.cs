/*
 * Defines reading and writing of data connection settings: version and culture values, mandator
 * and module lists, connection lookup by key, module or mandator, and Apply and Refresh to store
 * or reload them. DataSettings implements it over a db.ini file.
 */
using Telbetra.Framework.ApplicationServices;
using Telbetra.Framework.ApplicationServices.Globalization;

namespace Telbetra.Framework.ApplicationServices.Configuration
{
    public interface IDataSettings
    {
        string VersionProductId { get; set; }
        string VersionIdent { get; set; }
        SpecialCulture Culture { get; set; }

        Mandator[] GetMandators();
        ModuleKey[] GetModules();
        DataConnection GetConnection(DataConnectionKey key);
        DataConnection GetConnection(ModuleKey key, Mandator mandator);
        DataConnection GetConnection(string key, string mandator);
        void SetConnection(DataConnection connection);

        DataConnection[] GetConnections(ModuleKey module);
        DataConnection[] GetConnections(Mandator mandator);
        void SetConnections(DataConnection[] connections);

        void Apply();
        void Refresh();
    }
}
