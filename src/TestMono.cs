using UnityEngine;

/// <summary>
/// Behaviour with empty Start and Update.
/// </summary>
public class TestMono : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}

public class TestP
{
    public TestP()
    {

    }

    public void Log()
    {
    }
}
