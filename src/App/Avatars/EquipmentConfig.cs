/*
 * Holds fixed equipment rules as static data. It provides a predicate and bit tests over small
 * integer values, a table from one numeric equipment type to a list of others with a separate
 * priority list, and a per-type scale read from configuration. The static constructor builds the
 * table and list once; the scale lookup loads the configuration on first use and caches each type
 * it finds.
 */
using System.Collections.Generic;
using GCommon;
using LANRAREL;
using Metadata;
using UnityEngine;
using Data;

namespace App.Avatars
{
	// 穿戴规则
	static class BodySlotRules
	{
		/// <summary>
		/// True only for 0, 4, 6 and 7; values above 7 or below 0 are rejected before the
		/// membership test.
		/// </summary>
		public static bool IsValidSlot(int i)
		{
			if(i > 7)
			{
				return false;
			}
			if(i < 0)
			{
				return false;
			}
			if (i == 0 || i == 4 || i == 6 || i == 7)
			{
				return true;
			}
			return false;
		}

		public static bool IsPositive(int i)
		{
			return i > 0;
		}

		/// <summary>
		/// Bit tests on the raw value; for 6, HasBitFour and HasBitTwo are true and HasBitOne is
		/// false.
		/// </summary>
		public static bool HasBitFour(int i)
		{
			return (i & 4) > 0;
		}

		public static bool HasBitTwo(int i)
		{
			return (i & 2) > 0;
		}

		public static bool HasBitOne(int i)
		{
			return (i & 1) > 0;
		}
	}

    static class SlotCompatibility
    {
		/// <summary>
		/// After the static constructor, keys 0 to 100 each hold a list, empty unless set below;
		/// indexing a key outside that range throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<int, List<int>> CompatibleSlots = new Dictionary<int, List<int>>();
		public static List<int> PrioritySlots = new List<int>();

		static SlotCompatibility()
		{
			#region ProcessEquipExcludes
			CompatibleSlots = new Dictionary<int, List<int>>();
			PrioritySlots = new List<int>();

		    // Every key first gets an empty list so lookups for unlisted types succeed; the
		    // assignments below replace whole lists.
		    for (int i = 0; i < 101; i++)
		    {
		        CompatibleSlots.Add(i, new List<int>());
		    }

			List<int> equipTypeList = new List<int>();
			equipTypeList.Add(2);
			equipTypeList.Add(3);
			equipTypeList.Add(4);
			equipTypeList.Add(7);
			equipTypeList.Add(8);
			equipTypeList.Add(6);
			equipTypeList.Add(33);
			equipTypeList.Add(34);
			CompatibleSlots[6] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(2);
			equipTypeList.Add(3);
			equipTypeList.Add(7);
			equipTypeList.Add(8);
			equipTypeList.Add(6);
			equipTypeList.Add(33);
			equipTypeList.Add(34);
			CompatibleSlots[7] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(3);
			equipTypeList.Add(4);
			equipTypeList.Add(7);
			equipTypeList.Add(8);
			equipTypeList.Add(6);
			equipTypeList.Add(33);
			equipTypeList.Add(34);
			CompatibleSlots[8] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(1);
			CompatibleSlots[1] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(5);
			equipTypeList.Add(33);
			equipTypeList.Add(34);
			CompatibleSlots[5] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(2);
			equipTypeList.Add(7);
			equipTypeList.Add(6);
			equipTypeList.Add(33);
			CompatibleSlots[2] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(3);
			equipTypeList.Add(7);
			equipTypeList.Add(8);
			equipTypeList.Add(6);
			equipTypeList.Add(33);
			equipTypeList.Add(34);
			CompatibleSlots[3] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(4);
			equipTypeList.Add(8);
			equipTypeList.Add(6);
			equipTypeList.Add(33);
			equipTypeList.Add(34);
			CompatibleSlots[4] = equipTypeList;
	
			// The lists for 33 and 34 differ only in that 33's also contains 2.
			equipTypeList = new List<int>();
			equipTypeList.Add(33);
			equipTypeList.Add(4);
			equipTypeList.Add(8);
			equipTypeList.Add(3);
			equipTypeList.Add(7);
			equipTypeList.Add(5);
			equipTypeList.Add(2);
			equipTypeList.Add(34);
			equipTypeList.Add(6);
			CompatibleSlots[33] = equipTypeList;
	
			equipTypeList = new List<int>();
			equipTypeList.Add(33);
			equipTypeList.Add(4);
			equipTypeList.Add(8);
			equipTypeList.Add(3);
			equipTypeList.Add(7);
			equipTypeList.Add(5);
			equipTypeList.Add(34);
			equipTypeList.Add(6);
			CompatibleSlots[34] = equipTypeList;
			#endregion

			PrioritySlots.Add(2);
			PrioritySlots.Add(1);
			PrioritySlots.Add(3);
			PrioritySlots.Add(4);
			PrioritySlots.Add(5);
		}
	}

	static class EquipScaleLookup
	{
		private static Metadata.EquipScales equipScales = null;
		
		private static Dictionary<int, Metadata.EquipScale> equipScaleCache = new Dictionary<int, Metadata.EquipScale>();

		/// <summary>
		/// Returns a uniform 0.07 scale when the configuration is missing or has no entry for id. A
		/// missing configuration is loaded again on the next call, and ids without an entry are
		/// rescanned each time because only hits are cached.
		/// </summary>
		public static UnityEngine.Vector3 GetScale(int id)
		{
			if(equipScales == null)
			{
				equipScales = Metadata.Config.Item<Metadata.EquipScales>();
				if(equipScales == null)
				{
					return new UnityEngine.Vector3(0.07f, 0.07f, 0.07f); 
				}
			}

			Metadata.EquipScale equip = null;
			equipScaleCache.TryGetValue(id, out equip);
			if(equip == null)
			{
				// The first entry whose type equals id wins; later entries with the same type are
				// ignored.
				foreach(Metadata.EquipScale e in equipScales.scales)
				{
					if(id != e.type)
					{
						continue;
					}
					equip = e;
					equipScaleCache.Add(id, e);
					break;
				}
			}

			if(equip == null)
			{
				return new UnityEngine.Vector3(0.07f, 0.07f, 0.07f); 
			}

			return new UnityEngine.Vector3(equip.scale.x, equip.scale.y, equip.scale.z);
		}
	}
}
