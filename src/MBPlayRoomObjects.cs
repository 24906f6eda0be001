/*
 * Only holds seven editor-assignable scene object fields, each null by default.
 */
using UnityEngine;

internal class MBPlayRoomObjects : MonoBehaviour
{
public GameObject SceneBothEnd = null;
public GameObject SceneDance = null;
public GameObject SceneAeration = null;
public GameObject SceneRest = null;
public GameObject SceneShowTime = null;
public GameObject SceneEnding = null;
public GameObject Default = null;
}
