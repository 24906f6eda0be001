/*
 * Holds the room briefs for the waiting-hall list in one lazily created RoomList, with the page,
 * page size, total count and sort order stored alongside. Update turns each server RoomBriefInfo
 * with a nonzero status into a RoomBrief, appends it, and then fires Changed once. Clear empties
 * the list and also fires Changed, so listeners hear about both kinds of change.
 */
using System.Collections;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace App.Avatars
{
	public class RoomBrief
	{
		public int Id;
		public int LogicId;
		public string Name;
		public int Status;
		public byte NeedPassword;
		public int Mode;
		public byte MaleCount;
		public byte FemaleCount;
		public byte PlayerLimit;
		public byte LookerMaleCount;
		public byte LookerFemaleCount;
		public byte LookerLimit;
		public int MusicId;
		public Octets MusicEx;
		public byte RoomType;
	}

	class RoomList : IEnumerable, IEnumerable<RoomBrief>
	{
		public delegate void RoomsChangedHandler(RoomList rooms);

		private int page;

		private int pageSize;

		private int totalCount;

		private byte sortOrder;

		/// <summary>
		/// Changed is a public field, and its handlers receive the list itself, which they can
		/// enumerate directly.
		/// </summary>
		public RoomList.RoomsChangedHandler Changed;

		private List<RoomBrief> rooms = new List<RoomBrief>();

		private static RoomList instance = null;

		private RoomList()
		{
		}

		IEnumerator<RoomBrief> IEnumerable<RoomBrief>.GetEnumerator()
		{
			return this.rooms.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.rooms.GetEnumerator();
		}

		public static RoomList Instance()
		{
			if (RoomList.instance == null)
			{
				RoomList.instance = new RoomList();
			}
			return RoomList.instance;
		}

		/// <summary>
		/// Linear scan: when an id occurs twice the first entry wins, and null means no match.
		/// </summary>
		public RoomBrief FindById(int id)
		{
			foreach (RoomBrief room in this.rooms)
			{
				if (room.Id == id)
				{
					return room;
				}
			}
			return null;
		}

		/// <summary>
		/// Update only appends, so rooms already held stay; two Updates without a Clear keep the
		/// entries of both. Entries with status 0 are skipped, and Changed fires even when nothing
		/// was added.
		/// </summary>
		public void Update(RpcDataVector<RoomBriefInfo> lists)
		{
			foreach (RoomBriefInfo current in lists)
			{
				if (current.status != 0)
				{
					this.AddRoom(current.id, current.logic_id, current.status, current.needpassword, current.mode, current.malenumber, current.femalenumber, current.playerlimit, current.looker_malenumber, current.looker_femalenumber, current.lookerlimit, current.musicid, current.musicex, current.type);
				}
			}
			if (this.Changed != null)
			{
				this.Changed(this);
			}
		}

		private void AddRoom(int room_id, int logic_id, int status, byte has_password, int mode, byte male_count, byte female_count, byte max_head_count, byte male_looker_count, byte female_looker_count, byte max_looker_count, int music_id, Octets music_ex, byte type)
		{
            // Name is not in the server data and stays empty.
            RoomBrief item = new RoomBrief
            {
                Id = room_id,
                LogicId = logic_id,
                Name = string.Empty,
                Status = status,
                NeedPassword = has_password,
                Mode = mode,
                MaleCount = male_count,
                FemaleCount = female_count,
                PlayerLimit = max_head_count,
                LookerMaleCount = male_looker_count,
                LookerFemaleCount = female_looker_count,
                LookerLimit = max_looker_count,
                MusicId = music_id,
                MusicEx = music_ex,
                RoomType = type
            };
            this.rooms.Add(item);
		}

		public void Clear()
		{
			this.rooms.Clear();
			if (this.Changed != null)
			{
				this.Changed(this);
			}
		}

		public List<RoomBrief> GetRooms()
		{
			return this.rooms;
		}

		/// <summary>
		/// The paging values are only stored here; nothing in RoomList reads them when filling or
		/// searching rooms.
		/// </summary>
		public void SetPage(int value)
		{
			this.page = value;
		}

		public int GetPage()
		{
			return this.page;
		}

		public void SetPageSize(int value)
		{
			this.pageSize = value;
		}

		public int GetPageSize()
		{
			return this.pageSize;
		}

		public void SetTotalCount(int value)
		{
			this.totalCount = value;
		}

		public int GetTotalCount()
		{
			return this.totalCount;
		}

		public void SetSortOrder(byte value)
		{
			this.sortOrder = value;
		}

		public byte GetSortOrder()
		{
			return this.sortOrder;
		}
	}
}
