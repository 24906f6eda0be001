// Stand-in for NGUI's TweenPosition: tweens the local position of its object between two points,
// forward or backward, as far as the game's files use it.
using App;
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from;

    public Vector3 to;

    public float duration = 1f;

    /// <summary>The way the tween last played: Forward runs from 'from' to 'to'.</summary>
    public Direction direction = Direction.Forward;

    float m_Factor;

    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        m_Factor = Mathf.Clamp01(m_Factor + step * (int)direction);
        transform.localPosition = Vector3.Lerp(from, to, m_Factor);
        if ((direction == Direction.Forward && m_Factor >= 1f) || (direction == Direction.Backward && m_Factor <= 0f))
        {
            enabled = false;
        }
    }
}
