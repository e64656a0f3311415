/*
 * Builds URLs and file paths for game resources under a "fs2Res" root. The result depends on two
 * things: whether serverRes selects the CDN, and the running platform. GetRealResourcesRootPath is
 * the core method, and most typed helpers (models, atlases, audio, maps, images) only build a
 * relative file name and pass it on. Each platform gets its own file extension, and the helpers
 * choose between the packaged ("inlay") copy and a writable or local copy. The built server URL is
 * cached in serverResourcesPath and rebuilt after serverRootPath changes.
 */
using System;
using UnityEngine;

public class UrlManagerC
{
    public static bool serverRes = false;

    private static bool isLoadInlay = false;

    private static string extensionName = ".unity3d";

    private static string sceneExtensionName = ".unity";

    /// <summary>
    /// An empty string means the server URL has not been built yet; getUrl fills it.
    /// </summary>
    private static string serverResourcesPath = string.Empty;

    public static string serverRootPath
    {
        get
        {
            return SceneData.serverRootPath;
        }
        set
        {
            SceneData.serverRootPath = value;
            // Clearing the cache makes the next getUrl rebuild the URL with the new root.
            serverResourcesPath = string.Empty;
        }
    }

    public UrlManagerC()
    {
    }

    public static string getUrl()
    {
        // ServerConfigC.cdn_server is read only on the first call after a reset, so a later change
        // to it is not picked up until serverRootPath is set again.
        if (serverResourcesPath == string.Empty)
        serverResourcesPath = "http://" + ServerConfigC.cdn_server + serverRootPath + "/fs2Res";
        return serverResourcesPath;
    }

    public static string getNewTime()
    {
        // Ticks differ between calls made at different times, which gives each URL a distinct
        // query suffix.
        return "?" + System.DateTime.Now.Ticks;
    }

    public static string GetPath(string path)
    {
        if (UrlManagerC.serverRes)
        {
            return path;
        }
        string result = path;
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            result = "file://" + path;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            result = "file://" + path;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            result = "file://" + path;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            result = "file://" + path;
        }
        return result;
    }

    public static string GetRealResourcesRootPath(string fileName = "", bool isInlayPath = false)
    {
        // With an empty fileName the caller's isInlayPath decides. With any other name,
        // isNewestFileInInlay decides, and it always returns true. So every typed helper below
        // resolves to the packaged copy even though it passes false.
        if (string.Empty == fileName)
        {
            UrlManagerC.isLoadInlay = isInlayPath;
        }
        else
        {
            UrlManagerC.isLoadInlay = UrlManagerC.isNewestFileInInlay(fileName);
        }
        // On a platform not listed here, root stays empty and only fileName is returned.
        string root = string.Empty;
        if (UrlManagerC.serverRes)
        {
            root = UrlManagerC.getUrl();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (UrlManagerC.isLoadInlay)
            {
                root = "jar:file://" + Application.dataPath + "!/assets/fs2Res";
            }
            else
            {
                root = "file://" + Application.persistentDataPath + "/fs2Res";
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (UrlManagerC.isLoadInlay)
            {
                root = "file://" + Application.dataPath + "/fs2Res";
            }
            else
            {
                root = "file://" + UrlManagerC.getLocalResourcePath();
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (UrlManagerC.isLoadInlay)
            {
                root = "file://" + Application.dataPath + "/StreamingAssets/fs2Res";
            }
            else
            {
                root = "file://" + UrlManagerC.getLocalResourcePath();
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (UrlManagerC.isLoadInlay)
            {
                root = UrlManagerC.GetInlayFilePath("fs2Res");
            }
            else
            {
                root = "file://" + Application.persistentDataPath + "/fs2Res";
            }
        }
        return root + fileName;
    }

    public static string ResourcesRootPath(string url = "")
    {
        if (UrlManagerC.serverRes)
        {
            url = UrlManagerC.getUrl();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            url = Application.persistentDataPath + "/fs2Res";
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            url = UrlManagerC.getLocalResourcePath();
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            url = UrlManagerC.getLocalResourcePath();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            url = Application.persistentDataPath + "/fs2Res";
        }
        return url;
    }

    public static bool isNewestFileInInlay(string url)
    {
        return true;
    }

    public static string GetInlayFilePath(string path)
    {
        string result = string.Empty;
        RuntimePlatform platform = Application.platform;
        // iOS uses dataPath/Raw, Android the APK's assets folder, and every other platform
        // dataPath/StreamingAssets.
        if (platform != RuntimePlatform.IPhonePlayer)
        {
            if (platform != RuntimePlatform.Android)
            {
                result = "file://" + Application.dataPath + "/StreamingAssets/" + path;
            }
            else
            {
                result = "jar:file://" + Application.dataPath + "!/assets/" + path;
            }
        }
        else
        {
            result = "file://" + Application.dataPath + "/Raw/" + path;
        }
        return result;
    }

    public static string getLocalResourcePath()
    {
        // Drops the last two path segments of dataPath: "C:/Game/Bin/Game_Data" becomes
        // "C:/Game/Bin" and then "C:/Game", giving "C:/Game/fs2Res". A path with fewer slashes
        // makes Substring throw, because LastIndexOf returns -1.
        string parentPath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/"));
        return parentPath.Substring(0, parentPath.LastIndexOf("/")) + "/fs2Res";
    }

    public static string ModelPath(string name, string type = "roles")
    {
        // Extensions are chosen per platform: ".os" on iOS, ".web" on the Windows player, ".ab"
        // everywhere else.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return UrlManagerC.GetRealResourcesRootPath("/" + type + "/" + name + ".os", false);
        }
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return UrlManagerC.GetRealResourcesRootPath("/" + type + "/" + name + ".web", false);
        }
        return UrlManagerC.GetRealResourcesRootPath("/" + type + "/" + name + ".ab", false);
    }

    public static string ModuleAtlasPath(string atlasName, string spriteName, string type = "uiatlas")
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The sprite name goes after "?" in the query part, so the file path is the same as
            // for the plain atlas.
            return UrlManagerC.GetRealResourcesRootPath("/" + type + "/" + atlasName + ".os", false) + "?" + spriteName;
        }
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return UrlManagerC.GetRealResourcesRootPath("/" + type + "/" + atlasName + ".web", false) + "?" + spriteName;
        }
        return UrlManagerC.GetRealResourcesRootPath("/" + type + "/" + atlasName + ".ab", false) + "?" + spriteName;
    }

    public static string GetMapPath(string folder, string fileName)
    {
        return UrlManagerC.GetRealResourcesRootPath("/maps/" + folder + "/" + fileName, false);
    }

    public static string GetAudioPath(string id)
    {
        // Unlike ModelPath, every platform not listed here, including the OS X editor, gets ".os".
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return UrlManagerC.GetRealResourcesRootPath("/audio/" + id + ".ab", false);
        }
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return UrlManagerC.GetRealResourcesRootPath("/audio/" + id + ".web", false);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            return UrlManagerC.GetRealResourcesRootPath("/audio/" + id + ".ab", false);
        }
        return UrlManagerC.GetRealResourcesRootPath("/audio/" + id + ".os", false);
    }

    public static string GetConfigPath(string path)
    {
        return UrlManagerC.GetRealResourcesRootPath("/configs/" + path, false);
    }

    public static string GetImagesPath(string path)
    {
        return UrlManagerC.GetRealResourcesRootPath("/images/" + path, false);
    }

    public static string GetRolesPath(string fileName)
    {
        return UrlManagerC.GetRealResourcesRootPath("/roles/" + fileName, false);
    }

    public static string GetServerFilePath(string path)
    {
        // Always uses the server URL, whatever serverRes is set to.
        return UrlManagerC.getUrl() + path;
    }

    public static string GetMptPath(string path)
    {
        // path is appended as given, so it needs its own leading "/".
        return UrlManagerC.GetRealResourcesRootPath(path, false);
    }

    public static string getTypeByPlatForm(string name)
    {
        // Returns ".ab" on every platform, unlike the per-platform extensions above.
        return name + ".ab";
    }

    public static string GetHeadPath(int career, int gender, bool isBig)
    {
        string str = isBig ? "_b.png" : ".png";
        // Example: career 3, gender 1, isBig true gives "/images/u31_b.png".
        return UrlManagerC.GetRealResourcesRootPath("/images/u" + career.ToString() + gender.ToString() + str, false);
    }

    public static string GetNpcHead(long id)
    {
        return UrlManagerC.GetRealResourcesRootPath("/images/icon/" + id.ToString() + ".png", false);
    }

    public static string GetPetHeadPath(string petID)
    {
        return UrlManagerC.GetRealResourcesRootPath("/images/icon/petIcon/" + petID + ".png", false);
    }
}
