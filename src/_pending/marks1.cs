// Placeholders of the marks1 area: each is replaced by its real class and then deleted from this file.
public class MBStarResource { public class StarVariant{} public enum HitClipBubbleType { a } }
public class mstarUI_button_effect : UnityEngine.MonoBehaviour{}
public class MBStarCountdown1New : UnityEngine.MonoBehaviour {}
namespace Data { public class e { public enum ScoreEvent { a } } }
