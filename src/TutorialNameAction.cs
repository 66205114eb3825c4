/*
 * Backs the tutorial naming panel. Create keeps a single instance, Init wires the OK button, and
 * the public Window lets the guide dialog reveal this panel once its point-1 lines finish.
 */
using UnityEngine;

public class TutorialNameAction : CommonAction {

	public static TutorialNameAction instance = null;

	public static GameObject Create(GameObject parent, int depth){
		DestroyImmediate(instance);
		GameObject g = GameView.CreatePanel("Tutorial/Name", parent, depth);
		instance = g.AddComponent<TutorialNameAction>();
		g.GetComponent<TutorialNameAction>().Init();
		g.GetComponent<TutorialNameAction>().UpdateUI();
		return g;
	}

	public GameObject Window {
		get{
			return CustomGameObject.FindChild(gameObject, "Window");
		}
	}

	GameObject InputObject {
		get{
			return CustomGameObject.FindChild(Window, "Input");
		}
	}
	
	public void Init(){
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Buttons/ButtonOK"), ActionDecide);
	}
	
	public void UpdateUI(){
	}

	void ActionDecide(){
		// While GameValue.tempString equals string.Empty the tap does nothing; otherwise the name
		// confirmation coroutine starts on GameCore.
		if(GameValue.tempString == string.Empty){
			return;
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().NameConfirm());
	}
}
