// Stand-in of the community SDK's entry (its name is the SDK's own spelling): a service that is
// not rebuilt. Open logs the call and counts it; nothing is shown.
using UnityEngine;

public static class LobiOffcialCommunity
{
    public static int opened;

    public static void Open()
    {
        opened++;
        Debug.Log("LobiOffcialCommunity.Open");
    }
}
