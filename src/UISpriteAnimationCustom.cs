/*
 * Extends the sprite animation with completion callbacks. A Play call resets the animation, and a
 * coroutine polls mActive each frame until the base animation clears it. It then blanks the sprite
 * and fires callback or all_callback. Start clears mActive before the base Start, so the animation
 * begins inactive.
 */
using UnityEngine;
using System.Collections;

public class UISpriteAnimationCustom : UISpriteAnimation {

    public delegate void UIAnimationCallback();
    public delegate void UIAllAnimationCallback(int count);

    public UIAnimationCallback callback;
    public UIAllAnimationCallback all_callback;

    [HideInInspector]
    public bool endDelete;

    public new void Start()
    {
        mActive = false;
        base.Start();
    }

    public new bool snap
    {
        set
        {
            mSnap = value;
        }
        get
        {
            return mSnap;
        }
    }

    /// <summary>
    /// Renames sprites in the shared atlas so numbered frames carry three-digit suffixes, then
    /// rebuilds the frame list. With prefix run, run7 becomes run007, which then orders before
    /// run010. Names whose remainder contains anime or is not a number are left alone, and an empty
    /// prefix changes nothing.
    /// </summary>
    public void CastNumber()
    {
        string np = namePrefix;

        if (GetComponent<UISprite>() == null)
            return;

        UIAtlas atlas = gameObject.GetComponent<UISprite>().atlas;
        for (int i = 0; i < atlas.spriteList.Count; i++)
        {
            if (string.IsNullOrEmpty(np))
                continue;

           string str = atlas.spriteList[i].name.Replace(np, string.Empty);
            if (str.Contains("anime"))
                continue;

            // A non-numeric remainder is skipped.
            int num;
            if (!int.TryParse(str, out num))
                continue;

            atlas.spriteList[i].name = np + num.ToString("D3");
        }
        RebuildSpriteList();
    }

    public void Play()
    {
        // Runs on GameCore.instance rather than this object and waits a frame before Reset. End,
        // and so destroying the object, only happens when callback is set.
        GameCore.instance.StartCoroutine(Playing());
    }

    protected IEnumerator Playing()
    {
        yield return null;
        
        Reset();
        while(mActive)
        {
            yield return null;
        }
        
        if (callback != null)
        {
            gameObject.GetComponent<UISprite>().spriteName = string.Empty;
            callback();
            if (endDelete)
                End();
        }
    }

    public void Play(int count)
    {
        Reset();
        StartCoroutine(Playing(count));
    }

    public void End()
    {
        Destroy(gameObject);
    }

    protected IEnumerator Playing(int count)
    {
        while (mActive)
        {
            yield return null;
        }

        if (all_callback != null)
        {
            gameObject.GetComponent<UISprite>().spriteName = string.Empty;
            all_callback(count);
        }
    }

}
