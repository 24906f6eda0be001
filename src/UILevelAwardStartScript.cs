/*
 * Adds the stage award score list root to this game object on Awake.
 */
using MB;
using UnityEngine;

public class UILevelAwardStartScript : MonoBehaviour
{
    void Awake()
    {
        this.gameObject.AddComponent<UIScoreListStageAwardRoot>();
    }
}
