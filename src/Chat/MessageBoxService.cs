using System.Collections;
using System.Collections.Generic;
using App;
using Data;

namespace Chat
{
    /// <summary>
    /// The message box: popups shown one at a time by its root UIMessageBoxRoot. A popup's confirm
    /// button runs the callback its caller set for the affirmative answer (onConfirm, or onCancel as
    /// most callers name it), the decline button runs onDecline, and either then runs onClosed.
    /// </summary>
    public class MessageBoxService : UIControllerBase
    {
        private Queue<Popup> _popups = new Queue<Popup>();
        private HashSet<Popup> _asking = new HashSet<Popup>();
        private UIMessageBoxRoot _root;

        public MessageBoxService(string name) : base(name)
        {
        }

        public override IEnumerator LoadView()
        {
            return UIComponentLoader.GetInstance().Load(typeof(UIMessageBoxRoot));
        }

        public static new IEnumerator Load()
        {
            return ((UIControllerBase)UIControllerProvider.GetSysMessageController()).Load();
        }

        public static Popup Show(string content, Popup.PopupStyle style = Popup.PopupStyle.Normal, bool closeOnClick = false)
        {
            return _Show(new Popup(), content, style, closeOnClick);
        }

        private static Popup _Show(Popup popup, string content, Popup.PopupStyle style, bool closeOnClick)
        {
            popup.SetContent(content);
            popup.SetStyle(style);
            popup.SetCloseOnClick(closeOnClick);
            popup.SetUserdata(new CallbackUserdata());
            UIControllerProvider.GetSysMessageController()._Enqueue(popup);
            return popup;
        }

        /// <summary>
        /// A popup that always offers both answers, whatever its style.
        /// </summary>
        public static Popup AskForConfirm(string content, Popup.PopupStyle style)
        {
            Popup popup = new Popup();
            UIControllerProvider.GetSysMessageController()._asking.Add(popup);
            return _Show(popup, content, style, false);
        }

        /// <summary>
        /// Shows the text of an error code.
        /// </summary>
        public static Popup ShowError(int errorCode)
        {
            return Show(ConfigProvider.GetInstance().GetErrorText(errorCode));
        }

        public void SetRoot(UIMessageBoxRoot root)
        {
            _root = root;
            hasView = root != null;
            _ShowNext();
        }

        /// <summary>
        /// The popup on screen, or null.
        /// </summary>
        public Popup GetCurrent()
        {
            return _popups.Count > 0 && _popups.Peek().IsActive() ? _popups.Peek() : null;
        }

        private void _Enqueue(Popup popup)
        {
            _popups.Enqueue(popup);
            if (!hasView)
            {
                Game.StartCoroutine(base.Load());
            }
            _ShowNext();
        }

        private void _ShowNext()
        {
            if (_root == null || _popups.Count == 0 || _popups.Peek().IsActive())
            {
                return;
            }
            Popup popup = _popups.Peek();
            popup.SetActive(true);
            _root.ShowPopup(popup, popup.GetStyle() != Popup.PopupStyle.Normal || _asking.Contains(popup));
        }

        /// <summary>
        /// The answer the player chose for the popup on screen.
        /// </summary>
        public void OnAnswer(bool confirmed)
        {
            Popup popup = GetCurrent();
            if (popup == null)
            {
                return;
            }
            _popups.Dequeue();
            _asking.Remove(popup);
            popup.SetActive(false);
            _root.HidePopup();
            if (confirmed)
            {
                if (popup.onConfirm != null) popup.onConfirm(popup.GetUserdata());
                if (popup.onCancel != null) popup.onCancel(popup.GetUserdata());
            }
            else if (popup.onDecline != null)
            {
                popup.onDecline(popup.GetUserdata());
            }
            if (popup.onClosed != null) popup.onClosed(popup.GetUserdata());
            _ShowNext();
        }
    }
}
