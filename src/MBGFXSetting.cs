/*
 * Switches scene objects on and off by graphics level 0 to 3, using a static instance set in Awake
 * and cleared in OnDestroy. EnableAll turns on every group up to the given level and turns off the
 * groups above it.
 */
using UnityEngine;


internal class MBGFXSetting : MonoBehaviour
{
public GameObject[] level0GameObjects = null;
public GameObject[] level1GameObjects = null;
public GameObject[] level2GameObjects = null;
public GameObject[] level3GameObjects = null;

private void Awake()
{
Instance = this;
}

private void OnDestroy()
{
Instance = null;
}
public static void EnableAll( int level )
{
// Level 1, for example, enables groups 1 and 0, then disables groups 2 and 3.
for( int i = level; i >= 0; --i )
{
_EnableGFX( i );
}

_DisableAll( level + 1 );

// Runs after _DisableAll, whose own MBObjectDisplayLevel.DisableAll call starts at level + 1.
MBObjectDisplayLevel.EnableAll( level );
}

public static void _DisableAll( int level )
{
for( int i = level; i < 4; ++i )
{
_DisableGFX( i );
}
MBObjectDisplayLevel.DisableAll( level );
}

private static void _EnableGFX( int level )
{
GameObject[] gfx = _GetGFX( level );

if( gfx == null )
return;

foreach( GameObject go in gfx )
{
if( null != go && !ExtendedGameObject.GetActive( go ) )
{
ExtendedGameObject.SetActiveDeeply( go, true );

}
}
}

private static void _DisableGFX( int level )
{
GameObject[] gfx = _GetGFX( level );

if (gfx == null)
    return;

foreach (GameObject go in gfx)
{
    if (null != go && ExtendedGameObject.GetActive(go))
    {
        ExtendedGameObject.SetActiveDeeply(go, false);
    }
}
}

private static GameObject[] _GetGFX( int level )
{
// Without a live instance nothing is toggled, though MBObjectDisplayLevel is still called.
if( null == Instance )
return null;

GameObject[] gfx = null;

switch( level )
{
case 0:
gfx = Instance.level0GameObjects;
break;
case 1:
gfx = Instance.level1GameObjects;
break;
case 2:
gfx = Instance.level2GameObjects;
break;
case 3:
gfx = Instance.level3GameObjects;
break;
// Levels outside 0 to 3 give null and are skipped.
default:
break;
}

return gfx;
}


private static MBGFXSetting Instance { get; set; }
}
