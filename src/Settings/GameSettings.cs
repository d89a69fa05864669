/*
 * Single GameSettings, created on the first read of Instance, that holds the loaded level's
 * settings.
 */
namespace Settings
{
    public class GameSettings
    {
        private static GameSettings instance;

        public static GameSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameSettings();
                }
                return instance;
            }
        }

        public LevelSettings loadedLevelSettings;
    }
}
