/*
 * Gives a GameObject subtree named access to its controls. Init records the dialog name, fills a
 * name-to-object table from CtrlFinder, then calls the OnInit hook, and each nested group added to
 * the table is initialised the same way. Lookups return null until Init has run. Get resolves
 * slash paths group by group, so "Panel/Ok" asks the nested group named Panel for Ok.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UICtrlGroup : MonoBehaviour
{
	private Dictionary<string,GameObject> __ctrlTable = new Dictionary<string,GameObject>();

	public void Show(bool bShow)
	{
		NGUITools.SetActive( gameObject, bShow );
	}

	public T Get<T>(string name) where T : MonoBehaviour
	{
		GameObject obj = Get(name);
		if(obj!=null)
			return obj.GetComponent<T>();
		else
			return null;
	}

	public GameObject Get(string name)
	{
		int index = name.IndexOf("/");
		// A leading slash (index 0) is not treated as a separator; the whole name is looked up as
		// is.
		if(index>0)
		{
			var ctrlGroup = Get<UICtrlGroup>(name.Substring(0,index));
			if(ctrlGroup!=null)
				return ctrlGroup.Get(name.Substring(index+1));
			else
				return null;
		}

		GameObject result = null;
		__ctrlTable.TryGetValue(name, out result);
		return result;
	}

	public void Init(string dlgName)
	{
		ParentDialog = dlgName;
		LoadCtrlTable();
		OnInit();
	}
	
	protected virtual void OnInit()
	{
	}

    private void LoadCtrlTable()
    {
        __ctrlTable.Clear();
        RegisterCtrlSet(gameObject);
    }

    private void RegisterCtrlSet(GameObject root)
    {
        List<KeyValuePair<Type, GameObject>> list = App.CtrlFinder.FindControls(root);
        foreach (var pair in list)
        {
            // With duplicate names the first object found wins, and later ones cannot be reached
            // by name.
            if (false == __ctrlTable.ContainsKey(pair.Value.name))
            {
                __ctrlTable.Add(pair.Value.name, pair.Value);

                if (pair.Key == typeof(UICtrlGroup))
                {
                    var groups = pair.Value.GetComponent<UICtrlGroup>();
                    groups.Init(ParentDialog);
                }
            }
        }
    }
	
	public string ParentDialog
	{
		get;
		private set;
	}
}
