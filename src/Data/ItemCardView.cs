/*
 * Fills one item card from a Reward. It starts loading the reward's icon into the texture and
 * shows the count widgets only when the count is above one. It also picks the frame sprite from
 * Shop's color-to-sprite map, falling back to a fixed sprite name when the color has no entry.
 */
using UnityEngine;
using App.Avatars;

namespace Data {
	public class ItemCardView {
		public UITexture IconTexture;
		public RenewRecord IconLoader;
		public UILabel CountLabel;
        public GameObject CountGroup;
        public UISprite ColorSprite;
        public GameObject Container;

        public void SetItem(global::Reward info)
        {
            if (this.IconTexture != null)
            {
                // IconLoader remembers which record this card is waiting on. A later SetItem
                // overwrites it, so this call's predicate turns false from then on.
                this.IconLoader = info.icon;
                RenewRecord loader = info.icon;
                info.icon.LoadBy(this.IconTexture, () => loader == this.IconLoader);
            }
            // A count of 0 or 1 hides both the count label and its group.
            if (info.count > 1)
            {
                if (this.CountLabel != null)
                {
                    NGUITools.SetActive(this.CountLabel.gameObject, true);
                    this.CountLabel.text = info.count.ToString();
                }
                if (CountGroup != null)
                {
                    NGUITools.SetActive(CountGroup.gameObject, true);
                }
            }
            else
            {
                if (this.CountLabel != null)
                {
                    NGUITools.SetActive(this.CountLabel.gameObject, false);
                }
                if (CountGroup != null)
                {
                    NGUITools.SetActive(CountGroup.gameObject, false);
                }
            }
            if (Shop.mapFromColor2Sprite.ContainsKey(info.color))
            {
                ColorSprite.spriteName = Shop.mapFromColor2Sprite[info.color];
            }
            else
            {
                ColorSprite.spriteName = "common_itemColor_01";
            }
        }
    }
}
