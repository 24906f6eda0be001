/*
 * Adds the single career score list root to this game object on Awake.
 */
using MB;
using UnityEngine;

public class UILevelScoreSingleStartScript : MonoBehaviour
{
    void Awake()
    {
        this.gameObject.AddComponent<UIScoreListCareerSingleRoot>();
    }
}
