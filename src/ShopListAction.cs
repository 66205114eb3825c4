/*
 * A list action whose Start and Update hooks have empty bodies, so it adds nothing to
 * CommonListAction.
 */
using UnityEngine;

public class ShopListAction : CommonListAction
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
