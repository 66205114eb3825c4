/// <summary>
/// Holds no state, and both the constructor and Log have empty bodies.
/// </summary>
public class TestC2
{
    public TestC2()
    {

    }

    public void Log()
    {
    }
}
