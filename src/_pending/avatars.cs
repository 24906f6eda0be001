// Placeholders of the avatars area: each is replaced by its real class and then deleted from this file.
public class ActionState {}
public class ActionStateKind {}
namespace UnityEngine { public class BoxCollider : Collider{} }
namespace UnityEngine { public class ForceMode {} }
public class GUIText {}
namespace UnityEngine { public class LayerMask {} }
public class Physics {}
public class Ray {}
namespace UnityEngine { public class RaycastHit {} }
public class Rect {}
public class Touch {}
public class TouchPhase {}
public class WaitingRoomController : Data.UIControllerBase { public WaitingRoomController(string n):base(n){} public WaitingRoomController():base(""){} }
