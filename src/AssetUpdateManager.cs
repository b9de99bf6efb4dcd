using UnityEngine;

public static class AssetUpdateManager
{
    /// <summary>
    /// The asset root, the streaming assets folder, ending in a separator.
    /// </summary>
    public static string GetAssetPath()
    {
        string path = Application.streamingAssetsPath;
        if (path.EndsWith("/") == false && path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) == false)
        {
            path += System.IO.Path.DirectorySeparatorChar;
        }
        return path;
    }
}
