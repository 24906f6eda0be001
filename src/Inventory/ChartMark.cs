/*
 * Base for timed chart marks: a position and a length in clock ticks, plus the item group that
 * holds the mark. Load and Save handle position, then length, then pass the stream to LoadExtra or
 * SaveExtra, so a subclass appends its own fields after the base ones and must read them in the
 * order it writes them. Marks sort by position through CompareTo.
 */
using System;
using System.IO;

namespace Inventory
{
    /// <summary>
    /// Several subclasses hide GetPosition, GetLength, GetGroup, GetEndPosition or IsLong with new
    /// members. Calls made inside this class, or through a ChartMark-typed reference, still reach
    /// these base versions.
    /// </summary>
    public abstract class ChartMark : IDisposable, IComparable<ChartMark>
    {
        private const int MinLength = 1;

        private ItemGroup group;

        private int position;

        private int length = 1;

        protected ChartMark()
        {
        }

        protected virtual void LoadExtra(BinaryReader reader, int version)
        {
        }

        protected virtual void SaveExtra(BinaryWriter writer)
        {
        }

        public virtual void Activate()
        {
        }

        public virtual void Dispose()
        {
        }

        public int CompareTo(ChartMark other)
        {
            int result;
            // A null other sorts first, because any mark compares greater than null. Equal
            // positions give 0 whatever the lengths.
            if (other == null)
            {
                result = 1;
            }
            else
            {
                result = this.GetPosition().CompareTo(other.GetPosition());
            }
            return result;
        }

        public void Load(BinaryReader reader, int version)
        {
            this.SetPosition(reader.ReadInt32());
            this.SetLength(reader.ReadInt32());
            this.LoadExtra(reader, version);
        }

        public void Save(BinaryWriter writer)
        {
            writer.Write(this.GetPosition());
            writer.Write(this.GetLength());
            this.SaveExtra(writer);
        }

        public override string ToString()
        {
            return string.Format("(MarkPos({0}) + Length({1}) = {2}, beatLength={3})", new object[]
            {
                this.GetPosition().ToString(),
                this.GetLength().ToString(),
                (this.GetPosition() + this.GetLength()).ToString(),
                (this.GetLength() / App.GameClock.TicksPerBeat).ToString()
            });
        }

        public int GetLength()
        {
            return this.length;
        }

        public void SetLength(int value)
        {
            // Lengths below 1 are raised to 1, so SetLength(0) and SetLength(-5) both store 1 and
            // a mark spans at least one tick.
            this.length = Math.Max(1, value);
        }

        public ItemGroup GetGroup()
        {
            return this.group;
        }

        public void SetGroup(ItemGroup value)
        {
            this.group = value;
        }

        public int GetPosition()
        {
            return this.position;
        }

        public void SetPosition(int value)
        {
            this.position = value;
        }

        public int GetEndPosition()
        {
            return this.GetPosition() + this.GetLength();
        }

        public bool IsLong()
        {
            // A length of 4 or more counts as long; a length of 3 does not.
            return this.GetLength() > 3;
        }
    }
}
