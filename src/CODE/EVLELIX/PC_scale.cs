/// <summary>
/// Holds a public ScaleTo value; its Awake does nothing with it.
/// </summary>
public class PC_scale : UnityEngine.MonoBehaviour
{
    public float ScaleTo;
    void Awake()
    {
    }
}
