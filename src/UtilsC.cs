/*
 * Helpers for loading typed objects from an AssetBundle and for freeing NGUI atlases, textures and
 * fonts. The Destory overloads destroy textures and fonts with DestroyImmediate, allowing assets.
 * Materials are released through Resources.UnloadAsset, and the owning GameObject is removed last.
 */
using UnityEngine;

public class UtilsC
{
    public UtilsC()
    {
    }

    /// <summary>
    /// Returns null when the bundle is null or nothing matches. The type must match exactly, so a
    /// subclass asset is found only as a component on a GameObject.
    /// </summary>
    public static Object ABLoad(
        AssetBundle assetBundle,
        string name,
        System.Type type,
        bool isUnloadBundle = false)
    {
        Object result = null;
        if (null != assetBundle)
        {
            Object[] assets;
            if (!string.IsNullOrEmpty(name))
            {
                // With a name, only that asset and its sub-assets are searched; with no name,
                // every asset in the bundle is searched.
                assets = assetBundle.LoadAssetWithSubAssets(name);
            }
            else
            {
                assets = assetBundle.LoadAllAssets();
            }
            foreach (Object o in assets)
            {
                if (o.GetType() == type)
                {
                    result = o;
                }
                else if (o is GameObject)
                {
                    result = ((GameObject)o).GetComponent(type);
                }
                if (null != result)
                {
                    break;
                }
            }
            if (isUnloadBundle)
            {
                // Unload(false) frees the bundle data but keeps objects already loaded from it,
                // including result.
                assetBundle.Unload(false);
            }
        }
        return result;
    }

    public static void Destory(UIAtlas uiatlas)
    {
        if (null != uiatlas)
        {
            if (null != uiatlas.texture)
            {
                // The true argument allows destroying asset objects, which DestroyImmediate
                // otherwise refuses to do.
                Object.DestroyImmediate(uiatlas.texture, true);
            }
            if (null != uiatlas.spriteMaterial)
            {
                if (uiatlas.spriteMaterial.HasProperty("_AlphaTex"))
                {
                    Texture texture = uiatlas.spriteMaterial.GetTexture("_AlphaTex");
                    if (null != texture)
                    {
                        Object.DestroyImmediate(texture, true);
                    }
                }
                Resources.UnloadAsset(uiatlas.spriteMaterial);
            }
            Object.DestroyImmediate(uiatlas.gameObject, true);
        }
    }

    public static void Destory(Texture texture)
    {
        if (null != texture)
        {
            Object.DestroyImmediate(texture, true);
        }
    }

    public static void Destory(UIFont font)
    {
        if (null != font)
        {
            if (null != font.dynamicFont)
            {
                Object.DestroyImmediate(font.dynamicFont, true);
            }
            if (null != font.texture)
            {
                Object.DestroyImmediate(font.texture, true);
            }
            if (null != font.material)
            {
                Resources.UnloadAsset(font.material);
            }
            Object.DestroyImmediate(font.gameObject, true);
        }
    }
}
