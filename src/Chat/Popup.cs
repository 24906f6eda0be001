/*
 * Holds a popup's settings (style, title, text, button labels, duration, close-on-click) and its
 * button callbacks, which whatever shows the popup reads through the getters. Every callback is
 * handed the popup's CallbackUserdata, which SetUserdata links back to the popup, so a handler can
 * reach the popup it came from. The click handlers call the matching callback, if one is set, and
 * then onClosed through NotifyClosed; missing callbacks are simply skipped.
 */
using UnityEngine;

namespace Chat
{
    /// <summary>
    /// Payload passed to every popup callback; its popup field is written by Popup.SetUserdata, not
    /// by the caller.
    /// </summary>
    public class CallbackUserdata
    {
        public Popup popup;
    }

    public class Popup
    {
        public static readonly float DefaultDelay = 2f;

        public static readonly string ModelPanelName = "ModelPanel";

        /// <summary>
        /// Null until SetUserdata is called with a value, and until then callbacks receive null.
        /// </summary>
        private CallbackUserdata userdata;

        /// <summary>
        /// The button callbacks are public fields, so callers assign them directly; each may stay
        /// null.
        /// </summary>
        public Popup.PopupCallback onConfirm;

        public Popup.PopupCallback onCancel;

        public Popup.PopupCallback onDecline;

        public Popup.PopupCallback onAlternate;

        public Popup.PopupCallback onExtra;

        public Popup.PopupCallback onClosed;

        public bool isDismissable = true;

        /// <summary>
        /// Only a flag: setting it does not show or hide anything here.
        /// </summary>
        private bool active;

        private Popup.PopupStyle style;

        private string title;

        private string content;

        private string confirmText;

        private string cancelText;

        private string extraText;

        private float duration;

        private bool closeOnClick;

        public bool IsActive()
        {
            return this.active;
        }

        public void SetActive(bool value)
        {
            this.active = value;
        }

        public CallbackUserdata GetUserdata()
        {
            return this.userdata;
        }

        /// <summary>
        /// Links the userdata back to this popup so callbacks can reach it.
        /// </summary>
        public void SetUserdata(CallbackUserdata value)
        {
            this.userdata = value;
            // A null value clears the userdata and links nothing. If the same userdata is passed
            // to two popups, its popup field ends up on the later one, so callbacks of the first
            // would see the second.
            if (this.userdata != null)
            {
                this.userdata.popup = this;
            }
        }

        public Popup.PopupStyle GetStyle()
        {
            return this.style;
        }

        public void SetStyle(Popup.PopupStyle value)
        {
            this.style = value;
        }

        public string GetTitle()
        {
            return this.title;
        }

        public void SetTitle(string value)
        {
            this.title = value;
        }

        public string GetContent()
        {
            return this.content;
        }

        public void SetContent(string value)
        {
            this.content = value;
        }

        public string GetConfirmText()
        {
            return this.confirmText;
        }

        public void SetConfirmText(string value)
        {
            this.confirmText = value;
        }

        public string GetCancelText()
        {
            return this.cancelText;
        }

        public void SetCancelText(string value)
        {
            this.cancelText = value;
        }

        public string GetExtraText()
        {
            return this.extraText;
        }

        public void SetExtraText(string value)
        {
            this.extraText = value;
        }

        public float GetDuration()
        {
            return this.duration;
        }

        public void SetDuration(float value)
        {
            this.duration = value;
        }

        public bool IsCloseOnClick()
        {
            return this.closeOnClick;
        }

        public void SetCloseOnClick(bool value)
        {
            this.closeOnClick = value;
        }

        /// <summary>
        /// Locking is not implemented; this always reports unlocked and the setter does nothing.
        /// </summary>
        public bool IsLocked()
        {
            return false;
        }

        public void SetLocked(bool value)
        {
        }

        /// <summary>
        /// Each button callback receives the userdata and then onClosed runs; the extra button does
        /// not close.
        /// </summary>
        private void OnConfirmClick(GameObject obj)
        {
            if (this.onConfirm != null)
            {
                this.onConfirm(this.GetUserdata());
            }
            // onClosed runs after the button's own callback, so the close handler sees any state
            // that callback changed.
            this.NotifyClosed();
        }

        private void OnCancelClick(GameObject obj)
        {
            if (this.onCancel != null)
            {
                this.onCancel(this.GetUserdata());
            }
            this.NotifyClosed();
        }

        private void OnDeclineClick(GameObject obj)
        {
            if (this.onDecline != null)
            {
                this.onDecline(this.GetUserdata());
            }
            this.NotifyClosed();
        }

        private void OnAlternateClick(GameObject obj)
        {
            if (this.onAlternate != null)
            {
                this.onAlternate(this.GetUserdata());
            }
            this.NotifyClosed();
        }

        private void OnExtraClick(GameObject obj)
        {
            if (this.onExtra != null)
            {
                this.onExtra(this.GetUserdata());
            }
        }

        /// <summary>
        /// Shared by confirm, cancel, decline and alternate; onClosed is optional and gets the same
        /// userdata as the button callback.
        /// </summary>
        private void NotifyClosed()
        {
            if (this.onClosed != null)
            {
                this.onClosed(this.GetUserdata());
            }
        }

        public void ResetPopup()
        {
        }

        public enum PopupStyle
        {
            Normal,
            Info,
            Warning,
            Error
        }

        public enum PopupChoice
        {
            Confirm,
            Decline
        }

        /// <summary>
        /// The argument is the popup's current userdata, which may be null.
        /// </summary>
        public delegate void PopupCallback(CallbackUserdata info);
    }
}
