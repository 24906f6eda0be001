/// <summary>
/// The dynamic notes' settings for the current song: the score a dynamic note adds.
/// </summary>
public class kkkk
{
    private static readonly kkkk instance = new kkkk();

    public int aqo;

    public static kkkk a()
    {
        return instance;
    }
}
