using System;
using MisaFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads loose textures and resources by path. Loads finish at once, so nothing is ever still loading.
/// </summary>
public class KFFResourceManager : KFFSingleton<KFFResourceManager>
{
    private int mLastLoadId;

    public bool IsODLLoading(string path, Image image)
    {
        return false;
    }

    /// <summary>
    /// Loads finish at once, so there is never a load left to stop.
    /// </summary>
    public void StopLoadResourceCoroutine(int loadId)
    {
    }

    /// <summary>
    /// Loads finish at once, so no image ever shows the loading icon.
    /// </summary>
    public void RemoveOdlLoadingIcon(Image image)
    {
    }

    public object LoadResource(string path, Type type)
    {
        return Resources.Load(path, type);
    }

    /// <summary>
    /// Puts the texture at path on the image as a sprite and returns the load's id; onLoaded then gets
    /// the path, the texture and userData. A blank path loads nothing and calls onFailed.
    /// </summary>
    public int LoadOnDemandLooseTextureToImage(string path, Image image, object userData = null, Action<string, Texture, object> onLoaded = null,
        bool keepAspect = false, bool fadeIn = true, Action<string> onFailed = null, float scale = 0.5f)
    {
        mLastLoadId++;
        if (string.IsNullOrEmpty(path))
        {
            if (onFailed != null)
            {
                onFailed(path);
            }
            return mLastLoadId;
        }
        Texture2D texture = Resources.Load<Texture2D>(path);
        image.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (onLoaded != null)
        {
            onLoaded(path, texture, userData);
        }
        return mLastLoadId;
    }
}

public class LORNETIAResourceManager : KFFResourceManager
{
}
