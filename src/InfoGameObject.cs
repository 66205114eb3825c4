/*
 * Component that flags its game object as allowed to be deleted.
 */
using UnityEngine;

public class InfoGameObject : MonoBehaviour {

    // 削除可能か
    public bool possibleDelete;
}
