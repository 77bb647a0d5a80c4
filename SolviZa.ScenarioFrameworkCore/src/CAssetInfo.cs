/*
 * Holds one asset path, set once at construction, and prints as that path.
 */
namespace SolviZa.ScenarioFrameworkCore
{
    public class CAssetInfo
    {
        public readonly string Path;

        public CAssetInfo(string path_)
        {
            Path = path_;
        }

        public override string ToString()
        {
            // A null path passed to the constructor comes back here as null.
            return Path;
        }
    }
}
