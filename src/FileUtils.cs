/*
 * Thin wrapper that reports whether a file exists at a filesystem path.
 */
namespace obneto.game
{
    public static class FileUtils
    {
        public static bool ExistsFile(string path)
        {
            return System.IO.File.Exists(path);
        }
    }
}
