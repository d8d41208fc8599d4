/*
 * Creates a DataSettings for the startup directory or for a given path, and calls Refresh on it
 * before returning it as IDataSettings.
 */
namespace Telbetra.Framework.ApplicationServices.Configuration
{
	public static class DataConfiguration
	{
		public static IDataSettings GetSettings()
		{
			DataSettings settings = new DataSettings(Paths.GetDirectory(ApplicationDirectory.Startup));
			settings.Refresh();

			return settings;
		}

		public static IDataSettings GetSettings(string path)
		{
			DataSettings settings = new DataSettings(path);
			settings.Refresh();

			return settings;
		}
	}
}
