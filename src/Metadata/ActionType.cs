/*
 * Action kinds read from metadata as ints: Instant is 0, Persist 1 and Move 2.
 */
namespace Metadata
{
    public enum ActionType
    {
        Instant,
        Persist,
        Move
    }
}
