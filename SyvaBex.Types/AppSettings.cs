/*
 * Pairs two settings files with the same application and file name, one under the user's local
 * application data and one under a shared location, and loads and saves them together.
 */
namespace SyvaBex.Types
{
	public class AppSettings
	{
		public SettingsFile User { get; private set; }
		public SettingsFile Common { get; private set; }

		public AppSettings(string appName, string configFileName)
		{
			User = new SettingsFile(appName, configFileName);
			Common = new SettingsFile(appName, configFileName);
		}

		public virtual void Load()
		{
			User.LoadFromUserAppData();
			Common.LoadFromCommonAppData();
		}

		public virtual void Save()
		{
			User.SaveToUserAppData();
			Common.SaveToCommonAppData();
		}
	}
}
