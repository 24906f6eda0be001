/*
 * Builds a level-to-hint map from LevelHintConfig once, at construction. Each ShowLevelHint call
 * appends that level's hint to the text already gathered and then shows UILevelupDlg modally. When
 * the dialog hides, its hide event clears the gathered text, so hints pile up only while the
 * dialog stays open.
 */
using System.Collections.Generic;
using UnityEngine;
using App;
using Data;

namespace Chat {
    public class LevelupHintController : UIControllerBase
    {
        private UILevelupDlg m_dialog;
        private string m_hintText;
        private int m_level;

        /// <summary>
        /// Filled by plain assignment, so a later config entry with the same level replaces an
        /// earlier one.
        /// </summary>
        private Dictionary<int, string> m_levelHints = new Dictionary<int, string>();

        public LevelupHintController(string name) : base(name)
        {
            Metadata.LevelHintConfig config = Metadata.Config.Item<Metadata.LevelHintConfig>();
            foreach(Metadata.LevelHintConfig.LevelHint hint in config.hints)
            {
                m_levelHints[hint.level] = hint.hint;
            }
        }

        public void SetDialog(UILevelupDlg dialog)
        {
            m_dialog = dialog;
            // SetDialog must run before the dialog's first hide for the text to be cleared; each
            // call replaces the earlier handler instead of adding one.
            m_dialog.EventDialogHide = delegate(MBDlgBase dlg)
            {
                ClearHint();
            };            
        }

        public void ShowLevelHint(int level)
        {
            SetLevel(level);
            // A level with no configured hint leaves the text as it is, but the dialog is still
            // shown.
            if (m_levelHints.ContainsKey(GetLevel()))
            {
                if (string.IsNullOrEmpty(GetHintText()))
                {
                    SetHintText(m_levelHints[GetLevel()]);
                }
                else
                {
                    // Example: levels 5 and 6 shown before the dialog hides give "hint5\nhint6".
                    SetHintText(GetHintText() + "\n" + m_levelHints[GetLevel()]);
                }
            }
            
            UIComponentLoader.GetInstance().Show(typeof(UILevelupDlg), delegate(Component component) { m_dialog.DoModal(); });
        }

        public void ClearHint() { SetHintText(string.Empty); }

        public string GetHintText() { return m_hintText; }

        private void SetHintText(string hintText) { m_hintText = hintText; }

        public int GetLevel() { return m_level; }

        private void SetLevel(int level) { m_level = level; }
    }
}
