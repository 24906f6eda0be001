/*
 * Fills one inventory slot from an ItemData: its name and name color, its count (shown only above
 * one), its icon and its color frame sprite. The slot owns one RenewRecord at a time. It deletes
 * that record before building the next one in SetItem, and again in the finalizer when the object
 * is collected.
 */
using UnityEngine;
using System;
using Inventory;
using App.Avatars;

namespace Data{
    public class ItemSlotView{
        public UILabel NameLabel;
        public UILabel CountLabel;
        public GameObject CountGroup;
        public UISprite ColorSprite;
        public UITexture _textureIcon;
        public RenewRecord IconLoader;

        public ItemSlotView()
        {
        }

        /// <summary>
        /// Runs when the garbage collector reclaims this object, so the timing of the Delete call
        /// is not fixed.
        /// </summary>
        ~ItemSlotView()
        {
            if (IconLoader != null)
            {
                IconLoader.Delete();
            }
        }

        public void SetItem(ItemData s)
        {
            if (NameLabel != null)
            {
                NGUITools.SetActive(NameLabel.gameObject, true);
            }
            if (NameLabel != null)
            {
                NameLabel.text = ItemData.GetName(s.config);
                NameLabel.color = s.GetColor();
            }
            if (CountGroup != null)
            {
                // GetItemCount is read twice, once for this test and again for the label text.
                if (s.GetItemCount() > 1)
                {
                    ExtendedGameObject.SetActiveDeeply(CountGroup, true);
                    if (CountLabel != null)
                    {
                        this.CountLabel.gameObject.SetActive(true);
                        UILabel labelNum = this.CountLabel;
                        int val = s.GetItemCount();
                        labelNum.text = val.ToString();
                    }
                }
                else
                {
                    ExtendedGameObject.SetActiveDeeply(CountGroup, false);
                    if (CountLabel != null)
                    {
                        this.CountLabel.gameObject.SetActive(false);
                    }
                }
            }
            if (_textureIcon != null)
            {
                // The earlier record is deleted before IconLoader is overwritten, so at most one
                // record per slot is left undeleted at a time.
                if (IconLoader != null)
                {
                    IconLoader.Delete();
                }
                RenewRecord pic = new RenewRecord(ItemData.GetImage(s.config));
                IconLoader = pic;
                _textureIcon.alpha = 0f;
                // The predicate stays true only while IconLoader is still this call's pic; once a
                // newer SetItem replaces it, this call's predicate turns false.
                pic.LoadBy(_textureIcon, () => pic == IconLoader);
            }
            // A color missing from the map leaves the sprite name from the previous item in place,
            // unlike ItemCardView, which falls back to a fixed name.
            if (ColorSprite != null && Shop.mapFromColor2Sprite.ContainsKey(s.GetColor()))
            {
                string str = Shop.mapFromColor2Sprite[s.GetColor()];
                ColorSprite.spriteName = str;
            }
        }
    }
}
