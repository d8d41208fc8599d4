using Telbetra.Framework.ApplicationServices;

namespace Telbetra.Framework.ApplicationServices
{
    /// <summary>
    /// Reports a module's access level as a ModuleAccess value for a name.
    /// </summary>
    public interface IAccessManager
    {
        ModuleAccess GetModuleAccess(ModuleName module);
    }
}
