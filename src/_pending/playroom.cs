// Placeholders of the playroom area: each is replaced by its real class and then deleted from this file.
namespace Metadata { public class GfxLevelSetting{} }
public class MBPlayRoomAudioClips : UnityEngine.MonoBehaviour {}
public class UIPlayRoomAnswer {}
namespace App { public class NNNN {} }
namespace App { public class aaaa {} }
namespace App { public class KSKillUI {} }
namespace Metadata { public class Scene {} }
namespace UnityEngine { public class AudioSource : Behaviour {} }
public class MirrorReflection {}
public class MBConsole : UnityEngine.MonoBehaviour {}
namespace Inventory { public class O {} }
