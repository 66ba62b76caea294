/// <summary>
/// The platform services: sign-in and cloud save, analytics and the in-app store.
/// </summary>
public class PluginManager
{
    public static readonly PluginManager Instance = new PluginManager();

    public GamePlatform GamePlatform { get; } = new GamePlatform();
    public Analytics Analytics { get; } = new Analytics();
    public Microtransactions Microtransactions { get; } = new Microtransactions();
}
