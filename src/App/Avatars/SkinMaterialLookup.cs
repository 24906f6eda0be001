/*
 * Maps an id to a material-name pattern from configuration and returns the index of the first
 * material in an array whose name matches it. It also hands out a transparent material taken from
 * the game instance. Configuration entries are cached per id after their first hit.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Metadata;

namespace App.Avatars
{
	static class SkinMaterialLookup
	{
		private static Metadata.SkinMaterials skinMaterialsConfig = null;
		
		private static Dictionary<int, Metadata.SkinMaterial> skinMaterialsCache = new Dictionary<int, Metadata.SkinMaterial>();

		private static Material tranparentMaterial;

		/// <summary>
		/// Returns -1 for a null array, a missing configuration, an id with no entry, or no name
		/// match. Otherwise it returns the first matching index, so for names A, B and C with a
		/// pattern that matches B and C the result is 1.
		/// </summary>
		public static int FindMaterialIndex(int id, Material[] mats)
		{
			if(mats == null)
			{
				return -1;
			}

			if(skinMaterialsConfig == null)
			{
				skinMaterialsConfig = Metadata.Config.Item<Metadata.SkinMaterials>();
				if(skinMaterialsConfig == null)
				{
					return -1;
				}
			}

			Metadata.SkinMaterial skinMaterial = null;
			skinMaterialsCache.TryGetValue(id, out skinMaterial);
			if(skinMaterial == null)
			{
				foreach(Metadata.SkinMaterial e in skinMaterialsConfig.skinmaterials)
				{
					if(id != e.type)
					{
						continue;
					}
					skinMaterial = e;
					skinMaterialsCache.Add(id, e);
					break;
				}
			}

			if(skinMaterial == null)
			{
				return -1;
			}

			int i = 0;
			// The pattern is compiled on every call, including calls that hit the cache.
			Regex regex = new Regex(skinMaterial.reg);
			foreach(Material mat in mats)
			{
				if(regex.IsMatch(mat.name))
				{
					return i;
				}
				++i;
			}
			return -1;
		}

		public static Material GetTransparentMaterial()
		{
			// Until the game instance yields a non-null material, each call asks it again.
			if(null != tranparentMaterial)
			{
				return tranparentMaterial;
			}
			tranparentMaterial = Game.Instance.TranparentMaterial;
			return tranparentMaterial;
		}
	}
}
