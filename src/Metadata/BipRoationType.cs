/*
 * Rotation kinds as they stand, valued None 0, Reverse 1 and Left 2.
 */
namespace Metadata
{
    public enum BipRoationType
    {
        None,
        Reverse,
        Left
    }
}
