/// <summary>
/// Plain data holder pairing name and state strings with x and y positions.
/// </summary>
public class Getnameandpos
{
    public Getnameandpos()
    {
    }

    public float xpos;
    public float ypos;
    public string name = string.Empty;
    public string state = string.Empty;
}
