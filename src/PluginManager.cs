/// <summary>
/// The platform services: sign-in and cloud save, analytics and the in-app store.
/// </summary>
public class PluginManager
{
    private static PluginManager instance;

    public static PluginManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PluginManager();
            }
            return instance;
        }
    }

    public GamePlatform GamePlatform { get; private set; } = new GamePlatform();
    public Analytics Analytics { get; private set; } = new Analytics();
    public Microtransactions Microtransactions { get; private set; } = new Microtransactions();
}
