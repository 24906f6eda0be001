/*
 * Logs each incoming text with this GameObject's path, then passes the text on to
 * MessageDispatcher; also holds integer codes for platform and device events.
 */
using UnityEngine;
using App;

public class SystemMessageReciever : MonoBehaviour {

	/// <summary>
	/// Unity can call this private method by name through SendMessage, so renaming it would stop
	/// delivery.
	/// </summary>
	void SystemMessageHandler (string text)
	{
		Debug.Log ("Recieved java message:"+text
			+" at gameObject:"+this.gameObject.GetPath()
			);
		MessageDispatcher.SendText(text);
	}	

	/// <summary>
	/// The codes are static but not const, so other code can reassign them; they fall in ranges
	/// 1–3, 11–12, 21–26 and 101–103.
	/// </summary>
	public static int MSG_PLATFORM_LOGIN = 1;
	public static int MSG_PLATFORM_LOGOUT = 2;
	public static int MSG_PLATFORM_STATUS_MASK_CHANGE = 3;
	public static int MSG_PLATFORM_BACKTOGAME = 11;
	public static int MSG_PLATFORM_EXIT = 12;
	public static int MSG_PLATFORM_PAYORDER = 21;
	public static int MSG_PLATFORM_IAP_RECEIPT = 22;
	public static int MSG_PLATFORM_FETCH_FRIENDLIST = 23;
	public static int MSG_PLATFORM_SEND_MESSAGE_RESULT = 24;
	public static int MSG_PLATFORM_FETCH_PLAYED_FRIENDLIST = 25;
	public static int MSG_PLATFORM_BIND_LINE = 26;
	
	public static int MSG_TAKEPHOTO= 101;
	public static int MSG_BACK_PRESSED= 102;
	public static int MSG_SPEECHASR= 103;
}
