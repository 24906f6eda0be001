/*
 * Builds the server picker from ServerList.GetAddresses: one cloned button per zone, and one per
 * sub-server of the chosen zone. OnPostInit must run first, because it caches the grids and
 * templates and hands this dialog to the login controller. RefreshUI then rebuilds both grids.
 */
using Chat;
using Data;
using Metadata;
using UnityEngine;

/// <summary>
/// The server list: a button for each zone, and for the chosen zone a button for each of its
/// sub-servers. Choosing a sub-server makes it the login's server, saves it, and closes the list.
/// </summary>
public class MBDialogServerSelList : MBDlgBase
{
	private Transform _zones;
	private Transform _subServers;
	private GameObject _zoneTemplate;
	private GameObject _subServerTemplate;

	protected override void OnPostInit()
	{
		_zones = GetDlgItem("Grid_zones").transform;
		_subServers = GetDlgItem("Grid_subservers").transform;
		_zoneTemplate = GetDlgItem("Button_zone");
		_subServerTemplate = GetDlgItem("Button_subserver");
		ClickModalPanelToClose = true;
		UIControllerProvider.GetLoginController().SetServerSelectList(this);
	}

	public void RefreshUI()
	{
		ServerAddress[] zones = ServerList.GetAddresses();
		Clear(_zones);
		for (int i = 0; i < zones.Length; i++)
		{
			// Copies the loop index because a for loop shares one variable across its iterations.
			// Without the copy, every zone button would pass zones.Length (3 when there are 3
			// zones) and show an empty list.
			int zone = i;
			AddButton(_zoneTemplate, _zones, "Zone" + i, zones[i].hostName).onClick = delegate(GameObject go) { RefreshSubserverList(zone); };
		}
		RefreshSubserverList(UIControllerProvider.GetLoginController().GetSelectedServer());
	}

	public void RefreshSubserverList(int server)
	{
		Clear(_subServers);
		ServerAddress[] zones = ServerList.GetAddresses();
		// A selected index outside the array, such as -1, leaves the sub-server grid empty.
		if (server < 0 || server >= zones.Length)
		{
			return;
		}
		foreach (ServerListConfig.SubServerConfig subServer in zones[server].subServers)
		{
			int id = subServer.serverid;
			AddButton(_subServerTemplate, _subServers, "Server" + id, MBLogin.ServerName(zones[server], id)).onClick = delegate(GameObject go)
			{
				UIControllerProvider.GetLoginController().SetDefaultSubServer(id);
				LoginController.SaveSubServer(id);
				Show(false);
			};
		}
	}

	private static void Clear(Transform grid)
	{
		foreach (Transform child in grid)
		{
			// Unity destroys objects at the end of the frame, so the old children stay in the grid
			// until then.
			Destroy(child.gameObject);
		}
	}

	private static UIEventListener AddButton(GameObject template, Transform grid, string name, string text)
	{
		GameObject button = (GameObject)Instantiate(template);
		button.name = name;
		button.transform.parent = grid;
		button.transform.Find("Label").GetComponent<UILabel>().text = text;
		button.SetActive(true);
		return UIEventListener.Get(button);
	}
}
