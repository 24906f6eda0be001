// Placeholders of the marks2 area: each is replaced by its real class and then deleted from this file.
public class NoteData { public virtual bool IsGuideNeeded(){return false;} public enum NoteLane { g } }
public class PositionTableBase {}
public class r {}
namespace Inventory { public class PrefabPool {} }
public class MBAutoTranslate : UnityEngine.MonoBehaviour {}
public class MBAutoTranslateLongNote : UnityEngine.MonoBehaviour {}
public class MBAutoTranslateLongTouchNote : UnityEngine.MonoBehaviour {}
public class MBAutoTranslateTouchNote : UnityEngine.MonoBehaviour {}
public class MBLongNote : UnityEngine.MonoBehaviour {}
public class MBNoteConnection : UnityEngine.MonoBehaviour {}
