/*
 * Root MonoBehaviour of the game scene: a started instance resets global state and launches
 * MainController's Confirm coroutine. Other code reaches it through the cached static instance and
 * child accessors that search by name on each access. It also adds controller components on
 * demand, toggles NGUI input and the loading overlay, and runs fade coroutines sharing one overlay
 * named FadeFadeFade under Front. Finally, it builds UIAtlas objects under Objects from downloaded
 * asset bundles.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class GameCore : MonoBehaviour {
  protected static GameCore _instance = null;
  public delegate void Callback();
  public delegate void CallbackAndParam(object param);
  public delegate IEnumerator CallbackAsync();

  // ゲームスタート時処理
  public void Init() {
    // 通信中表示
    ActiveNowLoad(false);
    // ヘッダー・フッター非表示
    ActiveCommonFront(false, false);
    // API設定
    GameApi.url = GameDefine.ApiUrl;
    // 時間設定
    Time.timeScale = 1f;
  }

  void Start() {
    // A GameCore whose Start sees another instance destroys its own object at once, skipping Init
    // and the startup coroutine.
    if (FindObjectsOfType<GameCore>().Length > 1) {
      DestroyImmediate(gameObject);
      return;
    }
    Init();
    StartCoroutine(LoadC<MainController>().Confirm());
  }
  
  // インスタンスを高速で取得する
  public static GameCore instance {
    get {
      // Unity's overloaded null check is also true for a destroyed object, so a destroyed cached
      // instance is searched for again.
      if (_instance == null) {
        _instance = GameObject.FindObjectOfType<GameCore>();
      }
      return _instance;
    }
  }
  public static ClickManager clickManager {
    get {
      return instance.Managers.GetComponent<ClickManager>();
    }
  }

  // Main
  public GameObject Main {
    get {
      return CustomGameObject.FindChild(gameObject, "Main");
    }
  }
  // 固定表示用
  public GameObject Fix {
    get {
      return CustomGameObject.FindChild(gameObject, "Fix");
    }
  }
  public GameObject Front {
    get {
      return CustomGameObject.FindChild(gameObject, "Front");
    }
  }
  public GameObject ACamera {
    get {
      return CustomGameObject.FindChild(gameObject, "ACamera");
    }
  }
  public GameObject Managers {
    get {
      return CustomGameObject.FindChild(gameObject, "Managers");
    }
  }
  public GameObject Controllers {
    get {
      return CustomGameObject.FindChild(gameObject, "Controllers");
    }
  }
  public GameObject Objects {
    get {
      return CustomGameObject.FindChild(gameObject, "Objects");
    }
  }
  public GameObject PanelObjects {
    get {
      return CustomGameObject.FindChild(gameObject, "PanelObjects");
    }
  }
  public void Refresh() {
    // 中をリセット
    CustomGameObject.AllClearChild(Main);
    AllClearChild(Objects);
  }

  private void AllClearChild(GameObject self) {
    // 子オブジェクトが無ければぬける
    List<GameObject> list = new List<GameObject>();
    // Children are gathered before destroying; Destroy takes effect at the end of the frame, so
    // they stay findable until then.
    for (int i = 0; i < self.transform.childCount; i++) {
      list.Add(self.transform.GetChild(i).gameObject);
    }
    if (list.Count < 1) {
      return;
    }
    for (int i = 0; i < list.Count; i++) {
      if (list[i].GetComponent<InfoGameObject>() == null) {
        Destroy(list[i]);
      } else if (list[i].GetComponent<InfoGameObject>().possibleDelete) {
        Destroy(list[i]);
      }
    }
  }
  
  public CommonFrontAction frontAction {
    get {
      return CustomGameObject.FindChild(Fix, "FrontView").GetComponent<CommonFrontAction>();
    }
  }

  // コントローラークラスのインスタンスを生成する
  public T LoadC<T>() {
    var name = typeof(T).Name;
    return (T)LoadC(name);
  }

  public object LoadC(string name) {
    // Unused assets are freed on every load, then the existing component of that name on
    // Controllers is returned or a new one is added, so each controller exists once.
    Resources.UnloadUnusedAssets();
    var cls = Controllers.GetComponent(name);
    if (cls == null) {
      cls = Controllers.AddComponent(name);
    }
    return cls;
  }

  // 下画面選択
  public void SetSelectFooter(int num) {
    CommonFrontAction.selectFooter = num;
  }

  // 操作無効を有効化/無効化
  public void ActiveClick(bool active) {
    UseEventCamera(active);
  }
  public void ActiveNowLoad(bool active, string label = "通信中...") {
    var o = CustomGameObject.FindChild(Fix, "NowLoad");
    // Nothing happens without a NowLoad child; the label is rewritten even when hiding.
    if (o != null) {
      o.SetActive(active);
      CustomGameObject.FindChild(o, "Label").GetComponent<UILabel>().text = label;
    }
  }
  public void ActiveCommonFront(bool activeHeader, bool activeFooter) {
    frontAction.Active(activeHeader, activeFooter);
  }
  private void UseEventCamera(bool active) {
    // Disabling input clears mouse, touch, controller and keyboard on every UICamera under this
    // object.
    var cameras = gameObject.GetComponentsInChildren<UICamera>();
    foreach (var c in cameras) {
      c.useMouse = active;
      c.useTouch = active;
      c.useController = active;
      c.useKeyboard = active;
    }
  }
  
  // BGM再生
  public void PlayBGM(int index) {
    SoundManager.Instance.PlayBGM(index);
  }

  // SE再生
  public void PlaySE(int index) {
    SoundManager.Instance.PlaySE(index);
  }
  
  // 画像全部取得
  public IEnumerator InitAtlas() {
    // Builds each full or frame atlas as non-deletable, one per frame.
    var masterDownloads = MasterDownloadModel.GetAll().FindAll(x => x.category == "full" || x.category == "frame");
    foreach (var masterDownload in masterDownloads) {
      CreateAtlas(masterDownload.key, true);
      yield return null;
    }
  }


  // フェード作成
  public IEnumerator FadeStart(int depth = 90) {
    // フェードを削除する
    FadeDelete();
    // フェード生成
    GameObject Fade = FadeAction.Create(instance.Front, depth, 0.1f);
    // FadeEnd and FadeDelete find the overlay by this fixed name, and the earlier FadeDelete keeps
    // it unique.
    Fade.name = "FadeFadeFade";
    // フェードを開始
    Fade.GetComponent<FadeAction>().Play(true);
    // 待つ
    while (!Fade.GetComponent<FadeAction>().isComplete) {
      // 何も処理しない
      yield return null;
    }

    yield return null;
  }

  // フェード作成
  public IEnumerator FadeStartForWhite(int depth = 90, float time = 0.1f) {
    // フェードを削除する
    FadeDelete();
    // フェード生成
    GameObject Fade = FadeAction.CreateForWhite(instance.Front, depth, time);
    Fade.name = "FadeFadeFade";
    // フェードを開始
    Fade.GetComponent<FadeAction>().Play(true);
    // 待つ
    while (Fade != null && !Fade.GetComponent<FadeAction>().isComplete) {
      // 何も処理しない
      yield return null;
    }

    yield return null;
  }

  // フェード作成
  public IEnumerator FadeQueueStartForWhite(int queue = 3001, float time = 0.1f) {
    // フェードを削除する
    FadeDelete();
    // フェード生成
    GameObject Fade = FadeAction.CreateForWhite(instance.Front, 0, time);
    // Draw order then follows an explicit render queue starting at queue rather than panel depth,
    // which is 0 here.
    Fade.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
    Fade.GetComponent<UIPanel>().startingRenderQueue = queue;
    Fade.name = "FadeFadeFade";
    // フェードを開始
    Fade.GetComponent<FadeAction>().Play(true);
    // 待つ
    while (Fade != null && !Fade.GetComponent<FadeAction>().isComplete) {
      // 何も処理しない
      yield return null;
    }

    yield return null;
  }

  // フェード終了
  public IEnumerator FadeEnd() {
    yield return null;

    // This waits a frame, then plays the overlay out; the loop ends only once the object is
    // destroyed, which Unity's null check reports.
    GameObject Fade = CustomGameObject.FindChild(instance.Front, "FadeFadeFade");
    if (Fade == null) {
      yield break;
    }

    // フェードを開始
    Fade.GetComponent<FadeAction>().Play(false);
    // 待つ
    while (Fade != null) {
      // 何も処理しない
      yield return null;
    }

    yield return null;
  }

  // フェード削除
  public void FadeDelete() {
    GameObject Fade = CustomGameObject.FindChild(instance.Front, "FadeFadeFade");
    if (Fade == null) {
      return;
    }

    // DestroyImmediate lets a new overlay with the same name be created and found within the same
    // frame.
    DestroyImmediate(Fade);
  }

  public GameObject CreateAtlas(string name, bool isNonDelete = false) {
    AssetBundle assetBundle = null;
    // An atlas with that name already under Objects is returned as is, so each key is built once.
    if (CustomGameObject.FindChild(Objects, name) != null) {
      if (assetBundle != null) {
        assetBundle.Unload(false);
      }
      return CustomGameObject.FindChild(Objects, name);
    }
    if (assetBundle == null) {
      assetBundle = MasterDownloadModel.FindByKey(name).LoadAssetBundle();
    }
    if (assetBundle == null) {
      return null;
    }
    
    GameObject atlasObject = new GameObject(name);
    CustomGameObject.SetParent(atlasObject, Objects);

    UIAtlas uiAtlas = atlasObject.AddComponent<UIAtlas>();
    // Takes a copy of the Resources material template, plus the bundle's first Texture or
    // Texture2D and first TextAsset; the exact type test matches no other Texture subclass.
    Material mat = Instantiate(Resources.Load("Other/AtlasBase/Mat")) as Material;
    Texture tex = null;
    TextAsset textAsset = null;
    UnityEngine.Object[] objs = assetBundle.LoadAll();
    for (int i = 0; i < objs.Length; i++) {
      if (objs[i].GetType() == typeof(Texture) || objs[i].GetType() == typeof(Texture2D)) {
        if (tex == null) {
          tex = (objs[i] as Texture);
        }
      } else if (objs[i].GetType() == typeof(TextAsset)) {
        if (textAsset == null) {
          textAsset = (objs[i] as TextAsset);
        }
      }
    }
    // The texture is copied before the bundle is unloaded with false, which keeps loaded objects
    // alive.
    mat.mainTexture = Instantiate(tex) as Texture;
    uiAtlas.spriteMaterial = mat;
    // The TextAsset holds a JSON list of sprite entries, each giving a name, borders, padding,
    // size and x and y position.
    JsonObject jsonObject = new JsonObject(textAsset.text);
    List<object> spriteList = jsonObject.GetList();
    for (int i = 0; i < spriteList.Count; i++) {
      JsonObject regionObject = new JsonObject(spriteList[i]);
      UISpriteData uiSprite = new UISpriteData();
      uiSprite.name = regionObject.GetString("name");
      uiSprite.borderBottom = regionObject.GetInt("borderBottom");
      uiSprite.borderLeft = regionObject.GetInt("borderLeft");
      uiSprite.borderRight = regionObject.GetInt("borderRight");
      uiSprite.borderTop = regionObject.GetInt("borderTop");
      uiSprite.height = regionObject.GetInt("height");
      uiSprite.paddingBottom = regionObject.GetInt("paddingBottom");
      uiSprite.paddingLeft = regionObject.GetInt("paddingLeft");
      uiSprite.paddingRight = regionObject.GetInt("paddingRight");
      uiSprite.paddingTop = regionObject.GetInt("paddingTop");
      uiSprite.width = regionObject.GetInt("width");
      uiSprite.x = regionObject.GetInt("x");
      uiSprite.y = regionObject.GetInt("y");
      uiAtlas.spriteList.Add(uiSprite);
    }
    assetBundle.Unload(false);

    // Setting possibleDelete to false keeps this atlas through Refresh.
    if (isNonDelete) {
      atlasObject.AddComponent<InfoGameObject>();
      atlasObject.GetComponent<InfoGameObject>().possibleDelete = false;
    }
    return atlasObject;
  }

}
