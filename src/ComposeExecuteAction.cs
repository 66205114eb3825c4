/*
 * Plays the composition animation: the unit whose master id is in material is drawn at double
 * size, each id in materials fills a numbered slot, and the slots are then tweened in one after
 * another with sparkle particles before a white fade hands over to the next screen. Create stores
 * the ids and draws the sprites, while CreateForDebug fills ten fixed ids and skips UpdateUI;
 * either way the sequence only runs once Play is called. Tapping the background and the end of the
 * sequence both reach CallBackExecute, whose isLoad flag lets only the first of them change
 * screens, to ComposeController.Result normally or to HomeController in debug mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 合成・強化実行
public class ComposeExecuteAction : CommonAction {
    public static ComposeExecuteAction instance = null;

    private bool isDebug = false;
    private int playIndex = 0;
    private bool isSkip = false;
    /// <summary>
    /// Set by the first CallBackExecute; later calls return early so the next screen is loaded
    /// once.
    /// </summary>
    private bool isLoad = false;

    /// <summary>
    /// Master unit id shown in the central Unit sprite; Create replaces it through Init.
    /// </summary>
    private int material = 1066;
    /// <summary>
    /// Master unit ids, one per slot Unit1, Unit2 and so on; Init stores the caller's list
    /// reference rather than a copy.
    /// </summary>
    private List<int> materials = new List<int>();

    public static GameObject Create(GameObject parent, int depth, int material, List<int> materials) {
        DestroyImmediate(instance);

        GameObject obj = GameView.CreateUI("Compose/Execute", parent);
        instance = obj.AddComponent<ComposeExecuteAction>();

        obj.GetComponent<ComposeExecuteAction>().Init(depth, material, materials);
        obj.GetComponent<ComposeExecuteAction>().UpdateUI();

        return obj;
    }
    public static GameObject CreateForDebug(GameObject parent, int depth) {
        DestroyImmediate(instance);

        GameObject obj = GameView.CreateUI("Compose/Execute", parent);
        instance = obj.AddComponent<ComposeExecuteAction>();

        obj.GetComponent<ComposeExecuteAction>().InitForDebug(depth);

        return obj;
    }

    // 背景
    private GameObject BackPanel {
        get {
            return CustomGameObject.FindChild(gameObject, "BackPanel");
        }
    }

    // メイン
    private GameObject MainPanel {
        get {
            return CustomGameObject.FindChild(gameObject, "MainPanel");
        }
    }

    // ユニット
    private GameObject Unit {
        get {
            return CustomGameObject.FindChild(MainPanel, "Unit");
        }
    }

    // エフェクト
    private GameObject Effects {
        get {
            return CustomGameObject.FindChild(MainPanel, "Effects");
        }
    }

    // 背面エフェクト
    private int BackQ {
        // Render queue for the particles drawn behind the units; Execute places its background
        // particle two below it.
        get {
            return 3002;
        }
    }

    // 前面エフェクト
    private int FrontQ {
        get {
            return 3500;
        }
    }


    public void Init(int depth, int material, List<int> materials) {
        this.material = material;
        this.materials = materials;

        isDebug = false;

        // Tapping the background Bg calls Action, which ends the animation early by going straight
        // to CallBackExecute.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), new GameCore.Callback(Action), 0);
    }

    public void InitForDebug(int depth) {
        // 深度
        BackPanel.GetComponent<UIPanel>().depth = depth;
        // The main panel sits 30 above the back panel, and Execute later puts the white fade 200
        // above the main panel.
        MainPanel.GetComponent<UIPanel>().depth = depth + 30;

        materials = new List<int>() { 1068, 1068, 1068, 1068, 1068, 1068, 1068, 1068, 1068, 1068 };

        isDebug = true;
        playIndex = 0;

        GameView.UpdateButtonAction(CustomGameObject.FindChild(BackPanel, "Bg"), new GameCore.Callback(Action), 0);
    }

    /**
     * 更新
     */
    public void UpdateUI() {

        // The sprite takes the job's full-body atlas and the name full_ plus the job image, is
        // sized to its pixel size and then scaled by 2.
        MasterUnitModel masterUnit = MasterUnitModel.Find(x => x.id == material);

        Unit.GetComponent<UISprite>().atlas = masterUnit.masterJob.GetAtlasForFull().GetComponent<UIAtlas>();
        Unit.GetComponent<UISprite>().spriteName = "full_" + masterUnit.masterJob.GetImageJob();
        Unit.GetComponent<UISprite>().MakePixelPerfect();
        CustomGameObject.SetScale(Unit, 2);

        // The slot count follows materials.Count, so the prefab needs children Unit1 to UnitN for
        // every material.
        for (int i = 0; i < materials.Count; i++) {
            UpdateUnit(i);
        }

    }

    /**
     * 演出
     */
    public void Play() {
        StartCoroutine(Execute());
    }

    /**
     * コールバック実行
     */
    private void CallBackExecute() {
        // FadeDelete runs before the next screen is requested.
        if (isLoad) {
            return;
        }
        isLoad = true;

        GameCore.instance.FadeDelete();

        if (isDebug) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        } else {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Result());
        }
    }

    // 演出をする
    IEnumerator Execute() {
        yield return null;

        GameCore.instance.ActiveClick(true);

        // エフェクト
        GameObject Effect1 = GameView.CreateParticle("Unit/kyoka/03_snow", Effects, BackQ);
        yield return null;

        // ユニットのアニメーション
        for (int i=0; i < materials.Count; i++) {
            // Each material runs its own PlayUnit coroutine, started 0.2 seconds apart, so with
            // ten materials the last starts 1.8 seconds after the first and they overlap.
            StartCoroutine(PlayUnit(i));
            yield return new WaitForSeconds(0.2f);
        }

        // After the last start the timeline is 2 seconds, a white fade of 1 second (0.2 when
        // isSkip), 1 second held, FadeEnd, then 5 seconds before moving on.
        yield return new WaitForSeconds(2f);

        // The fade is placed 200 above the main panel's depth so it covers the units and effects.
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite(MainPanel.GetComponent<UIPanel>().depth + 200, isSkip ? 0.2f : 1));

        yield return new WaitForSeconds(1f);

        // エフェクト
        GameObject Effect4 = GameView.CreateParticle("Unit/kyoka/01_bg02", Effects, BackQ - 2);

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        yield return new WaitForSeconds(5f);

        CallBackExecute();
    }

    /**
     * ユニットを更新する
     */
    public void UpdateUnit(int index) {
        // Slots are numbered from 1 in the prefab, so index 0 drives Unit1; material sprites stay
        // at scale 1, half the central unit.
        GameObject Unit = CustomGameObject.FindChild(MainPanel, "Unit" + (index + 1));

        MasterUnitModel masterUnit = MasterUnitModel.Find(x => x.id == materials[index]);

        Unit.GetComponent<UISprite>().atlas = masterUnit.masterJob.GetAtlasForFull().GetComponent<UIAtlas>();
        Unit.GetComponent<UISprite>().spriteName = "full_" + masterUnit.masterJob.GetImageJob();
        Unit.GetComponent<UISprite>().MakePixelPerfect();
        CustomGameObject.SetScale(Unit, 1);
    }

    /**
     * ユニットが動く
     */
    IEnumerator PlayUnit (int index) {
        // Each slot plays its TweenPosition and TweenAlpha, then after 0.4 seconds plays sound
        // effect 68 and a sparkle particle, which is destroyed about 5.3 seconds later.
        GameObject MaterialUnit = CustomGameObject.FindChild(MainPanel, "Unit" + (index + 1));

        yield return null;

        // 移動
        MaterialUnit.GetComponent<TweenPosition>().Play();
        MaterialUnit.GetComponent<TweenAlpha>().Play();
        yield return null;

        // 0.4秒後に光ドーーンーーン
        yield return new WaitForSeconds(0.4f);

        GameCore.instance.PlaySE(68);

        GameObject Effect1 = GameView.CreateParticle("Unit/kyoka/02_kira", Effects, BackQ);

        yield return new WaitForSeconds(0.3f);

        // ユニットとのIN-OUT

        yield return new WaitForSeconds(5f);

        Destroy(Effect1);
    }

    /**
     * 選択
     */
    public void Action () {
        // Bound to the background tap in Init and InitForDebug.
        CallBackExecute();
    }
}
