/*
 * Lists seven named application directories, from startup to log.
 */
namespace Telbetra.Framework.ApplicationServices
{
    public enum ApplicationDirectory
    {
        Startup,
        Resource,
        Mandator,
        Fonts,
        UserTemp,
        Temp,
        Log
    }
}
