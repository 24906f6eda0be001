namespace Chat
{
    using System;
    using App.Avatars;
    using Data;
    using Inventory;
    using Metadata;
    using UnityEngine;

    /// <summary>
    /// The player guide's controller: once the hall is entered and the tasks are read, the guide that
    /// follows a new task (PlayerGuideConfig's acceptTaskGuideID, when its TaskGuideCondition holds)
    /// points its hint (the system message of the guide's id) at the main menu's task guide button.
    /// </summary>
    public class PlayerGuideController : UIControllerBase
    {
        public PlayerGuideController(string name) : base(name)
        {
            RefreshEvents.AddListener(new Action(ShowTaskGuide));
            EventCenter.GetInstance().Raised += OnEvent;
        }

        public override void UnregisterEvents()
        {
            RefreshEvents.RemoveListener(new Action(ShowTaskGuide));
            EventCenter.GetInstance().Raised -= OnEvent;
        }

        /// <summary>
        /// EventType.b: a world is entered.
        /// </summary>
        private void OnEvent(EventCenter.EventType type)
        {
            if (type == EventCenter.EventType.b)
            {
                ShowTaskGuide();
            }
        }

        private void ShowTaskGuide()
        {
            PlayerGuideConfig config = GlitterManager.GetInstance().GetPlayerGuideConfig();
            PlayerGuideTemplate guide = config == null ? null : Template.GetValue(config.acceptTaskGuideID) as PlayerGuideTemplate;
            UIButton button = UIControllerProvider.GetMainMenuController().GetTaskGuideButton();
            // The hint waits for the hall's menu, whose task guide it points at.
            if (guide == null || button == null || !button.transform.parent.gameObject.activeInHierarchy)
            {
                return;
            }
            TaskTemplate task = null;
            foreach (int id in config.tasksNeedGuide)
            {
                task = task ?? Template.GetValue(id) as TaskTemplate;
            }
            if (new TaskGuideCondition(guide, task).IsGuideNeeded())
            {
                ColliderHintController.Open(guide.id, button.GetComponent<BoxCollider>());
            }
        }
    }
}
