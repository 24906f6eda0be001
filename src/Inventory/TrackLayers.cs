/*
 * Holds, for each of ten item kinds, a list of item groups read from a stream, and looks them up
 * by kind.
 */
using System.Collections.Generic;
using System.IO;
using App;

namespace Inventory
{
    internal class TrackLayers
    {
        public static int GetKindCount()
        {
            return 10;
        }

        /// <summary>
        /// Indexed by kind; a slot is null when its kind wasn't read or had no groups.
        /// </summary>
        private List<ItemGroup>[] layers;

        public TrackLayers()
        {
            this.layers = new List<ItemGroup>[GetKindCount()];
        }

        public void Load(BinaryReader reader, int version)
        {
            // The number of kinds read depends on version: 9 from version 8 on, 8 at version 7,
            // and 7 below that. Slot 9 is never read here, and slots past the count keep their
            // earlier contents.
            int num = 9;
            bool flag = version < 8;
            if (flag)
            {
                num = 8;
                bool flag2 = version < 7;
                if (flag2)
                {
                    num = 7;
                }
            }
            for (int i = 0; i < num; i++)
            {
                this.layers[i] = null;
                int num2 = reader.ReadInt32();
                bool flag3 = num2 > 0;
                if (flag3)
                {
                    this.layers[i] = new List<ItemGroup>(num2);
                    for (int j = 0; j < num2; j++)
                    {
                        // When Create returns null for a kind and index, the entry is skipped and
                        // none of its bytes are read.
                        ItemGroup group = ItemGroup.Create((ItemKind)i, j);
                        bool flag4 = group != null;
                        if (flag4)
                        {
                            this.layers[i].Add(group);
                            group.Read(reader, version);
                        }
                    }
                }
            }
        }

        public List<ItemGroup> GetTracks(ItemKind track)
        {
            // Returns null for a kind with no groups; a kind outside 0–9 throws.
            return this.layers[(int)track];
        }
    }
}
