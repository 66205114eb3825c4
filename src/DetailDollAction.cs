using UnityEngine;

/// <summary>
/// Adds no behaviour; both methods are empty.
/// </summary>
public class DetailDollAction : UnitDollAction {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
