/*
 * Collects the UI controls below a root GameObject as (matched type, object) pairs through a
 * depth-first walk of the root's children. The root itself is never tested. When an object
 * matches, it is recorded and its subtree is skipped, so a nested control such as a UICtrlGroup
 * keeps its own children out of the result. Objects whose name starts with "." are never recorded,
 * but their children are still searched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    public class CtrlFinder
    {
        /// <summary>
        /// Order decides the reported type: an object with both UIButton and UILabel is recorded
        /// once, as UIButton.
        /// </summary>
        private static Type[] __checkTypes= new Type[]
        {
            typeof(UITextList),
            typeof(UIListGroup),
            typeof(UIList),
            typeof(UICheckbox),
            typeof(UIButton),
            typeof(UIButtonColor),
            typeof(UILabel),
            typeof(UIImageButton),
            typeof(UIPopupList),
            typeof(UIInput),
            typeof(UIScrollBar),
            typeof(UISlider),
            typeof(UISliderColors),
            typeof(UISoundVolume),
            typeof(UITable),
            typeof(UICtrlGroup),
            typeof(UISprite),
            typeof(UITexture),
            typeof(UIRichText),
            typeof(UIButtonSound)
        };

        public static List<KeyValuePair<Type, GameObject>> FindControls(GameObject root)
        {
            List<KeyValuePair<Type, GameObject>> result = new List<KeyValuePair<Type, GameObject>>();
            foreach (Transform transform in root.transform)
            {
                FetchTypeObject(transform.gameObject, ref result);
            }
            return result;
        }
        private static void FetchTypeObject(GameObject go, ref List<KeyValuePair<Type, GameObject>> result)
        {
            for (int i = 0; i < GetControlTypes().Length; i++)
            {
                if (go.GetComponents(GetControlTypes()[i]).Length > 0 && go.name.Substring(0, 1) != ".")
                {
                    result.Add(new KeyValuePair<Type, GameObject>(GetControlTypes()[i], go));
                    // Returning here is what stops the walk at a matched object.
                    return;
                }
            }
            foreach (Transform transform in go.transform)
            {
                FetchTypeObject(transform.gameObject, ref result);
            }
        }

        public static Type[] GetControlTypes()
        {
            return __checkTypes;
        }
    }
}
