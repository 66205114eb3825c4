/*
 * Creates a floating text label from the "Effect/StEffect" part 75 units up, fades it with its
 * TweenAlpha, and destroys the whole object when the tween's finish callback calls End.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 演出処理
/// </summary>

public class StEffectAction : CommonAction
{

    public static StEffectAction Create(GameObject parent, string text)
    {
        var go = GameView.CreateParts("Effect/StEffect", parent);
        go.AddComponent<StEffectAction>();
        go.GetComponent<StEffectAction>().SetUp(text);
        return go.GetComponent<StEffectAction>();
    }

    public void SetUp(string text)
    {
        CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().depth = 300;
        CustomGameObject.FindChild(gameObject, "Value").GetComponent<UILabel>().text = text;
        // Replaces any existing finish handlers with End, so the object removes itself once the
        // fade completes.
        CustomGameObject.FindChild(gameObject, "Value").GetComponent<TweenAlpha>().onFinished = new List<EventDelegate>() { new EventDelegate(End) };
        CustomGameObject.SetPositionY(gameObject, 75);
        CustomGameObject.FindChild(gameObject, "Value").GetComponent<TweenAlpha>().Play();
    }

    public void End()
    {
        Destroy(gameObject);
    }
}
