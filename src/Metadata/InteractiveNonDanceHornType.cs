/*
 * Horn kinds for interactive actions; HornGreen is the only one and has value 0.
 */
namespace Metadata
{
    public enum InteractiveNonDanceHornType
    {
        HornGreen
    }
}
