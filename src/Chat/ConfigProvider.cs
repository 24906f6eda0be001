using Metadata;

namespace Chat
{
    /// <summary>
    /// The game's common texts: the shared strings, and the text of an error code.
    /// </summary>
    public class ConfigProvider
    {
        private static ConfigProvider _instance = new ConfigProvider();

        public static ConfigProvider GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// The shared strings.
        /// </summary>
        public CommonString GetCommonString()
        {
            return Config.Item<CommonString>();
        }

        /// <summary>
        /// The system message of an error code; the code itself when none is known.
        /// </summary>
        public string GetErrorText(int errorCode)
        {
            SystemMsgConfig.SystemMsgItem item = Config.GetSystemMsg(errorCode);
            return item != null ? item.content : errorCode.ToString();
        }
    }
}
