/*
 * Plays one battle effect described by a master animation record, in one of two formats chosen by
 * the record's mode, against a list of target units. A caller gets the object from Create, adds
 * units with AddUnit or AddUnits, and then runs Execute as a coroutine. Execute starts one
 * coroutine per event by method name and waits on the shared count field. Every started coroutine
 * raises count through AddCount, either directly or through the sprite animation callback. Once
 * count reaches the number of events, Execute destroys every effect sprite recorded in
 * destroyReserve and then its own GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unit = GameBattle.Unit;
/// <summary>
/// 演出処理
/// </summary>

public class EffectAction : CommonAction
{
    // 数をカウント
    private int count = 0;

    // アニメーションID
    private int animationId = -1;

    /// <summary>
    /// Looked up again on every access by matching animationId, so Init must have run before
    /// anything reads it.
    /// </summary>
    private MasterAnimationModel anim =>
        MasterAnimationModel.Find(x => x.id == this.animationId);

    /// <summary>
    /// Event list for mode 2. Its Count is also the finishing threshold for count in that mode.
    /// </summary>
    private List<MasterAnimationEventModel> events =>
        this.anim.masterAnimationEvent;

    // 対象ユニット
    private List<Unit> targets = new List<Unit>();

    /// <summary>
    /// Throws when targets is empty. Execute only starts event coroutines after checking Count &gt;
    /// 0, and every event method reads this.
    /// </summary>
    private Unit target => this.targets[0];

    // スケール無効率
    private float scaleRate = 3;

    // 破棄予約リスト
    private List<GameObject> destroyReserve = new List<GameObject>();

    /// <summary>
    /// 生成
    /// </summary>
    public static GameObject Create(int animationId)
    {
        // The component is added and initialised on a new object, so each effect owns its own
        // count, target list and destroy list.
        var go = new GameObject("Effect");
        go.AddComponent<EffectAction>();
        go.GetComponent<EffectAction>().Init(animationId);
        return go;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(int animationId)
    {
        this.animationId = animationId;
    }

    /// <summary>
    /// ユニットを追加
    /// </summary>
    public void AddUnit(Unit unit)
    {
        this.targets.Add(unit);
    }

    /// <summary>
    /// ユニットを追加
    /// </summary>
    public void AddUnits(List<Unit> units)
    {
        this.targets.AddRange(units);
    }

    /// <summary>
    /// 実行中コルーチン
    /// </summary>
    public IEnumerator Execute()
    {
        // 動作モード
        if (this.anim.mode == 1)
        {
            // With no targets neither branch starts anything, and execution falls through to
            // teardown.
            if (targets.Count > 0)
            {
                // This local list shadows the events property. In mode 1 it holds the cloned event
                // trees built by InitForest.
                List<MasterAnimationModel.AnimEvent> events = new List<MasterAnimationModel.AnimEvent>();
                int maxCount = 0;

                // 開始する処理を生成
                InitForest(events);

                // One frame passes between building the events and starting them.
                yield return null;
                // 生成した処理にて演出
                foreach (var e in events)
                {
                    // Unity's string overload of StartCoroutine calls the method named by e.action
                    // on this component, with e as its single argument. The name must match one of
                    // the Execute* methods.
                    StartCoroutine(e.action, e);
                }
                yield return null;
                // Every event has to call AddCount once. Until count reaches the event total, this
                // loop keeps yielding and cleanup does not run.
                while (count < events.Count)
                {
                    yield return null;
                }
            }
        }
        // 従来モード
        else if (this.anim.mode == 2)
        {
            if (targets.Count > 0)
            {
                foreach (MasterAnimationEventModel masterAnimationEvent in this.events)
                {
                    // In mode 2 the action names one of the Play* methods, and each of them is
                    // handed its MasterAnimationEventModel.
                    StartCoroutine(masterAnimationEvent.action, masterAnimationEvent);
                }
                yield return null;
                while (count < this.events.Count)
                {
                    yield return null;
                }
            }
        }
        // Recorded effects are destroyed one frame before this object, so sprites whose animations
        // finished are not left behind.
        yield return null;
        // 破棄予約アニメーションを破棄
        foreach (var e in this.destroyReserve)
        {
            Destroy(e);
        }
        yield return null;
        Destroy(gameObject);
    }

    /// <summary>
    /// 演出初期化
    /// </summary>
    private void InitForest(List<MasterAnimationModel.AnimEvent> events)
    {
        // Turns each top-level action into one or more event trees. The target field decides which
        // unit index every tree gets.
        foreach (var e in this.anim.animActions)
        {
            if (e.target == "single")
            {
                // "single" always binds to the first target, index 0.
                SetForest(events, e, 0);
            }
            else if (e.target == "all")
            {
                // "all" clones the whole tree once per target. For example, 3 targets give 3 trees
                // with objectIndex 0, 1 and 2.
                for (int i = 0; i < this.targets.Count; i++)
                {
                    SetForest(events, e, i);
                }
            }
            else if (e.target == "center")
            {
                // "center", and any unrecognised value below, use -1. ExecuteEffect reads that as
                // CenterTarget, and the blink and shake methods read it as having no unit.
                SetForest(events, e, -1);
            }
            else
            {
                SetForest(events, e, -1);
            }
        }

    }

    /// <summary>
    /// 演出初期化
    /// </summary>
    void SetForest(List<MasterAnimationModel.AnimEvent> events, MasterAnimationModel.AnimEvent ev, int objectIndex, MasterAnimationModel.AnimEvent reference = null)
    {
        // Clones the event with its parent event, then fixes its unit index. The shared master
        // data is never given an objectIndex.
        var nextEv = ev.Clone(reference);
        nextEv.objectIndex = objectIndex;
        events.Add(nextEv);
        if (nextEv.references != null)
        {
            foreach (var reference_id in nextEv.references)
            {
                var referenceEvent = this.anim.animReferences.ContainsKey(reference_id.ToString()) ? this.anim.animReferences[reference_id.ToString()] : null;
                // A reference id missing from animReferences ends this loop, so ids listed after
                // it are not expanded. For example, with references [5, 9, 7] and no entry for 9,
                // only 5 is added.
                if (referenceEvent == null) break;
                // Referenced events are added depth-first after their parent and inherit the
                // parent's unit index.
                SetForest(events, referenceEvent, objectIndex, nextEv);
            }
        }
    }

    /// <summary>
    /// エフェクト表示
    /// </summary>
    IEnumerator ExecuteEffect(MasterAnimationModel.AnimEvent ev)
    {
        if (this.target.isPlayer)
        {
        }

        // 生成先のオブジェクト
        GameObject targetObject = null;
        // A non-negative index places the effect on that unit's object. -1 places it on the shared
        // center object.
        if (ev.objectIndex > -1)
        {
            targetObject = this.targets[ev.objectIndex].gameObject;
        }
        else
        {
            targetObject = this.CenterTarget;
        }

        List<GameObject> targetsObject = new List<GameObject>();

        // Each event waits its own startWait before creating anything, so events started together
        // can be staggered.
        yield return ev.startWait;

        GameObject Effect = GameView.CreateParts("Effect/Effect", targetObject);
        var sprite = Effect.GetComponent<UISprite>();
        var anim = Effect.GetComponent<UISpriteAnimationCustom>();

        // 事前に初期化しておく
        sprite.atlas = ev.uiAtlas;
        // Kept almost transparent while atlas, size, position and scale are applied over the next
        // frames, and made fully opaque only afterwards.
        sprite.alpha = 1f / 255;
        sprite.spriteName = "eff_001";
        sprite.depth = 100;
        anim.namePrefix = "eff_";
        anim.loop = false;
        anim.snap = false;
        anim.endDelete = true;
        anim.framesPerSecond = ev.fps;
        // This event counts as finished only when the animation invokes this callback, not when
        // this coroutine ends.
        anim.callback = AddCount;
        // 名前から番号を取得
        anim.CastNumber();

        // １フレーム送らないと反映されない？
        yield return null;
        sprite.MakePixelPerfect();

        // 1フレーム待つ
        yield return null;
        // The offset is taken from (0, -50). For example, ev.x = 10 and ev.y = 20 place it at (10,
        // -30).
        CustomGameObject.SetPosition(Effect, 0 + ev.x, -50 + ev.y, 0);
        CustomGameObject.SetScale(Effect, ev.scale);

        // 破棄することが予約され
        this.destroyReserve.Add(Effect);

        yield return null;
        // Made opaque one frame after positioning, and played one frame after that.
        sprite.alpha = 1;

        yield return null;
        anim.Play();
    }

    /// <summary>
    /// SE再生
    /// </summary>
    IEnumerator ExecuteSE(MasterAnimationModel.AnimEvent ev)
    {
        yield return ev.startWait;
        GameCore.instance.PlaySE(ev.index);
        AddCount();
    }

    /// <summary>
    /// 点滅
    /// </summary>
    IEnumerator ExecuteBlink(MasterAnimationModel.AnimEvent ev)
    {
        yield return ev.startWait;

        Unit target = null;
        // 処理対象
        if (ev.objectIndex > -1)
        {
            target = this.targets[ev.objectIndex];
        }

        if (target != null)
        {
            // Each blink uses two steps. With ev.count = 3 the color goes ev.color, white,
            // ev.color, white, ev.color, white, with ev.wait after each step, and white is set
            // again at the end.
            for (int i = 0; i < ev.count * 2; i++)
            {
                if (i % 2 == 0)
                {
                    target.reference.UpdateColor(ev.color);
                }
                else
                {
                    target.reference.UpdateColor(Color.white);
                }

                yield return ev.wait;
            }
            // 元に戻す
            target.reference.UpdateColor(Color.white);
        }

        AddCount();
    }

    /// <summary>
    /// 左右に震わせる
    /// </summary>
    IEnumerator ExecuteShake(MasterAnimationModel.AnimEvent ev)
    {
        yield return ev.startWait;

        Unit target = null;
        // 処理対象
        if (ev.objectIndex > -1)
        {
            target = this.targets[ev.objectIndex];
        }

        if (target != null)
        {
            // Unlike blink, ev.count is the number of single moves. With 4 the X offset goes
            // +value, -value, +value, -value, and then returns to 0.
            for (int i = 0; i < ev.count; i++)
            {
                if (i % 2 == 0)
                {
                    target.reference.UpdatePosX(ev.value);
                }
                else
                {
                    target.reference.UpdatePosX(-ev.value);
                }
                yield return ev.wait;
            }
            // 元に戻す
            target.reference.UpdatePosX(0);
        }

        AddCount();
    }

    /// <summary>
    /// 背景点滅
    /// </summary>
    IEnumerator ExecuteBgBlink(MasterAnimationModel.AnimEvent ev)
    {
        yield return ev.startWait;

        // Checks the first target unit, not the background. The event still counts as finished
        // when it is null.
        if (target != null)
        {
            for (int i = 0; i < ev.count * 2; i++)
            {
                if (i % 2 == 0)
                {
                    this.Bg.GetComponent<UISprite>().color = ev.color;
                }
                else
                {
                    this.Bg.GetComponent<UISprite>().color = Color.white;
                }

                yield return ev.wait;
            }
            // 元に戻す
            this.Bg.GetComponent<UISprite>().color = Color.white;
        }

        AddCount();
    }

    /// <summary>
    /// 背景色の変化
    /// </summary>
    IEnumerator ExecuteBgColorFade(MasterAnimationModel.AnimEvent ev)
    {
        yield return ev.startWait;

        if (target != null)
        {
            Color fo = this.Bg.GetComponent<UISprite>().color;
            Color to = ev.color;
            // The fractional part of ev.count is dropped. At 0 the loop is skipped and the color
            // stays unchanged.
            int maxCount = (int)ev.count;

            for (int i = 0; i < maxCount; i++)
            {
                // 変化率
                float rate = (i + 1) / (float)maxCount;
                // Linear interpolation from the starting color that ends exactly on the target.
                // With maxCount = 4 the rates are 0.25, 0.5, 0.75 and 1.0.
                this.Bg.GetComponent<UISprite>().color = new Color(fo.r + (to.r - fo.r) * rate, fo.g + (to.g - fo.g) * rate, fo.b + (to.b - fo.b) * rate, fo.a + (to.a - fo.a) * rate);

                yield return ev.wait;
            }
        }

        AddCount();
    }

    // 背景
    GameObject Bg
    {
        get
        {
            // The background is taken from the battle scene first and from the effect edit scene
            // second. It is null when neither scene is open.
            if (BattleAction.Instance != null)
            {
                return CustomGameObject.FindChild(BattleAction.Instance.gameObject, "Bg");
            }
            if (DebugEffectEditAction.instance != null)
            {
                return CustomGameObject.FindChild(DebugEffectEditAction.instance.gameObject, "Bg");
            }
            return null;
        }
    }

    GameObject CenterTarget
    {
        get
        {
            // In battle, the first target decides the panel: a player target gives the status
            // panel, and any other target or none gives the enemy panel.
            if (BattleAction.Instance != null)
            {
                if (target != null)
                {
                    if (target.isPlayer)
                    {
                        return BattleAction.Instance.StatusPanel;
                    }
                    else
                    {
                        return BattleAction.Instance.EnemyPanel;
                    }
                }
                else
                {
                    return BattleAction.Instance.EnemyPanel;
                }
            }
            if (DebugEffectEditAction.instance != null)
            {
                return DebugEffectEditAction.instance.gameObject;
            }
            return null;
        }
    }

    /// <summary>
    /// エフェクト表示
    /// </summary>
    IEnumerator PlayEffect(MasterAnimationEventModel masterAnimationEvent)
    {
        //味方の場合はスキップ
        if (target.isPlayer)
        {
            // Mode 2 effects are skipped for a player first target, but the event is still counted
            // so Execute can finish.
            AddCount();
            yield break;
        }

        yield return new WaitForSeconds(masterAnimationEvent.startTime);

        float addX = masterAnimationEvent.addX;
        float addY = masterAnimationEvent.addY;

        GameObject Effect = GameView.CreateParts("Effect/Effect", target.gameObject);
        Effect.GetComponent<UISprite>().atlas = masterAnimationEvent.uiAtlas;
        Effect.GetComponent<UISpriteAnimationCustom>().namePrefix = "eff_";
        Effect.GetComponent<UISpriteAnimationCustom>().CastNumber();
        // アルファのリセットは演出が終わったタイミングに
        Effect.GetComponent<UISprite>().alpha = (target.isEnemy ? 1 : 0);
        // The first frame name is set before the two-frame wait and MakePixelPerfect sizes the
        // sprite to it.
        Effect.GetComponent<UISprite>().spriteName = "eff_001";
        Effect.GetComponent<UISprite>().depth = 100;

        // DontDestroy化するとここからの描画が不具合になる
        yield return null;
        Effect.GetComponent<UISprite>().MakePixelPerfect();
        yield return null;
        Effect.GetComponent<UISpriteAnimationCustom>().loop = false;
        Effect.GetComponent<UISpriteAnimationCustom>().snap = false;
        Effect.GetComponent<UISpriteAnimationCustom>().endDelete = true;
        Effect.GetComponent<UISpriteAnimationCustom>().framesPerSecond = 18; // FPS
        Effect.GetComponent<UISpriteAnimationCustom>().callback = AddCount;
        CustomGameObject.SetPositionY(Effect, -50);
        // The scale is fixed at scaleRate (3). isKey4 makes it negative and so mirrors the effect.
        CustomGameObject.SetScale(Effect, masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

        // 破棄することが予約され
        this.destroyReserve.Add(Effect);

        yield return null;
        Effect.GetComponent<UISpriteAnimationCustom>().Play();
    }

    /// <summary>
    /// エフェクト表示
    /// </summary>
    IEnumerator PlayEffectTypeCenter(MasterAnimationEventModel masterAnimationEvent)
    {
        //味方の場合はスキップ
        if (target.isPlayer)
        {
            AddCount();
            yield break;
        }

        yield return new WaitForSeconds(masterAnimationEvent.startTime);

        float addX = masterAnimationEvent.addX;
        float addY = masterAnimationEvent.addY;

        GameObject Effect = GameView.CreateParts("Effect/Effect", CenterTarget);
        Effect.GetComponent<UISprite>().atlas = masterAnimationEvent.uiAtlas;
        Effect.GetComponent<UISpriteAnimationCustom>().namePrefix = "eff_";
        Effect.GetComponent<UISpriteAnimationCustom>().CastNumber();
        // アルファのリセットは演出が終わったタイミングに
        Effect.GetComponent<UISprite>().alpha = (target.isEnemy ? 1 : 0);
        Effect.GetComponent<UISprite>().spriteName = "eff_001";
        Effect.GetComponent<UISprite>().depth = 100;

        // DontDestroy化するとここからの描画が不具合になる
        yield return null;
        Effect.GetComponent<UISprite>().MakePixelPerfect();
        yield return null;
        Effect.GetComponent<UISpriteAnimationCustom>().loop = false;
        Effect.GetComponent<UISpriteAnimationCustom>().snap = false;
        Effect.GetComponent<UISpriteAnimationCustom>().endDelete = true;
        Effect.GetComponent<UISpriteAnimationCustom>().framesPerSecond = 18; // FPS
        Effect.GetComponent<UISpriteAnimationCustom>().callback = AddCount;
        Effect.GetComponent<UISpriteAnimationCustom>().CastNumber();
        CustomGameObject.SetPositionY(Effect, -50);
        CustomGameObject.SetScale(Effect, masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

        // 破棄することが予約され
        this.destroyReserve.Add(Effect);

        yield return null;
        Effect.GetComponent<UISpriteAnimationCustom>().Play();
    }

    /// <summary>
    /// 全対象の同じ位置にエフェクト表示
    /// </summary>
    IEnumerator PlayAllTarget(MasterAnimationEventModel masterAnimationEvent)
    {
        yield return new WaitForSeconds(masterAnimationEvent.startTime);

        float addX = masterAnimationEvent.addX;
        float addY = masterAnimationEvent.addY;

        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].isPlayer)
            {
                // A player in the last slot gets no sprite, so the event is counted here instead
                // of through a callback.
                if (targets.Count == i + 1)
                {
                    AddCount();
                }

                continue;
            }

            GameObject Effect = GameView.CreateParts("Effect/Effect", CenterTarget);

            Effect.GetComponent<UISprite>().atlas = masterAnimationEvent.uiAtlas;
            Effect.GetComponent<UISpriteAnimationCustom>().namePrefix = "eff_";
            Effect.GetComponent<UISpriteAnimationCustom>().CastNumber();
            // アルファのリセットは演出が終わったタイミングに
            Effect.GetComponent<UISprite>().alpha = (target.isEnemy ? 1 : 0);
            Effect.GetComponent<UISprite>().spriteName = "eff_001";
            Effect.GetComponent<UISprite>().depth = 100;

            // DontDestroy化するとここからの描画が不具合になる
            yield return null;
            Effect.GetComponent<UISprite>().MakePixelPerfect();
            yield return null;
            Effect.GetComponent<UISpriteAnimationCustom>().loop = false;
            Effect.GetComponent<UISpriteAnimationCustom>().snap = false;
            Effect.GetComponent<UISpriteAnimationCustom>().endDelete = true;
            Effect.GetComponent<UISpriteAnimationCustom>().framesPerSecond = 18; // FPS
            // Only the last target's effect carries the callback, so the whole event adds exactly
            // one to count however many targets are shown. For example, targets [enemy, enemy,
            // player] create two sprites and count once at index 2.
            if (targets.Count - 1 == i)
            {
                Effect.GetComponent<UISpriteAnimationCustom>().callback = AddCount;
            }
            CustomGameObject.SetPositionX(Effect, targets[i].gameObject.transform.localPosition.x);
            CustomGameObject.SetPositionY(Effect, -50);
            CustomGameObject.SetScale(Effect, masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

            // 破棄することが予約され
            this.destroyReserve.Add(Effect);

            yield return null;
            Effect.GetComponent<UISpriteAnimationCustom>().Play();
        }
    }

    /// <summary>
    /// 全対象の同じ位置に順番にエフェクト表示
    /// </summary>
    IEnumerator PlayAllTargetSequence(MasterAnimationEventModel masterAnimationEvent)
    {
        yield return new WaitForSeconds(masterAnimationEvent.startTime);

        float addX = masterAnimationEvent.addX;
        float addY = masterAnimationEvent.addY;

        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].isPlayer)
            {
                if (targets.Count == i + 1)
                {
                    AddCount();
                }

                continue;
            }

            GameObject Effect = GameView.CreateParts("Effect/Effect", CenterTarget);

            Effect.GetComponent<UISprite>().atlas = masterAnimationEvent.uiAtlas;
            Effect.GetComponent<UISpriteAnimationCustom>().namePrefix = "eff_";
            Effect.GetComponent<UISpriteAnimationCustom>().CastNumber();
            // アルファのリセットは演出が終わったタイミングに
            Effect.GetComponent<UISprite>().alpha = (target.isEnemy ? 1 : 0);
            Effect.GetComponent<UISprite>().spriteName = "eff_001";
            Effect.GetComponent<UISprite>().depth = 100;

            // DontDestroy化するとここからの描画が不具合になる
            yield return null;
            Effect.GetComponent<UISprite>().MakePixelPerfect();
            yield return null;
            Effect.GetComponent<UISpriteAnimationCustom>().loop = false;
            Effect.GetComponent<UISpriteAnimationCustom>().snap = false;
            Effect.GetComponent<UISpriteAnimationCustom>().endDelete = true;
            Effect.GetComponent<UISpriteAnimationCustom>().framesPerSecond = 18; // FPS
            if (targets.Count - 1 == i)
            {
                Effect.GetComponent<UISpriteAnimationCustom>().callback = AddCount;
            }
            CustomGameObject.SetPositionX(Effect, targets[i].gameObject.transform.localPosition.x);
            CustomGameObject.SetPositionY(Effect, -50);
            CustomGameObject.SetScale(Effect, masterAnimationEvent.isKey4 ? -scaleRate : scaleRate);

            // 破棄することが予約され
            this.destroyReserve.Add(Effect);

            yield return null;
            // After playing, the loop waits one frame time at 18 fps for each sprite in the atlas.
            // For example, 9 sprites give 9 × 1/18 = 0.5 s, so the next target's effect begins
            // roughly when this one ends.
            Effect.GetComponent<UISpriteAnimationCustom>().Play();

            // スプライト枚数分（1枚1/18秒）待つ
            yield return new WaitForSeconds(Effect.GetComponent<UISprite>().atlas.spriteList.Count * (1 / 18f));
        }
    }

    /// <summary>
    /// SE再生
    /// </summary>
    IEnumerator PlaySE(MasterAnimationEventModel masterAnimationEvent)
    {
        //味方の場合はスキップ
        if (target.isPlayer)
        {
            AddCount();
            yield break;
        }

        yield return new WaitForSeconds(masterAnimationEvent.startTime);
        GameCore.instance.PlaySE(masterAnimationEvent.seIndex);
        AddCount();
    }

    /// <summary>
    /// SE再生を連番で
    /// </summary>
    IEnumerator PlaySESequence(MasterAnimationEventModel masterAnimationEvent)
    {
        //味方の場合はスキップ
        if (target.isPlayer)
        {
            AddCount();
            yield break;
        }

        yield return new WaitForSeconds(masterAnimationEvent.startTime);
        // Waits startTime and one frame, and then counts as finished.
        yield return null;
        AddCount();
    }

    /// <summary>
    /// Public so that it can be used as the animation callback. Every call moves Execute one step
    /// closer to teardown.
    /// </summary>
    public void AddCount()
    {
        count++;
    }
}
