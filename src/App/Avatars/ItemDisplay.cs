using System;
using Metadata;
using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// One piece a character wears: the item template's ID, the slot it takes (Pos), the bundle
	/// its model comes from and the object built from it on the character's model. The bundle is
	/// "equipments/" plus the ID plus ".unity3d".
	/// </summary>
	public class ItemDisplay : IDisposable
	{
		private WebItem web;

		protected ItemDisplay(int id, int pos)
		{
			this.ID = id;
			this.Pos = pos;
		}

		/// <summary>
		/// Builds the display for an item template and starts fetching its model: equipment is a
		/// CharacterElement, a fly adornment a FlyAdornment, or a RideAdorment when it sits on the
		/// vehicle slot. Null when the ID names no such template.
		/// </summary>
		public static ItemDisplay Create(int id)
		{
			Template template = Template.GetValue(id);
			ItemDisplay display = null;
			FlyAdornmentTemplate adornment = template as FlyAdornmentTemplate;
			EquipmentTemplate equipment = template as EquipmentTemplate;
			if (adornment != null && adornment.equip_location == (int)EquipType.Vehicle)
			{
				display = new RideAdorment(adornment);
			}
			else if (adornment != null)
			{
				display = new FlyAdornment(adornment);
			}
			else if (equipment != null)
			{
				display = new CharacterElement(equipment.id, equipment.equip_location);
			}
			if (display != null)
			{
				display.StartDownload();
			}
			return display;
		}

		public int ID { get; private set; }

		public int Pos { get; private set; }

		public GameObject Model { get; protected set; }

		/// <summary>
		/// True once the model's bundle has been fetched, with or without error.
		/// </summary>
		public bool IsDone
		{
			get
			{
				return this.web != null && this.web.isDone;
			}
		}

		/// <summary>
		/// Asks for the bundle again after CancelDownload; otherwise does nothing.
		/// </summary>
		public void StartDownload()
		{
			if (this.web == null)
			{
				this.web = Game.TryDownloadAssetBundle("equipments/" + this.ID + ".unity3d");
			}
		}

		public void CancelDownload()
		{
			if (this.web != null)
			{
				this.web.Dispose();
				this.web = null;
			}
		}

		/// <summary>
		/// Builds the piece's object from its bundle under the character's model, once; a failed
		/// download builds nothing.
		/// </summary>
		public void Generate(Character character, WorldType worldType)
		{
			if (this.Model != null || !this.IsDone || !this.web.noerror)
			{
				return;
			}
			this.Model = UnityEngine.Object.Instantiate(this.web.assetBundle.mainAsset) as GameObject;
			if (this.Model != null)
			{
				this.Model.transform.parent = character.Model.transform;
			}
		}

		/// <summary>
		/// A new display of the same item, without its object; the bundle is shared.
		/// </summary>
		public ItemDisplay Clone()
		{
			ItemDisplay copy = (ItemDisplay)this.MemberwiseClone();
			copy.Model = null;
			return copy;
		}

		/// <summary>
		/// A new display of the same item that fetches its own bundle.
		/// </summary>
		public ItemDisplay SimpleClone()
		{
			return ItemDisplay.Create(this.ID);
		}

		public void DestroyObject()
		{
			if (this.Model != null)
			{
				UnityEngine.Object.Destroy(this.Model);
			}
			this.Model = null;
		}

		/// <summary>
		/// Lets go of the bundle; the object is left to DestroyObject.
		/// </summary>
		public void Dispose()
		{
			this.web = null;
		}
	}
}
