/*
 * Shows a tutorial guide dialog whose lines depend on the player's tutorial point, advancing one
 * line per OK tap. Init fills texts for the point, UpdateUI shows texts[index], and ActionDecide
 * steps index forward. When the lines run out the dialog destroys itself, first revealing the
 * naming window at point 1 or starting the tutorial end sequence at point 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialGuideAction : CommonAction {

	// ガイドを出す段階（UserModel.tutorialPoint の値）
	public static class Phase {
		public const int ModalPhase1MoveDungeon = 6;
		public const int RimuruPhase3MoveQuest = 8;
	}

	/// <summary>
	/// Holds the lines for the current point. [RRGGBB]…[-] spans are NGUI color markup, and \n
	/// breaks lines in the label.
	/// </summary>
	List<string> texts = new List<string>();
	int index;
	
	/// <summary>
	/// There is no static instance here, so each Create adds a new dialog without removing an
	/// earlier one.
	/// </summary>
	public static GameObject Create(GameObject parent, int depth){
		GameObject g = GameView.CreatePanel("Tutorial/Guide", parent, depth);
		g.AddComponent<TutorialGuideAction>();
		g.GetComponent<TutorialGuideAction>().Init();
		g.GetComponent<TutorialGuideAction>().UpdateUI();
		return g;
	}
	
	public void Init(){
		int point = UserModel.myUser.tutorialPoint;
		if(point == 1){
			texts.Add("ようこそクロスモンスターズの世界へ！");
			texts.Add("この世界には強い人間や魔物が\nたくさんいるのよ");
			texts.Add("冒険者はみんな、\nどこかの戦士団に所属しているものよ");
			texts.Add("さて、これからあなたが作る戦士団の\n名前を決めましょうか");
		} else if(point == 2){
			texts.Add("はぁい、そこのご一行さん");
			texts.Add("見たところ、\nできたばかりの初心者戦士団の人たちね？");
			texts.Add("私はダークナイトのアンナ、よろしくね");
			texts.Add("世界にはたくさんの戦士団があるの\n私ももちろん、戦士団に所属しているわよ");
			texts.Add("多くの戦士団は冒険して腕を磨き、\n闘技場で最強を示すために暴れているわね");
			texts.Add("まずあなた達は強くなるために\nクエストで鍛えないとね");
			texts.Add("せっかくだし行ってみる？\n私がついていってあげるわ");
			texts.Add("[FFFF00]ホーム画面[-]の[FFFF00]\nノーマルクエスト[-]をタップしてね");
		} else if(point == 3){
			texts.Add("ここでは冒険するワールドを選択するわ");
			texts.Add("新しいワールドに冒険したい場合は、\nワールドにあるダンジョンを\n[FFFF00]全て[-]クリアする必要があるの");
			// Points 3 and 4 look up world 101 and dungeon 1011 in master data and put their names
			// into the last line.
			MasterWorldModel world = MasterWorldModel.Find(x=>x.id == 101);
			texts.Add("まずは[FF0000]" + world.name + "[-]へ\n行きましょ");
		} else if(point == 4){
			texts.Add("さぁ、ダンジョンを選択するわよ！");
			MasterDungeonModel dungeon = MasterDungeonModel.Find(x=>x.id == 1011);
			texts.Add("[FF0000]" + dungeon.name + "[-]へ\n行きましょ");
		} else if(point == 5){
			texts.Add("ダンジョンへ行く時は助っ人を\n1人連れて行けるの");
			texts.Add("最強でかわいい系ダークナイトの私が\nついているから安心しなさい！");
		} else if(point == 6){
			texts.Add("とうとうダンジョンへ来たわね！\nワクワクするわ！");
			texts.Add("まず、右下で跳ねているアイコンを\nタップして、魔物に挑むわよ！");
		} else if(point == 7){
			// Point 7 covers two battle moments, with GameBattle.isTutorial2 checked before
			// isTutorial3.
			if(GameBattle.isTutorial2){
				texts.Add("ゴブタンが出てきたわね！");
				texts.Add("まずあなた達のお手並みを拝見したいわ\n左のゴブタンから倒してみようか");
				texts.Add("相手をタップすると\n狙う相手を選択することができるわ");
				texts.Add("狙いを決めたら、\nあなたのスキル[FFFF00]「二連斬」[-]を\nお見舞いしてやりなさい！");
			} else if(GameBattle.isTutorial3){
				texts.Add("一匹倒したわね！");
				texts.Add("じゃあもう1匹もスキルで倒しましょうか");
				texts.Add("魔法使いの[FFFF00]「エクス」[-]は強力よ\nさ、使ってみて");
			}
		} else if(point == 8){
			texts.Add("なかなかやるじゃない！");
			texts.Add("特技は強力な攻撃をしたり\n回復したりすることができるわ");
			texts.Add("ただ使用回数に限りがあるわ\nMPを消費して特技を使うからよ");
			texts.Add("MPは道具や戦闘中に\n[FFFF00]チャージ[-]すると回復できるわよ");
			texts.Add("次はいよいよボスのお出ましよ\n");
			texts.Add("自分で考えて戦ってみなさい\n私も今回は戦いに参加するわよ");
			texts.Add("せっかくだし、強いってことが\nどういうものか、見せてあげるわ");
		} else if(point == 10){
			texts.Add("なかなかいい筋してるじゃない");
			texts.Add("さて、私とはここでお別れよ\n");
			texts.Add("何かの縁だし、このチケットをあなたに\nあげるわ");
			texts.Add("そのチケットは好きな仲間が出るまで\n召喚をやり直すことができる代物よ");
			texts.Add("下部の[FFFF00]召喚[-]からチケットを\n選択すれば使えるわ");
			texts.Add("え、私を仲間にしたい？\nダメダメ、もう戦士団に所属しているもの\n");
			texts.Add("私みたいに強い人間を仲間にしたいなら\n闘技場でメダルを集めるといいわよ\n");
			texts.Add("集めたメダルで強力な人間を仲間に\nすることができるわ\n");
			texts.Add("あと強くなるにはちゃんと鍛えないと\nいけないわ\n");
			texts.Add("強さはただ魔物と戦って鍛えるだけ\nじゃなく、装備にも気を配りなさい\n案外バカにはできないわよ");
			texts.Add("あなた達が強くなることを期待するわ\nせいぜい頑張りなさい\n");
			texts.Add("私たちの戦士団も闘技所に\n参加しているの");
			texts.Add("そこでいつか会えるといいわね！\n別にまた会いたいってわけじゃ\nないわよ？");
			texts.Add("それじゃ頑張ってね");
		} else {
			// Points without a case, such as 9, return here before the OK button is wired.
			return;
		}
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Window/Buttons/ButtonOK"), ActionDecide);
	}
	
	public void UpdateUI(){
		CustomGameObject.FindChild(gameObject, "Window/Detail").GetComponent<UILabel>().text = texts[index];
	}
	
	void ActionDecide(){
		index++;
		if(index < texts.Count){
			UpdateUI();
		} else {
			if(tutorialPoint == 1){
				// TutorialNameAction.instance must already exist, since its Window is shown before
				// this dialog is destroyed.
				TutorialNameAction.instance.Window.SetActive(true);
				Destroy(gameObject);
			} else if(tutorialPoint == 10){
				// End runs on GameCore, so destroying this dialog on the next line does not stop
				// it.
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().End());
				Destroy(gameObject);
			} else {
				Destroy(gameObject);
			}
		}
	}
}
