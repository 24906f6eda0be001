/*
 * Decides whether a player guide step should show. It adds a task check for the guide whose ID
 * matches the configured accept-task guide, and every other guide falls back to the base rule.
 */
using App.Avatars;
using UnityEngine;
using Metadata;

namespace App.Avatars
{
    class TaskGuideCondition : NoteData
    {
        private TaskTemplate task;

        public TaskGuideCondition(PlayerGuideTemplate data, TaskTemplate task)
            : base(data)
        {
            this.task = task;
        }

        public override bool IsGuideNeeded()
        {
            PlayerGuideConfig config = GlitterManager.GetInstance().GetPlayerGuideConfig();
            if (config == null)
            {
                Debug.Log("Fuck, the config is null!");
                return false;
            }

            if (config.acceptTaskGuideID == guideID)
            {
                // Only the first ID in tasksNeedGuide that is found in the registry decides: if
                // its state is Element.Water the base rule applies, otherwise false. IDs not found
                // are skipped, and if none is found the result is false.
                foreach (int i in config.tasksNeedGuide)
                {
                    TaskEntry t;
                    if (TaskRegistry.GetInstance().GetTasks().TryGetValue(i, out t))
                    {
                        if (t.GetState() == Element.Water)
                        {
                            return base.IsGuideNeeded();
                        }

                        return false;
                    }
                }
            }

            else
            {
                return base.IsGuideNeeded();
            }

            return false;
        }
    }
}
