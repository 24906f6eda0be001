// Placeholders of the players area: each is replaced by its real class and then deleted from this file.
public class BoundsChecker {}
public class FreeMovementMotor {}
public class GameConstants {}
public class GameSession {}
public class InputState {}
public class MBCameraWaiting {}
public class Player { public delegate void ActionCallback(); protected virtual void UpdateMotion(float f){} public virtual void ResetState(){} protected virtual void UpdateLocal(float f){} public virtual float GetWalkingSpeed(){return 0;} public virtual void SetWalkingSpeed(float f){} }
public class PlayerGfxType {}
public class PlayerManager {}
public class PlayerMovement {}
public class RoomJoiner {}
public class Session {}
namespace Data { public class BBBB {} }
