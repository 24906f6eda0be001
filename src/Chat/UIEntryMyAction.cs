/*
 * Manages a main-menu entry's icon by distance. ApproachActionState registers range handlers that
 * ask its ActionItemData to load the icon on arrival, and to cancel any pending load and delete
 * the icon on leaving. ActionItemData skips all of this for Standard entries, which show a sprite
 * instead.
 */
namespace Chat
{
    public class ActionItemData : App.RefreshableGroup
    {
        public MainMenuController.MenuItem Info;
        public App.Avatars.RenewRecord Icon;
        private App.Avatars.AsyncLoader iconLoader;

        public ActionItemData()
        {
        }

        /// <summary>
        /// Declared with new, so it runs only when called through an ActionItemData reference, as
        /// ApproachActionState does. A missing or invalid record is rebuilt from Info.IconPath, and
        /// a load starts only if the record is not loaded. The loader handle is kept so GetItems
        /// can cancel it.
        /// </summary>
        public new void RefreshAll()
        {
            if (Info.Kind == MainMenuController.MenuItemKind.Standard)
            {
                return;
            }

            if (Icon == null || !App.Avatars.RenewRecord.IsValid(Icon))
            {
                Icon = new App.Avatars.RenewRecord(Info.IconPath);
            }

            if (!Icon.IsLoaded())
            {
                iconLoader = App.Avatars.AsyncLoader.Load(iconLoader
                                         , null
                                         , this.OnIconDataCancel
                                         , this.OnIconDataSuccessLoaded);
            }
        }

        /// <summary>
        /// Cancels a pending load before deleting the record. It clears both fields so that a later
        /// RefreshAll starts from scratch.
        /// </summary>
        public new void GetItems()
        {
            if (Info.Kind == MainMenuController.MenuItemKind.Standard)
            {
                return;
            }

            if (iconLoader != null)
            {
                App.Avatars.AsyncLoader.Cancel(iconLoader);
                iconLoader = null;
            }

            if (Icon != null)
            {
                Icon.Delete();
                Icon = null;
            }
        }

        /// <summary>
        /// Answers the loader's cancel query with the record's current loaded state.
        /// </summary>
        private bool OnIconDataCancel(object data)
        {
            return Icon.IsLoaded();
        }

        /// <summary>
        /// Once the load finishes, the inherited RefreshAll runs and the handle is dropped.
        /// </summary>
        private bool OnIconDataSuccessLoaded(object data)
        {
            base.RefreshAll();
            iconLoader = null;
            return true;
        }
    }

    public class ApproachActionState : App.IRefreshable
    {
        /// <summary>
        /// Distance in view heights beyond which the entry releases its icon again; it loads the
        /// icon within 1.
        /// </summary>
        private const float ArriveRange = 4f;

        public ApproachActionState()
        {
            // OnRangeArrive loads the icon, OnRangeLeaveAction releases it, and CheckReady reports
            // readiness.
            SetRangeArriveHandle(1.0f, ApproachActionState.ArriveRange, 1.0f, 1.0f,
                                 OnRangeArrive,
                                 OnRangeLeaveAction,
                                 CheckReady
                                );
        }

        /// <summary>
        /// Ready when there is no icon record yet, or when the record is available but not loaded.
        /// A loaded icon reports not ready.
        /// </summary>
        private bool CheckReady(App.IRefreshable ctrl)
        {
            ActionItemData action = (this.GetData() as ActionItemData);
            if (action.Icon == null || (action.Icon.IsAvailable() && !action.Icon.IsLoaded()))
            {
                return true;
            }
            return false;
        }

        private bool OnRangeArrive(App.IRefreshable ctrl)
        {
            ActionItemData action = (this.GetData() as ActionItemData);
            if (action != null)
            {
                action.RefreshAll();
            }
            return true;
        }

        private bool OnRangeLeaveAction(App.IRefreshable ctrl)
        {
            ActionItemData action = (this.GetData() as ActionItemData);
            if (action != null)
            {
                action.GetItems();
            }
            return true;
        }
    }
}
