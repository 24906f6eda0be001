// Placeholders of the dance1 area: each is replaced by its real class and then deleted from this file.
public abstract class AutoPlayRules {
  public virtual bool IsActive { get { return false; } }
  public virtual void OnEnter(){} public virtual void OnPress(){} protected virtual void OnRelease(){} protected virtual void OnMiss(){} protected virtual void OnTimeUpdate(App.Quality q){}
  public virtual void OnPause(){} public virtual void OnResume(){} public virtual void OnTick(long t){} public virtual void OnStart(){} public virtual void OnStop(){}
  protected virtual void OnInitialize(){} protected virtual void OnStateChanged(App.Quality q){} protected virtual void OnDispose(){} public virtual bool IsFinished(){return false;} }
namespace App { public class GameClock {} }
public class Conductor {}
public class JudgeWeight {}
namespace App { public class DanceDataManager {} }
namespace App { public class GameData {} }
public class SessionRegistry {}
