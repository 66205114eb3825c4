/*
 * Drives timed actions for an effect prefab and then destroys it. Update adds frame time to
 * nowTime, fires each action once when its startTime is reached, and removes the GameObject at
 * endTime. The static Play methods only instantiate "Effect/<name>" under a parent, and one of
 * them also sets the label on the prefab's root.
 */
using UnityEngine;
using System.Collections.Generic;
public class TweenEffectAction : MonoBehaviour
{
    private float nowTime = 0;
    public float endTime = 1f;

    [SerializeField]
    public List<Data> actions = new List<Data>();

    [System.Serializable]
    public class Data
    {
        public float startTime = 0;
        [HideInInspector]
        public bool isPlay = false;
        public string action = string.Empty;
    }

    /// <summary>
    /// カメラの中央に演出を生成
    /// </summary>
    public static void Play(string name, GameObject parent)
    {
        var go = GameView.CreateParts("Effect/" + name, parent);
    }

    /// <summary>
    /// カメラの中央に演出を生成
    /// </summary>
    public static void Play(string name, GameObject parent, string label)
    {
        var go = GameView.CreateParts("Effect/" + name, parent);
        go.GetComponent<UILabel>().text = label;
    }

    public void Update()
    {
        this.nowTime += RealTime.deltaTime;

        // isPlay marks an action as fired, so each one runs at most once even though this check
        // repeats every frame.
        var maybe = this.actions.FindAll(x => x.startTime <= this.nowTime && !x.isPlay);

        foreach (var item in maybe)
        {
            item.isPlay = true;
            // Only this action name does anything. Other names are marked as played and ignored.
            if (item.action == "PlaySeForLevelUp")
            {
                this.PlaySeForLevelUp();
            }
        }

        // Actions with a startTime after endTime never fire, because the object is gone first.
        if (this.nowTime >= this.endTime)
        {
            Destroy(gameObject);
        }
    }

    public void PlaySeForLevelUp()
    {
        GameCore.instance.PlaySE(83);
    }
}
