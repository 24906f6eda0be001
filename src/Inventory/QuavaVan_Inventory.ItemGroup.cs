using System;
using System.Collections.Generic;
using System.IO;
using App;

namespace Inventory
{
    /// <summary>
    /// The attribute names "Item" as the default member, so a language that honours it treats an
    /// "Item" member as the indexer.
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    public abstract class ItemGroup : IDisposable, System.Collections.IEnumerable, IEnumerable<ChartMark>
    {
        #region Fields
        private UnityEngine.Rect bounds;

        private bool active;

        private int depth;

        private string label;

        private int index;

        private ItemKind kind;

        /// <summary>
        /// Kept sorted by ChartMark position. The binary searches below rely on this, and Read
        /// appends in stream order, so the stream must already be in order.
        /// </summary>
        protected List<ChartMark> children = new List<ChartMark>();

        #endregion

        #region Constructors and Destructors
        public ItemGroup()
        {
            // Every group starts active, and only subclasses can change that through the protected
            // setter.
            this.SetActive(true);
        }

        #endregion

        #region Explicit Interface Methods
        /**
         * @brief Returns an enumerator that iterates through the collection.
         * @return An enumerator that can be used to iterate through the collection.
         */
        IEnumerator<ChartMark> System.Collections.Generic.IEnumerable<ChartMark>.GetEnumerator()
        {
            return this.children.GetEnumerator();
        }

        /**
         * @brief Returns an enumerator that iterates through a collection.
         * @return An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
         */
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.children.GetEnumerator();
        }

        #endregion

        #region Public Methods
        public virtual void Relayout()
        {
        }

        /**
         * @brief Dispose this resource.
         */
        public virtual void Dispose()
        {
            // Resetting the index first leaves the play cursor at the start, so stepping can run
            // again after the group is refilled.
            this.SetIndex(0);
            // Each mark is disposed before the list is cleared, so no mark outlives its group's
            // ownership.
            this.children.ForEach(delegate(ChartMark p)
				{
					p.Dispose();
				});
            this.children.Clear();
        }

        /**
         * @brief Create a group of the appointed kind.
         * 
         * @param p
         */
        public static ItemGroup Create(ItemKind p, int v)
        {
            ItemGroup ar = null;
            // Kinds without a case here leave ar null, and the caller gets null with no depth set.
            switch (p)
            {
                case ItemKind.g:
                    ar = new ListGroup();
                    ar.SetKind(ItemKind.g);
                    break;
                case ItemKind.h:
                    ar = new MarkTrack();
                    ar.SetKind(ItemKind.h);
                    break;
                case ItemKind.i:
                    ar = new TreeGroup();
                    ar.SetKind(ItemKind.i);
                    break;
                case ItemKind.j:
                    ar = new TrackGroup();
                    ar.SetKind(ItemKind.j);
                    break;
                case ItemKind.Score:
                    ar = new KeyLaneTrack();
                    ar.SetKind(ItemKind.Score);
                    break;
            }
            if (ar != null)
            {
                ar.SetDepth(v);
            }
            return ar;
        }

        /**
         * @brief Get the element of the appointed offset.
         * 
         * @param p
         */
        public ChartMark GetOrAdd(int p)
        {
            // A non-negative result is an exact match on position. A negative result is the
            // bitwise complement of the insertion point.
            int v = ExtendedBinarySearch.BinarySearch<ChartMark>(this.children, p, (ChartMark ar) => ar.GetPosition());
            if (v >= 0)
            {
                return this.children[v];
            }
            // A new mark is bound to this group and positioned before it is added, and Sort
            // restores the order that later searches need.
            ChartMark @as = this.CreateItem();
            @as.SetGroup(this);
            @as.SetPosition(p);
            this.children.Add(@as);
            this.children.Sort();
            return @as;
        }

        /**
         * @brief Delete a element of the appointed offset.
         * 
         * @param p
         */
        public void RemoveKey(int p)
        {
            // Only an exact position match is removed. A position with no mark leaves the list
            // unchanged.
            int v = ExtendedBinarySearch.BinarySearch<ChartMark>(this.children, p, (ChartMark ar) => ar.GetPosition());
            if (v >= 0)
            {
                ChartMark @as = this.children[v];
                @as.Dispose();
                this.children.RemoveAt(v);
            }
        }

        /**
         * @brief Read from the stream.
         * 
         * @param p
         */
        public virtual void Read(BinaryReader p, int v)
        {
            // A leading field is consumed here, then any subclass fields, then an Int32 count
            // followed by that many marks.
            JudgeWeight.ReadWeight(p);
            this.ReadExtra(p, v);
            int ar = p.ReadInt32();
            for (int @as = 0; @as < ar; @as++)
            {
                ChartMark bc = this.CreateItem();
                bc.SetGroup(this);
                bc.Load(p, v);
                this.children.Add(bc);
            }
        }

        /**
         * @brief Save.
         * 
         * @param p
         */
        public void Write(BinaryWriter p)
        {
            if (this is MarkTrack)
            {
                return;
            }
            // Writes an Int32 zero where Read consumes a leading field, then the count and each
            // mark. ReadExtra data is never written back.
            p.Write(0);
            p.Write(this.children.Count);
            IEnumerator<ChartMark> ar = this.children.GetEnumerator();
            while (ar.MoveNext())
            {
                ChartMark @as = ar.Current;
                @as.Save(p);
            }
        }

        /**
         * @brief Get the start time of the first element.
         * 
         * @return
         */
        public int FirstKey()
        {
            if (this.children.Count > 0)
            {
                ChartMark p = this.children[0];
                return p.GetPosition();
            }
            // An empty group reports int.MaxValue, so it sorts after any real start time.
            return 2147483647;
        }

        /**
         * @brief Incoming a new frame.
         */
        public void Advance()
        {
            // The index moves before OnStep and Activate run, so both see the new current mark.
            // Stepping past the end leaves Current returning null.
            this.SetIndex(this.GetIndex() + 1);
            this.OnStep();
            ChartMark p = this.Current();
            if (p != null)
            {
                p.Activate();
            }
        }

        /**
         * @brief Get the index of the element of the appointed time before.
         * 
         * @param p
         */
        public int FindFloorIndex(int p)
        {
            int v = ExtendedBinarySearch.BinarySearch<ChartMark>(this.children, p, (ChartMark ar) => ar.GetPosition());
            if (v < 0)
            {
                // With no exact match, this gives the last mark before p. For positions [0, 100,
                // 200] and p = 150, the complement gives 2, so the result is 1. When p is before
                // every mark, the result is -1.
                v = ~v - 1;
            }
            return v;
        }

        /**
         * @brief Get the index of the element of the appointed time after.
         * 
         * @param p
         */
        public int FindCeilIndex(int p)
        {
            int v = ExtendedBinarySearch.BinarySearch<ChartMark>(this.children, p, (ChartMark ar) => ar.GetPosition());
            if (v < 0)
            {
                // With no exact match, this gives the first mark after p. It equals Count when p
                // is past every mark, and ItemAt then returns null.
                v = ~v;
            }
            return v;
        }

        /**
         * @brief Get the element of the appointed time before.
         * 
         * @param p
         */
        public ChartMark GetFloor(int p)
        {
            return this.ItemAt(this.FindFloorIndex(p));
        }

        /**
         * @brief Get the element of the appointed time after.
         * 
         * @param p
         */
        public ChartMark GetCeil(int p)
        {
            return this.ItemAt(this.FindCeilIndex(p));
        }

        /**
         * @brief Get the element of the appointed index.
         * 
         * @param p
         */
        public ChartMark ItemAt(int p)
        {
            // Any index out of range, including -1 from FindFloorIndex, yields null instead of
            // throwing.
            if (p >= 0 && p < this.children.Count)
            {
                ChartMark v = this.children[p];
                return v;
            }
            return null;
        }

        /**
         * @brief Get the current frame element.
         * 
         * @return
         */
        public ChartMark Current()
        {
            // Only the upper bound is checked. The index is changed only by Dispose and Advance,
            // so it never goes below zero.
            if (this.GetIndex() < this.children.Count)
            {
                return this.children[this.GetIndex()];
            }
            return null;
        }

        /**
         * @brief Get the bounds.
         * 
         * @return
         */
        public UnityEngine.Rect GetBounds()
        {
            return this.bounds;
        }

        /**
         * @brief Set the bounds.
         * 
         * @param p
         */
        public void SetBounds(UnityEngine.Rect p)
        {
            this.bounds = p;
        }
        #endregion

        public abstract ChartMark CreateItem();


        protected virtual void ReadExtra(BinaryReader p, int v)
        {

        }

        protected virtual void OnStep()
        {
        }

        /**
		 * @brief Get whether the group is active.
		 * @return True if the group is active.
		 */
        public bool IsActive()
        {
            return this.active;
        }

        /**
		 * @brief Set whether the group is active.
		 * @param p A boolean value(true or false).
		 */
        protected void SetActive(bool p)
        {
            this.active = p;
        }

        /**
         * @brief Get the depth.
         * @return The depth.
         */
        public int GetDepth()
        {
            return this.depth;
        }

        /**
         * @brief Set the depth.
         * @param p The depth to set.
         */
        public void SetDepth(int p)
        {
            this.depth = p;
        }

        /**
         * @brief Get the label.
         * @return The label.
         */
        public string GetLabel()
        {
            return this.label;
        }

        /**
         * @brief Set the label.
         * @param p The label to set.
         */
        protected void SetLabel(string p)
        {
            this.label = p;
        }

        /**
         * @brief Get the index of the resource element in the current frame.
         * @return That index is the current frame.
         */
        public int GetIndex()
        {
            return this.index;
        }

        /**
         * @brief Set the Index of the resource element of the current frame.
         * @param That index is the current frame.
         */
        private void SetIndex(int p)
        {
            this.index = p;
        }

        /**
         * @brief Get the kind of the group.
         * 
         * @return the enum value of the kind.
         */
        public ItemKind GetKind()
        {
            return this.kind;
        }

        /**
         * @brief Set the kind of the group.
         * 
         * @param p the enum value of the kind.
         */
        protected void SetKind(ItemKind p)
        {
            this.kind = p;
        }

        /**
         * @brief Get the list of the elements.
         * 
         * @return The list of the elements.
         */
        public List<ChartMark> GetChildren()
        {
            // Returns the live list rather than a copy. Callers that add to it must keep it sorted
            // by position.
            return this.children;
        }
    }
}
