/*
 * Base controller for lottery items. Setup stores a lottery template, registers the instance as
 * LotteryManager's current request and lets subclasses open their UI. Stock checks, counts and
 * item use all look up backpack items whose ID matches the template id. Result numbers reach
 * OnLotteryNumberChanged only while this instance is the current request. When stock runs out,
 * ConfirmBuy asks the user and opens the fast-buy screen for the template's item.
 */
using System.Collections;
using System.Collections.Generic;
using LANRAREL;
using Metadata;
using UnityEngine;
using App.Avatars;
using Data;
using Inventory;

namespace Chat
{
    public class LotteryItemBase : UIControllerBase
    {
        private Metadata.LotteryTemplate m_template;
        private int m_selectedPosition;
        private int m_lotteryNumber;

        public LotteryItemBase(string name)
            : base(name)
        {
        }

        public override IEnumerator LoadView()
        {
            // Returns null, so this base controller loads no view itself; TigerLotteryController
            // returns a real loader.
            return null;
        }

        public void Setup(Metadata.LotteryTemplate temp)
        {
            SetTemplate(temp);

            //set current request
            LotteryManager.SetCurrent(this);

            // The template and the current-request registration are both set before subclasses
            // react, so their UI code can read them.
            OnTemplateChanged(temp);
        }

        public void OnNumberUpdated(int number)
        {
            // Numbers for a controller that is no longer the current request are dropped, so a
            // replaced request cannot change this state.
            if (this == LotteryManager.GetCurrent())
            {
                SetLotteryNumber(number);
                OnLotteryNumberChanged(number);
            }
        }

        public Metadata.LotteryTemplate GetTemplate()
        {
            return m_template;
        }

        protected void SetTemplate(Metadata.LotteryTemplate temp)
        {
            m_template = temp;
        }

        public int GetSelectedPosition()
        {
            return m_selectedPosition;
        }

        public void SetSelectedPosition(int position)
        {
            m_selectedPosition = position;
        }

        public bool IsOutOfStock()
        {
            // A missing template counts as out of stock.
            if (GetTemplate() == null)
            {
                return true;
            }
            
            // Only checks whether at least one backpack item with the template id exists; the
            // stack count is not checked.
            return !InventoryManager.GetBackpackItemsByID(GetTemplate().id).GetEnumerator().MoveNext();
        }

        public int GetItemCount()
        {
            if (GetTemplate() == null)
            {
                return 0;
            }
            
            return InventoryManager.CountValidByID(GetTemplate().id);
        }

        public int GetLotteryNumber()
        {
            return m_lotteryNumber;
        }

        protected void SetLotteryNumber(int number)
        {
            m_lotteryNumber = number;
        }
        
        /// <summary>
        /// Apply a usable item to puzzle
        /// </summary>
        /// <returns></returns>
        protected bool TryUseItem()
        {
            // -1 means no item found; only a value other than -1 sends a use.
            int num = -1;

            if (GetTemplate() != null)
            {
                // First try to use item last time
                if (GetSelectedPosition() > 0 && InventoryManager.GetItemAt(GetSelectedPosition()) != null && InventoryManager.GetItemAt(GetSelectedPosition()).ID == GetTemplate().id &&
                    InventoryManager.GetItemAt(GetSelectedPosition()).Count > 0)
                {
                    num = GetSelectedPosition();
                }
                else
                {
                    // Or use the first found item
                    foreach (IvtrItem ivtrItem in InventoryManager.GetBackpackItemsByID(GetTemplate().id))
                    {
                        // The first matching backpack item is taken and its slot is remembered for
                        // the next call.
                        num = ivtrItem.PosInInventory;
                        // Last used 
                        SetSelectedPosition(num);
                        break;
                    }
                }
            }
            
            if (num != -1)
            {
                // A single item use goes to the server; the result arrives later through
                // OnNumberUpdated.
                ItemUse itemUse = new ItemUse();
                itemUse.pos = num;
                CommandSender.Send(itemUse);
                return true;
            }

            return false;
        }

        /// <summary>
        /// After finish, call this to ask user to buy
        /// </summary>
        protected void ConfirmBuy()
        {
            if (GetTemplate() != null)
            {
                // The message is word 1210 on its own line, followed by the shop's buy prompt with
                // the template name inserted.
                Popup popup = MessageBoxService.Show(
                    WordsManager.GetInstance().GetString(1210) + "\n"
                        + string.Format(Metadata.Config.Item<ShopWords>().confirm_buy_hint, GetTemplate().name),
                    Popup.PopupStyle.Info);
                
                // Only a confirm opens the fast-buy screen.
                popup.onConfirm = OnBuyConfirmed;
            }
        }

        /// <summary>
        /// Open UI
        /// </summary>
        /// <param name="temp"></param>
        protected virtual void OnTemplateChanged(Metadata.LotteryTemplate temp)
        {
        }

        protected virtual void OnLotteryNumberChanged(int number)
        {
        }

        /// <summary>
        /// Reads the template again at confirm time, so it must not have been cleared in between.
        /// </summary>
        private void OnBuyConfirmed(CallbackUserdata userdata)
        {
            //Buy Items....
            FastBuyController.OpenFastBuy(GetTemplate().id);
        }
    }
}
