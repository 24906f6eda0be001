/*
 * Reference-counts textures loaded from web downloads under their URL, and separately applies
 * default outfits to characters from remembered items and role-create patterns. In TextureCache,
 * freed holds every live entry and cached holds the subset whose count has dropped to zero. An
 * acquire removes an entry from cached, and a release that brings the count to zero adds it back
 * with a timestamp. Once 80 entries exist, a new download evicts the idle entry released longest
 * ago. EquipDefaults reads a character's slots once and puts items only into regions whose
 * blocking slots are all empty; SaveDefaultEquips preloads displays that ApplyRoleCreatePattern
 * clones instead of loading by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL.Common;
using Data;

namespace App.Avatars
{
    public class TextureCache
    {
        // 记录最大的cache数量
        private const int MaxCount = 80;

        // 引用计数归零、可以回收的
        static Dictionary<String, CacheEntry> cached = new Dictionary<String, CacheEntry>();

        // 正在使用或者销毁的
        static Dictionary<String, CacheEntry> freed = new Dictionary<String, CacheEntry>();

        // 这个资源是否已变化？
        public static bool IsTextureChanged(string i, Texture2D j)
        {
            // A URL with no entry counts as changed; otherwise the given texture is compared with
            // the stored one by instance id.
            if(freed.ContainsKey(i))
            {
                return freed[i].Texture.GetInstanceID() != j.GetInstanceID();
            }
            return true;
        }

        // 根据路径获取贴图
        public static Texture2D AcquireByUrl(string url)
        {
            // This only finds existing entries and never loads, so an unknown URL returns null and
            // the download has to go through Acquire.
            CacheEntry item = null;

            freed.TryGetValue(url, out item);
            if(item != null)
            {
                ++item.RefCount;
                // A count still below one after the increment means releases outran acquires; the
                // entry keeps the incremented count and null is returned.
                if(item.RefCount < 1)
                {
                    UnityEngine.Debug.Log("WWW: " + url + " Alloc and Free does not match");
                    return null;
                }
                // An entry in use again leaves the idle set so it cannot be evicted.
                if(cached.ContainsKey(url))
                {
                    cached.Remove(url);
                }
                return item.Texture;
            }
            return null;
        }

        // 根据WWW获取贴图
        public static Texture2D Acquire(WebItem www)
        {
            // An unfinished or failed download is refused up front, as FromWebItem takes none.
            if(www == null || !www.isDone || !string.IsNullOrEmpty(www.error))
            {
                return null;
            }

            CacheEntry item = null;
            string name = www.url;
            freed.TryGetValue(www.url, out item);
            if(item != null)
            {
                ++item.RefCount;
                if(item.RefCount < 1)
                {
                    UnityEngine.Debug.Log("WWW: " + name + " Alloc and Free does not match");
                    return null;
                }
                if(cached.ContainsKey(name))
                {
                    cached.Remove(name);
                }
                return item.Texture;
            }

            // Below 80 entries a new entry is created without eviction.
            if(freed.Count < TextureCache.MaxCount)
            {
                item = CacheEntry.FromWebItem(www);
                item.RefCount = 1;
                freed.Add(name, item);
                return item.Texture;
            }

            // 检查最老的图片,开始删除
            float temp = float.MaxValue;
            // Picks the idle entry with the smallest release time: with idle entries released at
            // 3.0 and 7.5 seconds the 3.0 one is chosen, and on a tie the first found is kept
            // because the test is strict.
            foreach (CacheEntry inst in cached.Values) {
                if (temp > inst.LastReleaseTime)
                {
                    item = inst;
                    temp = inst.LastReleaseTime;
                }
            }
            if(item != null)
            {
                // Removed from both maps before unloading, so its URL counts as new on later
                // calls.
                cached.Remove(item.Url);
                freed.Remove(item.Url);
                item.Unload();

                // Entries added here and below start with a count of one, as above, so they stay
                // out of the idle set until their holder releases them.
                item = CacheEntry.FromWebItem(www);
                item.RefCount = 1;
                freed.Add(name, item);
                return item.Texture;
            }

            // With no idle entry nothing can be evicted, so the entry is added anyway and the
            // number of entries grows past 80.
            item = CacheEntry.FromWebItem(www);
            item.RefCount = 1;
            freed.Add(name, item);
            return item.Texture;
        }

        // 手动把资源放入CACHE
        public static void Release(string url)
        {
            CacheEntry item = null;

            freed.TryGetValue(url, out item);
            // Releases for URLs without an entry are ignored.
            if (item == null)
            {
                return;
            }
            // 统计
            --item.RefCount;
            // Only a release that reaches zero records the time and moves the entry into the idle
            // set. A release on an entry that is already idle lowers its count below zero without
            // clamping, and the acquire paths later report that mismatch.
            if (item.RefCount <= 0 && !cached.ContainsKey(url))
            {
                item.RefCount = 0;
                item.LastReleaseTime = Time.time;
                cached.Add(url, item);
            }
        }

        // 清除掉所有的信息
        public static void ReleaseAll()
        {
            // Unloads every entry, including ones still acquired, so textures handed out earlier
            // are destroyed too; both maps are emptied, so the next acquire loads afresh.
            foreach (KeyValuePair<String, CacheEntry> kv in freed)
            {
                CacheEntry item = kv.Value;
                item.Unload();
            }
            freed.Clear();
            cached.Clear();
        }

        /// <summary>
        /// One loaded texture with its URL, its count and the Time.time of its last release to
        /// zero, which sets eviction order.
        /// </summary>
        private class CacheEntry
        {
            //! 贴图
            public Texture2D Texture = null;

            //! 资源的标识
            public string Url = null;

            //! 引用计数
            public int RefCount = 0;

            //! 上次没用被调用的时间
            public float LastReleaseTime = 0;

            /// <summary>
            /// Returns null unless the download finished without an error; the texture is the asset
            /// bundle's mainAsset, or null if that asset is not a Texture2D.
            /// </summary>
            public static CacheEntry FromWebItem(WebItem www)
            {
                if(www.isDone && string.IsNullOrEmpty(www.error))
                {
                    CacheEntry item = new CacheEntry();
                    item.LastReleaseTime = 0.0f;
                    item.RefCount = 0;
                    item.Url = www.url;
                    item.Texture = www.assetBundle.mainAsset as Texture2D;
                    return item;
                }

                return null;
            }

            public void Unload()
            {
                // Passing true to DestroyImmediate also permits destroying the texture as an
                // asset; the entry is left with no texture and a zero count.
                UnityEngine.Object.DestroyImmediate(this.Texture, true);
                this.RefCount = 0;
                this.Texture = null;
            }
        }
    }

	/// <summary>
	/// Static state: remembered item ids per type, preloaded default displays per item id, and
	/// cached pattern indexes where -1 means not found yet.
	/// </summary>
	static class EquipDefaults
	{
		private static Dictionary<int, int> rememberedItems = new Dictionary<int, int>();

		private static Metadata.DefaultEquipConfig DefaultEquipConfig = null;

        private static Dictionary<int, ItemDisplay> defaultEquips = new Dictionary<int, ItemDisplay>();

		private static int femaleIndex = -1;

		private static int maleIndex = -1;

		// 自动着装规则
		// 上半身
		public static readonly Metadata.EquipType[] UpperTypes = new Metadata.EquipType[]
		{
			Metadata.EquipType.Upper,
			Metadata.EquipType.UpperAll,
			Metadata.EquipType.AllBody,
			Metadata.EquipType.WholeBody,
		};
		
		// 下半身
		public static readonly Metadata.EquipType[] LowerTypes = new Metadata.EquipType[]
		{
			Metadata.EquipType.Lower,
			Metadata.EquipType.LowerAll,
			Metadata.EquipType.LowerAllBody,
			Metadata.EquipType.WholeBody,
			Metadata.EquipType.AllBody,
		};
		
		// 脚部
		public static readonly Metadata.EquipType[] FootTypes = new Metadata.EquipType[]
		{
			Metadata.EquipType.Foot,
			Metadata.EquipType.LowerAll,
			Metadata.EquipType.AllBody,
		};
		
		// 头部
		public static readonly Metadata.EquipType[] HeadTypes = new Metadata.EquipType[]
		{
			Metadata.EquipType.Head,
			Metadata.EquipType.UpperAll,
			Metadata.EquipType.AllBody,
			Metadata.EquipType.WholeBody,
		};
		
		// 添加默认装备
		public static void RememberItem(int roleCreateType, int itemType, Octets couponIds)
		{
			// Only the first item remembered for a type is kept; later calls with the same type
			// are ignored until ClearRemembered.
			if (!rememberedItems.ContainsKey(roleCreateType))
			{
				rememberedItems.Add(roleCreateType, itemType);
			}
		}

		public static void ClearRemembered()
		{
			rememberedItems.Clear();
		}

        // 主角自动着装
		public static void ApplyRememberedItems(Character character)
		{
			if(character == null)
			{
				return;
			}

		    // 检查角色是否已经拥有装备
			ItemDisplay slot6 = character.GetSlot(6);
			// All slots are read before any put, so each region below is judged on the outfit as
			// it was when the method began, not on items put by earlier regions.
			ItemDisplay slot7 = character.GetSlot(7);
			ItemDisplay slot8 = character.GetSlot(8);
			ItemDisplay slot33 = character.GetSlot(33);
			ItemDisplay slot34 = character.GetSlot(34);
			ItemDisplay upperEquip = character.GetSlot(3);
			ItemDisplay lowerEquip = character.GetSlot(4);
			ItemDisplay footEquip = character.GetSlot(5);
			ItemDisplay faceEquip = character.GetSlot(1);
			ItemDisplay headEquip = character.GetSlot(2);

			// The upper region is filled only when slot 3 and the blocking slots 6, 7, 8, 33 and
			// 34 are all empty. Every remembered item whose type is in UpperTypes is then put in
			// array order, so remembered Upper and AllBody items are both put, Upper first.
			if (upperEquip == null && slot6 == null && slot7 == null && slot8 == null && slot34 == null && slot33 == null)
		    {
				for(int i=0; i<EquipDefaults.UpperTypes.Length; ++i)
				{
					if(!rememberedItems.ContainsKey((int)EquipDefaults.UpperTypes[i]))
					{
						continue;
					}
					character.PutItemById(rememberedItems[(int)EquipDefaults.UpperTypes[i]]);
				}
		    }

		    // The lower region checks slot 4 and the blocking slots 6, 8, 33 and 34; slot 7 does
		    // not block it.
		    if (lowerEquip == null && slot6 == null && slot8 == null && slot34 == null && slot33 == null)
            {
				for(int i=0; i<EquipDefaults.LowerTypes.Length; ++i)
				{
					if(!rememberedItems.ContainsKey((int)EquipDefaults.LowerTypes[i]))
					{
						continue;
					}
					character.PutItemById(rememberedItems[(int)EquipDefaults.LowerTypes[i]]);
				}
            }

			// Face takes only the item remembered under key 1, and only slot 1 blocks it.
			if(faceEquip == null && rememberedItems.ContainsKey(1))
			{
				character.PutItemById(rememberedItems[1]);
			}
			
		    // 脚
		    if (footEquip == null && slot34 == null && slot33 == null)
		    {
				// Foot is blocked only by slots 5, 33 and 34.
				for(int i=0; i<EquipDefaults.FootTypes.Length; ++i)
				{
					if(!rememberedItems.ContainsKey((int)EquipDefaults.FootTypes[i]))
					{
						continue;
					}
					character.PutItemById(rememberedItems[(int)EquipDefaults.FootTypes[i]]);
				}
		    }

			// 头
		    if (headEquip == null && slot7 == null && slot6 == null && slot33 == null)
		    {
				// Head is blocked by slots 2, 6, 7 and 33; slot 34 does not block it.
				for(int i=0; i<EquipDefaults.HeadTypes.Length; ++i)
				{
					if(!rememberedItems.ContainsKey((int)EquipDefaults.HeadTypes[i]))
					{
						continue;
					}
					character.PutItemById(rememberedItems[(int)EquipDefaults.HeadTypes[i]]);
				}
		    }
		}

		// 指定性别和默认装备方案
		public static void ApplyRoleCreatePattern(Character character, int index)
		{
			// Returns with no change for an index outside the patterns, a null character or a
			// pattern of another gender, so the -1 from a failed pattern search does nothing.
			Metadata.RoleCreateConfig roleCreateConfig = Metadata.Config.Item<Metadata.RoleCreateConfig>();
			if(roleCreateConfig.patterns.Length <= index || index < 0 || character == null)
			{
				return;
			}
		    if (roleCreateConfig.patterns[index].gender != character.Gender)
			{
				return;
			}
			Metadata.RoleCreateConfig.RoleCreatePattern p = roleCreateConfig.patterns[index];

			// Uses the same one-time slot snapshot and blocking slots as ApplyRememberedItems, but
			// each region puts a single pattern item.
			ItemDisplay slot6 = character.GetSlot(6);
			ItemDisplay slot7 = character.GetSlot(7);
			ItemDisplay slot8 = character.GetSlot(8);
			ItemDisplay slot33 = character.GetSlot(33);
			ItemDisplay slot34 = character.GetSlot(34);
			ItemDisplay upper = character.GetSlot(3);
			ItemDisplay lower = character.GetSlot(4);
			ItemDisplay foot = character.GetSlot(5);
			ItemDisplay face = character.GetSlot(1);
			ItemDisplay head = character.GetSlot(2);

			List<ItemDisplay> cloneEquips = new List<ItemDisplay>();

		    if (upper == null && slot6 == null && slot7 == null && slot8 == null && slot34 == null && slot33 == null)
		    {
				// A display preloaded by SaveDefaultEquips is cloned when present; otherwise the
				// item is loaded by id.
				ItemDisplay equip = ExtendedIDictionary.Get(defaultEquips, p.upper);
				if(equip != null)
				{
					cloneEquips.AddRange(character.PutItem(equip.Clone()));
				}
				else
				{
					cloneEquips.AddRange(character.PutItemById(p.upper));
				}
		    }

		    if (lower == null && slot6 == null && slot8 == null && slot34 == null && slot33 == null)
		    {
				ItemDisplay equip = ExtendedIDictionary.Get(defaultEquips, p.lower);
				if(equip != null)
				{
					cloneEquips.AddRange(character.PutItem(equip.Clone()));
				}
				else
				{
					cloneEquips.AddRange(character.PutItemById(p.lower));
				}
		    }

			if(face == null)
			{
				ItemDisplay equip = ExtendedIDictionary.Get(defaultEquips, p.face);
				if(equip != null)
				{
					cloneEquips.AddRange(character.PutItem(equip.Clone()));
				}
				else
				{
					cloneEquips.AddRange(character.PutItemById(p.face));
				}
			}
			
		    // 脚
		    if (foot == null && slot34 == null && slot33 == null)
		    {
				ItemDisplay equip = ExtendedIDictionary.Get(defaultEquips, p.foot);
				if(equip != null)
				{
					cloneEquips.AddRange(character.PutItem(equip.Clone()));
				}
				else
				{
					cloneEquips.AddRange(character.PutItemById(p.foot));
				}
		    }

			// 头
		    if (head == null && slot7 == null && slot6 == null && slot33 == null)
		    {
				ItemDisplay equip = ExtendedIDictionary.Get(defaultEquips, p.head);
				if(equip != null)
				{
					cloneEquips.AddRange(character.PutItem(equip.Clone()));
				}
				else
				{
					cloneEquips.AddRange(character.PutItemById(p.head));
				}
		    }

			// Every display returned by the puts is destroyed and disposed after all regions are
			// done.
			foreach(ItemDisplay ele in cloneEquips)
			{
				ele.DestroyObject();
				ele.Dispose();
			}
		}
		
		public static void ApplyFemaleDefaults(Character character)
		{
			EquipDefaults.ApplyRoleCreatePattern(character, EquipDefaults.FindFemalePatternIndex());
		}

		public static void ApplyMaleDefaults(Character character)
		{
			EquipDefaults.ApplyRoleCreatePattern(character, EquipDefaults.FindMalePatternIndex());
		}
		
        static Metadata.DefaultEquipConfig LoadDefaultEquipConfig()
		{
		    DefaultEquipConfig = Metadata.Config.Item<Metadata.DefaultEquipConfig>();
		    return DefaultEquipConfig;
		}

		// 获取默认的装备
        public static ItemDisplay CloneDefaultDisplay(int id)
        {
            // Each call returns a new clone, and the stored display stays in the map for later
            // calls.
            if (defaultEquips.ContainsKey(id))
            {
                return ExtendedIDictionary.Get(defaultEquips, id).Clone();
            }
            return null;
        }

		/// <summary>
		/// Coroutine that stops at once if DefaultEquipConfig is missing. Otherwise it creates one
		/// display per distinct item id across all patterns, then yields one frame at a time until
		/// each display reports IsDone, checking them one after another.
		/// </summary>
		public static System.Collections.IEnumerator SaveDefaultEquips()
		{
			if (LoadDefaultEquipConfig() == null)
			{
				Logger.Error("DefaultEquipConfig is null!");
			    yield break;
			}

			Metadata.RoleCreateConfig rc = Metadata.Config.Item<Metadata.RoleCreateConfig>();
			for (int i = 0; i < rc.patterns.Length; i++)
			{
                Metadata.RoleCreateConfig.RoleCreatePattern p = rc.patterns[i];
                // Ids shared by several patterns are created once; the map is not cleared here, so
                // repeated runs only add ids not seen before.
                if(!defaultEquips.ContainsKey(p.face))
                {
                    defaultEquips[p.face] = ItemDisplay.Create(p.face);
                }

                if(!defaultEquips.ContainsKey(p.foot))
                {
                    defaultEquips[p.foot] = ItemDisplay.Create(p.foot);
                }

                if(!defaultEquips.ContainsKey(p.head))
                {
                    defaultEquips[p.head] = ItemDisplay.Create(p.head);
                }

                if(!defaultEquips.ContainsKey(p.lower))
                {
                    defaultEquips[p.lower] = ItemDisplay.Create(p.lower);
                }

                if(!defaultEquips.ContainsKey(p.upper))
                {
                    defaultEquips[p.upper] = ItemDisplay.Create(p.upper);
                }
			}

			foreach (ItemDisplay itemDisplay in defaultEquips.Values)
			{
                // Null displays from ItemDisplay.Create are skipped rather than awaited.
                if(itemDisplay == null)
                {
                    continue;
                }

                if(!itemDisplay.IsDone)
                {
                    while(!itemDisplay.IsDone)
                    {
                        yield return null;
                    }
                }
			}

            Logger.Info("-----------------------------------------SaveDefaultEquips completed");
        }

		public static int FindFemalePatternIndex()
		{
		    // The index is found once and cached; while no female pattern exists it stays -1 and
		    // the configuration is rescanned on each call.
		    if (femaleIndex < 0)
		    {
		        Metadata.RoleCreateConfig roleSex = Metadata.Config.Item<Metadata.RoleCreateConfig>();
		        for (int i = 0; i < roleSex.patterns.Length; i++)
		        {
		            if (roleSex.patterns[i].gender == Metadata.Gender.Female)
		            {
		                femaleIndex = i;
		                break;
		            }
		        }
		    }
			return EquipDefaults.femaleIndex;
		}

		public static int FindMalePatternIndex()
		{
		    // Same caching as the female search, kept in its own field.
		    if (maleIndex < 0)
		    {
                Metadata.RoleCreateConfig roleSex = Metadata.Config.Item<Metadata.RoleCreateConfig>();
		        for (int i = 0; i < roleSex.patterns.Length; i++)
		        {
		            if (roleSex.patterns[i].gender == Metadata.Gender.Male)
		            {
		                maleIndex = i;
		                break;
		            }
		        }
		    }
			return EquipDefaults.maleIndex;
		}
	}
}
