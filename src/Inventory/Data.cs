/*
 * Wraps one existing enumerator so it can be used wherever an enumerable is expected, and defines
 * a field-only record describing a game room.
 */
namespace Inventory
{
public class EnumerableAdapter<T0>:System.Collections.IEnumerable,System.Collections.Generic.IEnumerable<T0>{
private System.Collections.Generic.IEnumerator<T0> enumerator;
public EnumerableAdapter(System.Collections.Generic.IEnumerator<T0> source){
enumerator=source;
}
/// <summary>
/// Both GetEnumerator methods return the same enumerator passed to the constructor, so a second
/// pass continues from where the first stopped.
/// </summary>
System.Collections.Generic.IEnumerator<T0> System.Collections.Generic.IEnumerable<T0>.GetEnumerator(){
return enumerator;
}
System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator(){
return enumerator;
}
}
public class RoomInfo{
public int MaxPlayers;
public string Title;
public string Name;
public bool IsPrivate;
public string Owner;
public string MapName;
public Metadata.GameMode Mode;
public string Region;
public float TimeLimit;
public int CurrentPlayers;
public int Level;
public int Rounds;
public int Duration;
public int Id;
}
}
