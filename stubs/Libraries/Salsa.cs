// Stands in for the SALSA lip-sync library (CrazyMinnow.SALSA), of which the game names only the namespace.
namespace CrazyMinnow.SALSA
{
    internal class Placeholder
    {
    }
}
