using UnityEngine;
using Inventory;

/// <summary>
/// Note marker that follows its note's panel position each frame and destroys itself on _Stop.
/// </summary>
class MBVosMarkHitOnce : MonoBehaviour
{
    void _SetMark(JudgeNote mark)
    {
        Mark = mark;
        // Places the marker at once, so it does not show a frame at the prefab's position.
        Update();
    }

    void Update()
    {
        if (Mark == null)
        {
            return;
        }
        float pos;
        if (MBVosPanel.TryGetVisiblePosition(((ChartMark)Mark).GetPosition(), out pos))
        {
            ExtendedTransform.SetLocalPositionY(transform, pos);
        }
    }

    public JudgeNote Mark { private set; get; }

    void _Stop()
    {
        Object.Destroy(gameObject);
    }
}
