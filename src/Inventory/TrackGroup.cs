/*
 * Loads ShowTimeMark sections from a stream, linking back-to-back sections in the Right or Extra
 * lanes, and answers which lane covers a time, defaulting to Left. Relayout scans from the current
 * index up to the clock's time.
 */
using System.IO;
using App;

namespace Inventory
{
    public class TrackGroup : ItemGroup
    {
        #region Constructors and Destructors
        public TrackGroup()
        {

        }

        #endregion

        #region Public Methods
        public override ChartMark CreateItem()
        {
            return new ShowTimeMark();
        }

        /**
		 * @brief Read from the stream.
		 * 
		 * @param p
		 */
        public override void Read(BinaryReader p, int v)
        {
            JudgeWeight.ReadWeight(p);
            this.ReadExtra(p, v);
            int ar = p.ReadInt32();
            for (int @as = 0; @as < ar; @as++)
            {
                ChartMark bc = this.CreateItem();
                bc.SetGroup(this);
                bc.Load(p, v);
                // When the previous section ends exactly where this one starts and both are Right
                // or Extra, the previous gets its camera overridden and this one may be skipped;
                // e.g. 0–500 then 500–800.
                if (this.children.Count > 0)
                {
                    ShowTimeMark bi = this.children[this.children.Count - 1] as ShowTimeMark;
                    if (bi.GetGroup() == Lane.Right || bi.GetGroup() == Lane.Extra)
                    {
                        ShowTimeMark br = bc as ShowTimeMark;
                        if (((ChartMark)bi).GetEndPosition() == bc.GetPosition())
                        {
                            if (br.GetGroup() == Lane.Right || br.GetGroup() == Lane.Extra)
                            {
                                bi.SetCameraOverridden(true);
                                br.SetSkipAllowed(true);
                            }
                        }
                    }
                }
                else
                {
                    // With no predecessor, only a section starting at 0 in the Right or Extra lane
                    // becomes skippable.
                    if (bc.GetPosition() == 0)
                    {
                        ShowTimeMark bs = bc as ShowTimeMark;
                        if (bs.GetGroup() == Lane.Right || bs.GetGroup() == Lane.Extra)
                        {
                            bs.SetSkipAllowed(true);
                        }
                    }
                }
                // Appended in stream order without sorting; the binary searches assume the stream
                // is already ordered by position.
                this.children.Add(bc);
            }
        }

        public override void Relayout()
        {
            GameClock p = GameClock.GetInstance();
            int v = p.DeltaTime;
            // Stops at the first section positioned after the clock's DeltaTime.
            for (int ar = this.GetIndex(); ar < this.GetChildren().Count; ar++)
            {
                ShowTimeMark @as = this.GetChildren()[ar] as ShowTimeMark;
                if (v < ((ChartMark)@as).GetPosition())
                {
                    break;
                }
                @as.GetLength();
            }
        }

        /**
        * @brief Judge the appointerd time in where section and 
        *          return the type of transition between the section. 
        */
        public Lane GetOrAdd(int p)
        {
            // Takes the last section starting at or before p; its lane counts only if it isn't
            // auto-started and p lies in [position, end), so for 100–300, p=300 gives Left.
            int v = this.FindFloorIndex(p);
            ShowTimeMark ar = this.ItemAt(v) as ShowTimeMark;
            if (ar != null && !ar.IsAutoStart() && p >= ((ChartMark)ar).GetPosition() && p < ((ChartMark)ar).GetEndPosition())
            {
                return ar.GetGroup();
            }
            return Lane.Left;
        }

        #endregion
    }
}
