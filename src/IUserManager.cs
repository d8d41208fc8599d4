using Telbetra.Framework.ApplicationServices;

namespace Telbetra.Framework.ApplicationServices
{
    /// <summary>
    /// Returns the users as an array through a single GetUsers call.
    /// </summary>
    public interface IUserManager
    {
        User[] GetUsers();
    }
}
