// Stand-in for FormMain's hidden string table, which is not in the source and stays hidden:
// nothing is decoded and no plain text takes its place. DecryptString gives back the number it
// is given, as text (6250 gives "6250").
namespace SuperDownloader
{
    internal static class ResourceStrings
    {
        public static string DecryptString(int id)
        {
            return id.ToString();
        }
    }
}
