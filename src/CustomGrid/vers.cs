/*
 * Exposes a fixed version number, always 160.
 */
namespace CustomGrid
{
    public static class vers
    {
        public static int wersja { get {  return 160; } }
    }
}
