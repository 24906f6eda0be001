using UnityEngine;

/// <summary>
/// Measure line that follows its chart position on the panel each frame and destroys itself on
/// _Stop; SetPos places it at once.
/// </summary>
class MBVosSectionLine : MonoBehaviour
{
    int _pos;

    void Update()
    {
        float pos;
        if (MBVosPanel.TryGetVisiblePosition(_pos, out pos))
        {
            ExtendedTransform.SetLocalPositionY(transform, pos);
        }
    }

    public void SetPos(int pos)
    {
        _pos = pos;
        Update();
    }

    void _Stop()
    {
        Object.Destroy(gameObject);
    }
}
