/*
 * Lists the logic states; Offline is the only one and has value 0.
 */
namespace LANRAREL
{
    public enum StateLogic
    {
        Offline
    }
}
