/*
 * Shows the arena battle result panel. Create builds it from the "Arena/Result" prefab and calls
 * Init, which picks the win layout when type is 1 and the lose layout for any other value, then
 * fills the reward labels from the player's rank data; UpdateUI then sets the background. Play
 * starts the position, scale and rotation tweens under the panel. The panel's button works in two
 * steps: the first press stops the tweens and snaps the elements to their final places, and the
 * second press loads the arena top screen.
 */
using UnityEngine;

public class ArenaResultAction : CommonAction {

    public static ArenaResultAction instance = null;
    private int type;
    private bool isAfterSkip = false;

    public static GameObject Create(GameObject parent, int depth, int type)
    {
        // Destroys the component held in the static instance before a new one is added, so
        // instance always refers to the newest result panel.
        DestroyImmediate(instance);
        GameObject obj = GameView.CreatePanel("Arena/Result", parent, depth);
        instance = obj.AddComponent<ArenaResultAction>();
        obj.GetComponent<ArenaResultAction>().Init(type);
        obj.GetComponent<ArenaResultAction>().UpdateUI();
        return obj;
    }

    public void Init(int type) {
        this.type = type;
        InitDepth();
        if(type == 1) {
            InitWin();
        } else {
            InitLose();
        }

        GameView.UpdateButtonAction(MainPanel.FindChild("Button"), Action, 1);
    }

    public void Action() {
        // isAfterSkip is false until the first press, so the first press skips the animation and
        // only the second press leaves the screen.
        if(isAfterSkip) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
        } else {

            // Rewinds and disables every position tween so none of them keeps moving the objects
            // placed by hand below.
            foreach (TweenPosition f in gameObject.GetComponentsInChildren<TweenPosition>()) {
                f.ResetToBeginning();
                f.enabled = false;
            }

            // Both Win and Lose are moved, although Init has already hidden the one that does not
            // apply.
            MainPanel.FindChild("Lose").SetPositionY(379.2f);
            MainPanel.FindChild("Win").SetPositionY(379.2f);
            MainPanel.FindChild("Selection1").SetPositionX(0.0f);

            isAfterSkip = true;
            MainPanel.FindChild("Button/Label").GetComponent<UILabel>().text = "戻る";
        }
    }

    public void InitWin() {
        MainPanel.FindChild("Lose").SetActive(false);
        MainPanel.FindChild("Selection1/PointTitle").GetComponent<UILabel>().text = "昇格ポイント";
        MainPanel.FindChild("Selection1/PointValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetMyRankData().winPoint.ToString() + "[-]ポイント";
        MainPanel.FindChild("Selection1/MedalValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetMyRankData().winMedal.ToString() + "[-]メダル";
        MainPanel.FindChild("Selection1/GoldValue").GetComponent<UILabel>().text = "+[FFFF00]" + MasterArenaBattleRankModel.GetMyRankData().winGold.ToString() + "[-]G";
    }

    public void InitLose() {
        MainPanel.FindChild("Win").SetActive(false);
        MainPanel.FindChild("Selection1/PointTitle").GetComponent<UILabel>().text = "昇格ポイント";
        // A positive value gets a plus sign in yellow; zero or a negative value is red with no
        // plus, and ToString supplies the minus. For example, losePoint -5 gives
        // "[FF0000]-5[-]ポイント" and 3 gives "+[FFFF00]3[-]ポイント"; [RRGGBB]…[-] is NGUI colour markup.
        MainPanel.FindChild("Selection1/PointValue").GetComponent<UILabel>().text = (MasterArenaBattleRankModel.GetMyRankData().losePoint > 0 ? "+[FFFF00]" : "[FF0000]") + MasterArenaBattleRankModel.GetMyRankData().losePoint.ToString() + "[-]ポイント";
        MainPanel.FindChild("Selection1/MedalValue").GetComponent<UILabel>().text = (MasterArenaBattleRankModel.GetMyRankData().loseMedal > 0 ? "+[FFFF00]" : "[FF0000]") + MasterArenaBattleRankModel.GetMyRankData().loseMedal.ToString() + "[-]メダル";
        MainPanel.FindChild("Selection1/GoldValue").GetComponent<UILabel>().text = (MasterArenaBattleRankModel.GetMyRankData().loseGold > 0 ? "+[FFFF00]" : "[FF0000]") + MasterArenaBattleRankModel.GetMyRankData().loseGold.ToString() + "[-]G";
    }

    public void Play() {

        foreach (TweenPosition f in gameObject.GetComponentsInChildren<TweenPosition>()) {
            // Only when type is exactly 2 are group-1 tweens held back by about 0.8 s before
            // starting; for other types their delay is left as set in the prefab.
            if(f.tweenGroup == 1 && type == 2) {
                f.delay = 0.79999995f;
            }
            f.Play();
        }

        foreach (TweenScale f in gameObject.GetComponentsInChildren<TweenScale>()) {
            if (f.tweenGroup == 1 && type == 2) {
                f.delay = 0.79999995f;
            }
            f.Play();
        }

        foreach (TweenRotation f in gameObject.GetComponentsInChildren<TweenRotation>()) {
            if (f.tweenGroup == 1 && type == 2) {
                f.delay = 0.79999995f;
            }
            f.Play();
        }
    }

    public void UpdateUI() {
        UpdateBg();
    }

    public void UpdateBg() {
        // Loads the "bg_30" atlas and shows its "main" sprite as the background.
        gameObject.FindChild("Bg").GetComponent<UISprite>().atlas = GameCore.instance.CreateAtlas("bg_30", false).GetComponent<UIAtlas>();
        gameObject.FindChild("Bg").GetComponent<UISprite>().spriteName = "main";
    }
}
