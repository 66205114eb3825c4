/*
 * Extension methods on GameObject that wrap its Transform for child lookup, reparenting, local
 * position and scale, and clearing or toggling children, plus helpers that add or reuse tween and
 * sprite-animation components.
 */
using UnityEngine;

public static class CustomGameObject
{
    /// <summary>
    /// Returns null when self is null or no child matches, so callers can test the result instead
    /// of catching.
    /// </summary>
    public static GameObject FindChild(this GameObject self, string name)
    {
        if (self == null)
        {
            return null;
        }
        if (self.transform.FindChild(name) == null)
        {
            return null;
        }
        GameObject child = self.transform.FindChild(name).gameObject;
        return child;
    }
    /// <summary>
    /// A root object has a null transform.parent, so this throws NullReferenceException there.
    /// </summary>
    public static GameObject Parent(this GameObject self)
    {
        return self.transform.parent.gameObject;
    }
    public static void SetPosition(this GameObject self, float x, float y, float z = 0)
    {
        self.transform.localPosition = new Vector3(x, y, z);
    }
    /// <summary>
    /// SetPositionX and SetPositionY keep the other axis but always set local z to 0, unlike
    /// AddPosition, which keeps z.
    /// </summary>
    public static void SetPositionX(this GameObject self, float x)
    {
        self.transform.localPosition = new Vector3(x, self.transform.localPosition.y, 0);
    }
    public static void SetPositionY(this GameObject self, float y)
    {
        self.transform.localPosition = new Vector3(self.transform.localPosition.x, y, 0);
    }
    /// <summary>
    /// Scales x and y alike and fixes z scale at 1; SetScaleX also fixes z at 1 while keeping y.
    /// </summary>
    public static void SetScale(this GameObject self, float scale)
    {
        self.transform.localScale = new Vector3(scale, scale, 1);
    }
    public static void SetScaleX(this GameObject self, float scale)
    {
        self.transform.localScale = new Vector3(scale, self.transform.localScale.y, 1);
    }
    public static void AddPosition(this GameObject self, float x, float y, float z)
    {
        self.transform.localPosition = new Vector3(x + self.transform.localPosition.x, y + self.transform.localPosition.y, z + self.transform.localPosition.z);
    }
    public static Vector3 LocalPosition(this GameObject self)
    {
        return self.transform.localPosition;
    }
    /// <summary>
    /// Reuses a TweenPosition already on the object or adds one, then overwrites its duration and
    /// endpoints; the destination comes before the start in the argument order.
    /// </summary>
    public static void AddTweenPosition(this GameObject self, float duration, Vector3 to, Vector3 from)
    {
        TweenPosition tw = self.GetComponent<TweenPosition>() == null ? self.AddComponent<TweenPosition>() : self.GetComponent<TweenPosition>();
        tw.duration = duration;
        tw.to = to;
        tw.from = from;
    }
    /// <summary>
    /// Assigning transform.parent keeps the world pose and recomputes local values, so the saved
    /// local position and scale are written back to keep the same offset and size under the new
    /// parent.
    /// </summary>
    public static void SetParent(this GameObject self, GameObject parent)
    {
        var tmp_localPosition = self.transform.localPosition;
        var tmp_localScale = self.transform.localScale;
        self.transform.parent = parent.transform;
        self.transform.localPosition = tmp_localPosition;
        self.transform.localScale = tmp_localScale;
    }

    /// <summary>
    /// Children are gathered into a list first so destroying them cannot shift the indices being
    /// walked; with no children it returns before Resources.UnloadUnusedAssets runs.
    /// </summary>
    public static void AllClearChild(this GameObject self)
    {
        var list = new System.Collections.Generic.List<GameObject>();
        for (var i = 0; i < self.transform.childCount; i++)
        {
            list.Add(self.transform.GetChild(i).gameObject);
        }

        if (list.Count < 1) { return; }
        for (var i = 0; i < list.Count; i++)
        {
            Object.Destroy(list[i]);
        }
        Resources.UnloadUnusedAssets();
    }

    public static void AllClearChildImmediate(this GameObject self)
    {
        var list = new System.Collections.Generic.List<GameObject>();
        for (var i = 0; i < self.transform.childCount; i++)
        {
            list.Add(self.transform.GetChild(i).gameObject);
        }

        if (list.Count < 1) { return; }
        for (var i = 0; i < list.Count; i++)
        {
            Object.DestroyImmediate(list[i]);
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Only direct children are toggled; the object's own active state is unchanged.
    /// </summary>
    public static void SetActiveAllChild(this GameObject self, bool value)
    {
        for (var i = 0; i < self.transform.childCount; i++)
        {
            self.transform.GetChild(i).gameObject.SetActive(value);
        }
    }
    /// <summary>
    /// Only when the prefix changes is the sprite set to its first frame, e.g. "walk" shows
    /// "walk01"; a UISprite must already be on the object.
    /// </summary>
    public static void UpdateSpriteAnimation(this GameObject self, string sprite_name)
    {
        if (self.GetComponent<UISpriteAnimation>() == null)
        {
            self.AddComponent<UISpriteAnimation>();
        }
        if (self.GetComponent<UISpriteAnimation>().namePrefix != sprite_name)
        {
            self.GetComponent<UISprite>().spriteName = sprite_name + "01";
            self.GetComponent<UISpriteAnimation>().namePrefix = sprite_name;
        }
    }
    /// <summary>
    /// Same steps as UpdateSpriteAnimation, using UISpriteAnimationCustom.
    /// </summary>
    public static void UpdateSpriteAnimationCustom(this GameObject self, string sprite_name)
    {
        if (self.GetComponent<UISpriteAnimationCustom>() == null)
        {
            self.AddComponent<UISpriteAnimationCustom>();
        }
        if (self.GetComponent<UISpriteAnimationCustom>().namePrefix != sprite_name)
        {
            self.GetComponent<UISprite>().spriteName = sprite_name + "01";
            self.GetComponent<UISpriteAnimationCustom>().namePrefix = sprite_name;
        }
    }
}
