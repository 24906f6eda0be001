using System.Collections.Generic;

namespace Inventory
{
	/// <summary>
	/// A table of expected judgement slots: positions holds one entry per judgement the chart asks
	/// for, in ascending order, and counters how many judgements each entry has received.
	/// </summary>
	abstract class PositionTableBase
	{
		protected int[] positions;

		protected int[] counters;

		/// <summary>
		/// Inserts the position in order, after any equal ones.
		/// </summary>
		protected void AddPosition(List<int> list, int position)
		{
			int index = list.Count;
			while (index > 0 && list[index - 1] > position)
			{
				index--;
			}
			list.Insert(index, position);
		}

		/// <summary>
		/// Counts a judgement at the position on its first entry that has none yet; when all of them
		/// have one, the last entry counts it again. A position the table does not hold is ignored.
		/// </summary>
		public void Notify(int position)
		{
			int last = -1;
			for (int i = 0; i < positions.Length; i++)
			{
				if (positions[i] != position)
				{
					continue;
				}
				if (counters[i] == 0)
				{
					counters[i] = 1;
					return;
				}
				last = i;
			}
			if (last >= 0)
			{
				counters[last]++;
			}
		}
	}
}
