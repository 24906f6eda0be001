/*
 * Runs the slot-machine lottery. It plays one lottery item or a batch, collects the result number
 * for each use and, once all pending results are in, turns the lowest one into reel indexes for
 * the dialog. Several members hide base methods with new and do other work: GetSelectedPosition
 * starts a roll or offers a purchase, IsOutOfStock sends the uses, GetItemCount reports whether
 * the dialog is shown, GetLotteryNumber returns the auto-play flag and TryUseItem the use-all
 * flag. The base class's OnNumberUpdated delivers results to OnLotteryNumberChanged.
 */
using LANRAREL;
using Metadata;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Avatars;
using Inventory;

namespace Chat
{
    public class TigerLotteryController : LotteryItemBase
    {
        /// <summary>
        /// Reel positions and tier passed to SlotRoller.Roll when a batch ends on a prize result.
        /// </summary>
        private class PrizeRule
        {
            public int[] Positions;
            public int Tier;

            public PrizeRule() { }
        }

        /// <summary>
        /// Indexed by best result minus one, so results 1 to 4 use entries 0 to 3; any other result
        /// rolls without a rule.
        /// </summary>
        private PrizeRule[] m_prizeRules = new PrizeRule[4]
                                         {
                                             new PrizeRule()
                                             {
                                                 Positions = new int[] {0},
                                                 Tier = 3,
                                             },
                                             new PrizeRule()
                                             {
                                                 Positions = new int[] {1,2,3,4},
                                                 Tier = 3,
                                             },
                                             new PrizeRule()
                                             {
                                                 Positions = new int[] {0},
                                                 Tier = 2,
                                             },
                                             new PrizeRule()
                                             {
                                                 Positions = new int[] {1,2,3,4},
                                                 Tier = 2,
                                             },
                                         };
        /// <summary>
        /// Results still awaited in the current batch; it stays 0 for a single use, so the first
        /// result (decremented to -1) resolves the roll.
        /// </summary>
        private int m_pendingCount;
        /// <summary>
        /// Lowest result seen in the current batch; 100 is the reset value, so the first result
        /// below 100 replaces it.
        /// </summary>
        private int m_bestIndex = 100;
        /// <summary>
        /// Set through SetFirstCheck; selects batch play in IsOutOfStock.
        /// </summary>
        private bool m_autoPlay;
        /// <summary>
        /// Set through SetSecondCheck; with batch play, every item of each stack is used instead of
        /// one per stack.
        /// </summary>
        private bool m_useAllMaterial;

        private UITigerLotteryDlg m_dialog;
        
        public TigerLotteryController(string name)
            : base(name)
        {
			//Add update monitor
			MessageDispatcher.AddCommandHandler(name, 4005, 3000, OnLotteryCommand);
			MessageDispatcher.AddCommandHandler(name, 4006, 3000, OnLotteryCommand);
			MessageDispatcher.AddCommandHandler(name, ItemUse_Re.COMMAND_TYPE, 3000, OnItemUseResult);
        }

        /// <summary>
        /// A use the server refuses draws nothing, so the roll waiting for it ends with no prize.
        /// </summary>
        private bool OnItemUseResult(Command command)
        {
            // Feeding 0 keeps the pending count moving so the batch still resolves; because 0 is
            // below every prize result, it makes the batch end on the roll without a rule.
            if (((ItemUse_Re)command).retcode != 0 && m_dialog != null && m_dialog.IsShow())
            {
                OnLotteryNumberChanged(0);
            }
            return false;
        }

		private bool OnLotteryCommand(Command command)
		{
            if (m_dialog != null && m_dialog.IsShow())
            {
                // Uses the base count of valid items with the template id, not the hiding
                // GetItemCount.
                m_dialog.RefreshLotteryNumber(base.GetItemCount());
            }
			
			return false;
		}

        public void SetLotteryDialog(UITigerLotteryDlg dialog)
        {
            m_dialog = dialog;
        }

        public override IEnumerator LoadView()
        {
            return UIComponentLoader.GetInstance().Show(typeof(UITigerLotteryDlg));
        }
        
        public void SetFirstCheck(bool check)
        {
            m_autoPlay = check;
        }

        public void SetSecondCheck(bool check)
        {
            m_useAllMaterial = check;
        }

        private void RefreshGUIStatus()
        {
            if (m_dialog != null)
            {
                // Passes the use-all flag first and the auto-play flag second.
                m_dialog.SetCheck(m_useAllMaterial, m_autoPlay);
            }
        }

        //called by UITigerLottertDlg
        public new void GetSelectedPosition()
        {
            // A roll starts only when items are in stock and the dialog is registered; otherwise
            // the purchase prompt appears, which itself does nothing without a template.
            if (!base.IsOutOfStock() && m_dialog != null)
            {
                m_dialog.StartRoll();
            }
            else
            {
                ConfirmBuy();
            }
        }

        //called by UITigerLottertDlg: AutoPlay
        public new void IsOutOfStock()
        {
            // This is the hiding GetLotteryNumber, so it tests the auto-play flag.
            if (GetLotteryNumber())
            {
                // A batch is capped at 20 uses.
                m_pendingCount = 20;
                //Get all usable items
                ArrayList puzzleList = LotteryManager.GetItemPositions(base.GetTemplate().id);
                // This is the hiding TryUseItem, which only returns the use-all flag; no item is
                // used here.
                if (TryUseItem())
                {
                    // With the use-all box every item of a stack plays, not one a stack.
                    ArrayList allItems = new ArrayList();
                    foreach (int pos in puzzleList)
                    {
                        for (int i = 0; i < InventoryManager.GetItemAt(pos).Count; i++)
                        {
                            allItems.Add(pos);
                        }
                    }
                    puzzleList = allItems;
                }
                
                // Example: slots 5 and 7 holding 3 and 30 items give 33 entries with use-all, so
                // the count is capped at 20; without use-all the list has 2 entries, so the count
                // is 2.
                if (puzzleList.Count < m_pendingCount)
                {
                    m_pendingCount = puzzleList.Count;
                }

                Debug.Log("Send batch lottery number:" + m_pendingCount);        
                if (m_pendingCount > 0)
                {
                    // The coroutine runs on the dialog object, so this path needs m_dialog
                    // registered.
                    m_dialog.StartCoroutine(SendItemUse(puzzleList, 0, m_pendingCount));
                }
            }
            else
            {
                // Single play uses one item through the base method and leaves m_pendingCount at
                // 0.
                base.TryUseItem();
            }
        }

        /// <summary>
        /// Each step waits one frame, sends the use for array[index] and chains the next step
        /// through Game.StartCoroutineTimeout until allCount uses have gone out, so uses leave at
        /// least a frame apart.
        /// </summary>
        private IEnumerator SendItemUse(ArrayList array, int index, int allCount)
        {
            yield return null;

            ItemUse itemUse = new ItemUse();
            itemUse.pos = (int)array[index];
            
            CommandSender.Send(itemUse);
            
            index++;
            //Now send next number 
            if (index < allCount)
            {
                Game.StartCoroutineTimeout(SendItemUse(array, index, allCount), 40f);                
            }
        }

        /// <summary>
        /// Request finished, resolve request index
        /// </summary>
        protected override void OnLotteryNumberChanged(int number)
        {
            if(m_dialog == null) return;

            // Trace: with 2 pending and results 3 then 1, the first call leaves 1 pending and best
            // 3; the second leaves 0 pending and best 1, so rule 0 (position 0, tier 3) is used.
            m_pendingCount--;

            if (number < m_bestIndex)
            {
                m_bestIndex = number;
            }
            // Stores the best result so far, not the latest one.
            SetLotteryNumber(m_bestIndex);
            if (m_pendingCount <= 0)
            {
                int[] allIndex = new int[3];
                // Best values from 1 to the rule count pick a rule; 0 from a refused use, or 100
                // when nothing lower arrived, falls to the plain roll.
                if (m_bestIndex >= 1 && m_prizeRules.Length >= m_bestIndex)
                {
                    PrizeRule rule = m_prizeRules[m_bestIndex - 1];
                    // The second argument is 3 - Tier + 1, so tier 3 passes 1 and tier 2 passes 2.
                    SlotRoller.Roll(allIndex, 3 - rule.Tier + 1, 3,
                                    base.GetTemplate().element_icons.Length, rule.Positions);
                }
                else
                {
                    SlotRoller.Roll(allIndex, 3, 3, base.GetTemplate().element_icons.Length);
                }

                m_dialog.EndRoll(allIndex);
                // The best value and pending count are reset so the next batch starts clean.
                m_bestIndex = 100;
                m_pendingCount = 0;
            }

            m_dialog.RefreshLotteryNumber(base.GetItemCount());
        }

        protected override void OnTemplateChanged(Metadata.LotteryTemplate recentTemp)
        {
            // The template is copied to a local that the load callback captures.
            Metadata.LotteryTemplate temp = recentTemp;
            UIComponentLoader.GetInstance().Show(typeof (UITigerLotteryDlg), 
                          delegate(Component obj)
                              {
                                  // Needs m_dialog registered through SetLotteryDialog by the time
                                  // UITigerLotteryDlg has loaded.
                                  m_dialog.DoModal();
                                  m_dialog.SetIcon(temp.element_icons);
                                  m_dialog.RefreshLotteryNumber(base.GetItemCount());
                                  m_dialog.SetAwardDescribe(LotteryManager.GetAwardDescription(temp.id));
                              }
                );
        }

        /// <summary>
        /// Request Puzzle GUI is shown
        /// </summary>
        /// <returns></returns>
        public new bool GetItemCount()
        {
            // Hides the base count: reports whether the dialog exists and is shown.
            if (m_dialog != null)
            {
                return m_dialog.IsShow();
            }
            
            return false;
        }

        public new bool GetLotteryNumber()
        {
            // Hides the base getter: returns the auto-play flag, not a lottery number.
            return m_autoPlay;
        }

        public new bool TryUseItem()
        {
            // Hides the base item use: returns the use-all flag without using an item.
            return m_useAllMaterial;
        }
    }
}
