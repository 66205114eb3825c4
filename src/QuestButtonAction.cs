/*
 * Creates a quest button from the "World/ButtonQuest" part; Generate only attaches the component,
 * so Setting must be called separately to store the quest model.
 */
using UnityEngine;

public class QuestButtonAction : CommonAction {

				MasterQuestModel masterQuest;

				public static GameObject Generate (GameObject parent)
				{
								GameObject thisObject = GameView.CreateParts ("World/ButtonQuest", parent);
								thisObject.AddComponent<QuestButtonAction> ();
								return thisObject;
				}

				public void Setting (MasterQuestModel masterQuest)
				{
								this.masterQuest = masterQuest;
				}

				public void UpdateUI ()
				{

				}

				public void Action ()
				{

				}
}
