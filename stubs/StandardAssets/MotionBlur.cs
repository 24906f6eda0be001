// Stand-in for the Standard Assets MotionBlur image effect: it keeps its settings and draws nothing.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
    public Shader shader;
    public float blurAmount = 0.8f;
}
