/*
 * Shows and hides the player menu view held in target. ShowPlayerMenu loads UIPlayerMenuRoot and,
 * in the load callback, shows the given id, gender and name on the bound view. It returns true
 * whether or not a view is bound. ClosePlayerMenu runs the base Load first when hasView is false,
 * then hides any bound view.
 */
using System;
using System.Collections;

using UnityEngine;

using Metadata;
using App;
using Data;

namespace Chat
{
    internal class PlayerMenuController : UIControllerBase
    {
        private UIPlayerMenuRoot target;

        public PlayerMenuController(string i) : base(i)
        {
        }

        public override IEnumerator LoadView()
        {
            return null;
        }

        public bool ShowPlayerMenu(long i, Gender j, string l)
        {
            // Copied into locals that the load callback captures.
            long id = i;
            Gender gender = j;
            String name = l;

            UIComponentLoader.GetInstance().Load(typeof(UIPlayerMenuRoot), delegate(Component obj)
            {
                if (target != null)
                {
                    target.Show(id, gender, name);
                }
            });
            // Returned before the load callback has run.
            return true;
        }

        public bool ClosePlayerMenu()
        {
            // hasView is set only by SetMenuRoot.
            if (!hasView)
            {
                base.Load();
            }

            if (target != null)
            {
                target.Hide();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置界面窗体组件，若为空，则组件不可用
        /// </summary>
        public void SetMenuRoot(UIPlayerMenuRoot i)
        {
            target = i;

            // 若为空，设置组件不可用
            if (target == null)
            {
                hasView = false;
            }
            else
            {
                hasView = true;
            }
        }
    }
}
