/*
 * Opens the item synthesis views and passes combine results to them. The Open methods request
 * UISyntheticRoot from the loader and call the root in the callback, doing nothing if it is still
 * unbound. BindSyntheticRoot keeps m_root and hasView in step. The constructor registers a handler
 * for ItemCombine_Re commands that passes each reply to OnSyntheticResult.
 */
using System.Collections;
using UnityEngine;
using Metadata;
using LANRAREL;
using App;
using App.Avatars;
using Data;
using System.Collections.Generic;

namespace Chat
{
    class SyntheticController : UIControllerBase
    {
        private UISyntheticRoot m_root = null;
        public SyntheticController(string name)
            : base(name)
        {
            MessageDispatcher.AddCommandHandler(name, ItemCombine_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, delegate (Command command)
            {
                OnSyntheticResult((ItemCombine_Re)command);
                return false;
            });
        }

        /// <summary>
        /// Both catalog arguments default to -1 and are passed on to ShowSyntheticViewer as given.
        /// </summary>
        public void OpenSyntheticViewer(int catalog1 = -1, int catalog2 = -1)
        {
            UIComponentLoader.GetInstance().Load(typeof(UISyntheticRoot), delegate (Component obj)
            {
                if (this.m_root != null)
                {
                    this.m_root.ShowSyntheticViewer(catalog1, catalog2);
                }
            });
        }

        public void OpenQuickSynthetic(int itemID)
        {
            UIComponentLoader.GetInstance().Load(typeof(UISyntheticRoot), delegate (Component obj)
            {
                if (m_root != null)
                {
                    m_root.ShowQuickSynthetic(itemID);
                }
            });
        }

        public void OpenSynthetic(string name, ItemSyntheticFormulaTemplate itemTemplate)
        {
            UIComponentLoader.GetInstance().Load(typeof(UISyntheticRoot), delegate (Component obj)
             {
                 if (m_root != null)
                 {
                     m_root.ShowSynthetic(name, itemTemplate);
                 }

                 // Runs even when no root is bound; the key is the formula template id appended to
                 // "OpenSyntheticItem".
                 GlitterManager.GetInstance().OnUnLockFormula("OpenSyntheticItem" + itemTemplate.id);
             });           
        }

        public void OpenGiftBagViewer(GiftBagTemplate template)
        {
            UIComponentLoader.GetInstance().Load(typeof(UISyntheticRoot), delegate (Component obj)
            {
                if (m_root != null)
                {
                    m_root.ShowGiftBagViewer(template);
                }
            });
        }

        public void CloseSyntheticViewer()
        {
            if (this.m_root != null)
            {
                this.m_root.CloseAll();
            }
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        public void BindSyntheticRoot(UISyntheticRoot root)
        {
            this.m_root = root;
            if (this.m_root == null)
            {
                this.hasView = false;
            }
            else
            {
                this.hasView = true;
            }
        }

        public void ShowSyntheticItem(int catalog, ItemDisplay itemDisplay)
        {
            if (this.m_root != null)
            {
                this.m_root.ShowItem(catalog, itemDisplay);
            }
        }

        /// <summary>
        /// Also reached from the command handler registered in the constructor; a reply that
        /// arrives while no root is bound is dropped.
        /// </summary>
        public void OnSyntheticResult(ItemCombine_Re p)
        {
            if (this.m_root != null)
            {
                this.m_root.OnSynthetic(p);
            }
        }
    }
}
