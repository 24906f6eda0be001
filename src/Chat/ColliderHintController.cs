/*
 * Shows an item hint tied to a box collider. Open fetches the shared controller from
 * UIControllerProvider and stores the hint id and collider, which the getters then expose. It then
 * asks UIComponentLoader to show UIItemHintDlg and makes the dialog visible once it has loaded.
 */
using UnityEngine;
using App;
using Data;

namespace Chat
{
    public class ColliderHintController : UIControllerBase
    {
        private UIItemHintDlg m_dlg;
        private BoxCollider m_collider;
        private int m_hintId;
        public ColliderHintController(string name) : base(name) { }

        public static void Open(int hintId, BoxCollider collider)
        {
            ColliderHintController controller = UIControllerProvider.GetItemHintController();
            controller.Initialize(hintId, collider);
        }

        public void Initialize(int hintId, BoxCollider collider)
        {
            SetCollider(collider);
            SetHintId(hintId);
            
            UIComponentLoader.GetInstance().Show(typeof(UIItemHintDlg), 
                (Component component) =>
                    {
                        // This runs inside the load callback, so m_dlg must already have been
                        // registered through SetDialog by the time UIItemHintDlg finishes loading.
                        m_dlg.Show(true);
                    });
        }

        public void SetDialog(UIItemHintDlg dlg)
        {
            m_dlg = dlg;
        }

        private void SetCollider(BoxCollider collider)
        {
            m_collider = collider;
        }

        public BoxCollider GetCollider()
        {
            return m_collider;
        }

        private void SetHintId(int hintId)
        {
            m_hintId = hintId;
        }

        public int GetHintId()
        {
            return m_hintId;
        }
    }
}
