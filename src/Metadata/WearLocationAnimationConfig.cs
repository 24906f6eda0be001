/*
 * Reads three arrays after the base config fields: locations, a jagged array of animation ids, and
 * watch positions, each array carrying its own count.
 */
namespace Metadata
{
    using System.IO;

    [System.Serializable]
    public class WearLocationAnimationConfig : Config
    {
        public int[] locations;
        public int[][] animations;
        public int[] watch_positions;

        protected override void _Load(BinaryReader reader)
        {
            base._Load(reader);
            locations = ReadInt32Array(reader);
            // The outer count comes first, then each row with its own count. For example, the
            // counts 2, then 3 with three ids, then 1 with one id, give one row of three and one
            // row of one.
            animations = new int[reader.ReadInt32()][];
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i] = ReadInt32Array(reader);
            }
            watch_positions = ReadInt32Array(reader);
        }
    }
}
