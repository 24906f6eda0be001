using Metadata;

namespace App.Avatars
{
	static class EquipSlotPicker
	{
		/// <summary>
		/// The item a role-create pattern puts on a slot (1 face, 2 head, 3 upper, 4 lower, 5
		/// foot): the index-th pattern of the gender. 0 when there is no such pattern or slot.
		/// </summary>
		public static int Pick(Gender gender, int slot, int index)
		{
			foreach (RoleCreateConfig.RoleCreatePattern p in Config.Item<RoleCreateConfig>().patterns)
			{
				if (p.gender != gender || index-- > 0)
				{
					continue;
				}
				switch (slot)
				{
				case 1:
					return p.face;
				case 2:
					return p.head;
				case 3:
					return p.upper;
				case 4:
					return p.lower;
				case 5:
					return p.foot;
				}
				return 0;
			}
			return 0;
		}
	}
}
