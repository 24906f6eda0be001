// Placeholders of the items area: each is replaced by its real class and then deleted from this file.
public class ItemKind {}
public class FFFF {}
namespace LANRAREL.Rpcdata { public class PlayerDanceScore{} }
namespace LANRAREL.Rpcdata { public class DanceModeQuestion : LANRAREL.Common.IMarshal, System.ICloneable { public object Clone(){return null;} public LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os){return os;} public LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os){return os;} } }
public interface uuuu{}
namespace UnityEngine.UI { public class Text : UnityEngine.MonoBehaviour {} }
public class PlayerGuideConfig {}
public class tp_BoneLinker : UnityEngine.MonoBehaviour {}
public class MBController_BPM_CreateObject : UnityEngine.MonoBehaviour {}
namespace Chat { public class CharacterView {} }
