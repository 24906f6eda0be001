/*
 * Keeps the liveness view in step with RefreshEvents. Four listeners forward liveness, task, award
 * and general refresh events to UILivenessRoot. Each listener drops the event while no root is
 * registered. SetLivenessRoot registers the root and sets hasView. OpenLiveness loads the root
 * view and shows its liveness panel once loading finishes.
 */
using System;
using UnityEngine;
using App;
using Data;
using Inventory;

namespace Chat
{
    class LivenessController : UIControllerBase
    {
        private UILivenessRoot m_liveness_root;

        public LivenessController(string name):base (name)
        {
            RefreshEvents.AddLivenessListener(new Action<int>(OnLivenessChanged));
            // Task changes and liveness changes both end in the same Refresh(id) call on the root.
            RefreshEvents.AddListener(new Action<int>(OnTaskChanged));
            RefreshEvents.AddAwardListener(new Action<int>(OnAwardChanged));
            RefreshEvents.AddListener(new Action(OnRefresh));
        }

        public override void UnregisterEvents()
        {
            // Removing works even though these are new delegate objects, because delegates for the
            // same instance method on the same target compare equal.
            RefreshEvents.RemoveLivenessListener(new Action<int>(OnLivenessChanged));
            RefreshEvents.RemoveListener(new Action<int>(OnTaskChanged));
            RefreshEvents.RemoveAwardListener(new Action<int>(OnAwardChanged));
            RefreshEvents.RemoveListener(new Action(OnRefresh));
        }

        private void OnRefresh()
        {
            if (this.m_liveness_root != null)
            {
                this.m_liveness_root.Refresh();
            }
        }

        private void OnAwardChanged(int id)
        {
            if (this.m_liveness_root != null)
            {
                this.m_liveness_root.RefreshAward(id);
            }
        }

        private void OnTaskChanged(int id)
        {
            if (this.m_liveness_root != null)
            {
                this.m_liveness_root.Refresh(id);
            }
        }

        private void OnLivenessChanged(int id)
        {
            if (this.m_liveness_root != null)
            {
                this.m_liveness_root.Refresh(id);
            }
        }

        public void OpenLiveness()
        {
            UIComponentLoader.GetInstance().Show(typeof(UILivenessRoot),
                delegate(Component component)
                {
                    // The root is usually registered through SetLivenessRoot while it loads; this
                    // check keeps the callback harmless if it was not.
                    if (this.m_liveness_root != null)
                    {
                        this.m_liveness_root.ShowLiveness(); 
                    }
                }
            );
        }

        public void SetLivenessRoot(UILivenessRoot root)
        {
            m_liveness_root = root;
            // Passing null unregisters the view and clears hasView, after which every forwarded
            // event is ignored.
            this.hasView = this.m_liveness_root != null;
        }

        public void OnTick(sbyte value)
        {
        }
        
        public void ResetState()
        {
        }
    }
}
