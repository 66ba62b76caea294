// Stands in for the SimpleJSON library, of which the game names only the namespace.
namespace SimpleJSON
{
    internal class Placeholder
    {
    }
}
