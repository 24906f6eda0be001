/*
 * Loads a gzip-compressed binary bundle of configuration objects and keeps one instance per
 * concrete type in a static registry. DownloadAll clears the registry, starts the download and
 * waits on it. The download callback decompresses the bytes, then repeatedly reads a type name,
 * creates that type through SerializeObjectFactory, lets the object read its own fields from the
 * same reader, and registers it. Once the stream is used up it rebuilds a system message lookup
 * keyed by message type and raises OnConfigLoaded. Any failure is logged and kept in ErrorInfo.
 * The small structs read fixed-layout integer records.
 */
namespace Metadata
{
    using UnityEngine;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using Metadata;

    [System.Serializable]
    public struct ActionPos2: ISerializableMetadataLoadable
    {
        public int pos1;
        public int pos2;

        //used when deserializing action config, read action config from binary reader
        #region ISerializableMetadataLoadable Members
        public void Load(BinaryReader reader)
        {
            pos1 = reader.ReadInt32();
            pos2 = reader.ReadInt32();
        }
        #endregion
    }
    [System.Serializable]
    public struct ActionPos3 : ISerializableMetadataLoadable
    {
        public int pos1;
        public int pos2;
        public int pos3;

        //used when deserializing action config, read action config from binary reader
        #region ISerializableMetadataLoadable Members
        public void Load(BinaryReader reader)
        {
            pos1 = reader.ReadInt32();
            pos2 = reader.ReadInt32();
            pos3 = reader.ReadInt32();
        }
        #endregion
    }
    [System.Serializable]
    public struct ActionGender : ISerializableMetadataLoadable
    {
        public int male;
        public int female;

        //used when deserializing action config, read action config from binary reader
        #region ISerializableMetadataLoadable Members
        public void Load(BinaryReader reader)
        {
            // The stream holds female before male, and the read order must match it, so swapping
            // these two lines would exchange the values.
            female = reader.ReadInt32();
            male = reader.ReadInt32();
        }
        #endregion
    }

    [System.Serializable]
    public class Config : SerializableMetadata
    {
        #region system message for quick read
        /// <summary>
        /// Keyed by each item's type field and rebuilt from the loaded SystemMsgConfig by
        /// InitSystemMsgTable after each successful load.
        /// </summary>
        private static Dictionary<int, SystemMsgConfig.SystemMsgItem> SystemMsgTable = new Dictionary<int, SystemMsgConfig.SystemMsgItem>();
        #endregion
        public static System.Action OnConfigLoaded;
        #region Private fields
        /// <summary>
        /// Holds at most one config per exact runtime type, because Add uses Dictionary.Add, which
        /// throws on a repeated key, and Item looks up the exact type it is given.
        /// </summary>
        private static IDictionary<Type, Config> _mConfigs = new Dictionary<Type, Config>();
        private static string _allInOneFileName = "metadata/configs/all.txt";
        #endregion
        public string name = string.Empty;

        public static IEnumerator DownloadAll()
        {
            #region call clear to prepare for loading up new configs
            // Without this, a second download would throw in Add as soon as it met a type left
            // over from the previous load.
            Clear();
            #endregion
            #region call 'Game.TryDownload' to download the all-in-one config file
            // Reset so that an error from an earlier load is not reported for this one.
            ErrorInfo = null;
            WebItem web = Game.TryDownload(_allInOneFileName, _lpfnOnDownloadConfigs);
            yield return web.WaitForDownload();
            web.Dispose();
            #endregion
        }

        private static void _lpfnOnDownloadConfigs(WebItem web)
        {
            #region _lpfnOnDownloadConfigs("")
            try
            {
                using (MemoryStream stream = new MemoryStream(web.bytes))//download all configs
                {
                    using (ICSharpCode.SharpZipLib.GZip.GZipInputStream input = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(stream))
                    {
                        using (MemoryStream temp = new MemoryStream())
                        {
                            #region read out the config all their configure infomation
                            int index = 0;
                            // Copies the decompressed data in 4 KB chunks; Read returns 0 once the
                            // gzip stream has ended.
                            byte[] buffer = new byte[1024 * 4];
                            while ((index = input.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                temp.Write(buffer, 0, index);
                            }
                            // Rewinds so the reader starts at the first record rather than at the
                            // end of the copied data.
                            temp.Position = 0;
                            #endregion
                            #region using reader to read out the config from a file
                            BinaryReader reader = new BinaryReader(temp);
                            #region get all config file out to load the information in the file
                            // Each record is a type name string followed by that type's own
                            // fields. A record cut short makes the reader throw, and the catch
                            // below handles it.
                            while (reader.BaseStream.Position < reader.BaseStream.Length)
                            {
                                #region read out the serizliaed data in the binary file, and turn the data to a 'Config' object
                                string type = reader.ReadString();
                                Config config = SerializeObjectFactory.Create(type) as Config;
                                ISerializableMetadataLoadable loadable = config as ISerializableMetadataLoadable;
                                #endregion
                                #region judge the Config object is loadable or not
                                // Both failure branches throw, which abandons the remaining
                                // records. Configs added before the failure stay in the registry,
                                // and OnConfigLoaded is not raised.
                                if (config != null)//is a config type
                                {
                                    if (loadable != null)
                                    {
                                        loadable.Load(reader);
                                    }
                                    else
                                    {
                                        string error = string.Format("Config type {0} is not a ISerializableMetadataLoadable, maybe the _MetadataReader_.cs file is corrupted", type);
                                        throw new Exception(error);
                                    }
                                    Add(config);
                                }
                                else
                                {
                                    string error = string.Format("Config type {0} can not be created by Metadata.SerializeObjectFactory.Create, maybe the _MetadataReader_.cs file is corrupted or type {0} is not a Config type", type);
                                    throw new Exception(error);
                                }
                                #endregion
                            }
                            #endregion
                            #endregion
                            // The system message index is rebuilt before the listeners run, so
                            // GetSystemMsg called inside a listener sees the new table. If a
                            // listener throws, ErrorInfo is set.
                            InitSystemMsgTable();
                            // Reached only after every record in the bundle has loaded and been
                            // added.
                            if (OnConfigLoaded != null) OnConfigLoaded();
                        }
                    }

                }
            }
            catch (Exception e)
            {
                App.Avatars.Logger.Error("fname= {0}, error = {1}", _allInOneFileName, e);
                // Callers of DownloadAll learn of the failure only by checking ErrorInfo
                // afterward.
                ErrorInfo = e;
            }
            #endregion
        }

        public static SystemMsgConfig.SystemMsgItem GetSystemMsg(int type)
        {
            // Returns null for an unknown type, and for every type before any load has completed.
            if (SystemMsgTable.ContainsKey(type)) return SystemMsgTable[type];
            return null;
        }

        private static void InitSystemMsgTable()
        {
            SystemMsgTable.Clear();
            SystemMsgConfig msgc = Config.Item<SystemMsgConfig>();
            // If no SystemMsgConfig was loaded or it has no items, the table stays empty.
            if(msgc!=null && msgc.items!=null&&msgc.items.Length>0)
            for (int i = 0; i < msgc.items.Length; i++)
            {
                // Indexer assignment lets a later item replace an earlier one: if two items both
                // have type 5, the second is kept.
                SystemMsgTable[msgc.items[i].type] = msgc.items[i];
            }
        }

        public static Exception ErrorInfo { get; private set; }

        public static void Add(Config config)
        {
            if (config != null)
            {
                // A null config is ignored. A type that is already registered throws
                // ArgumentException, so a bundle that repeats a type fails its load.
                _mConfigs.Add(config.GetType(), config);
            }
        }

        public static ChildType Item<ChildType>() where ChildType : Config
        {
            Config config;
            // When the type is missing, TryGetValue leaves config null, so the method returns
            // null.
            _mConfigs.TryGetValue(typeof(ChildType), out config);
            return config as ChildType;
        }

        /// <summary>
        /// clean up all config informations
        /// </summary>
        public static void Clear()
        {
            _mConfigs.Clear();
        }

        protected override void _Load(BinaryReader reader)
        {
            // The name is optional in the stream and is preceded by a boolean flag. When the flag
            // is false, name keeps its current value, which is empty for a newly created object.
            if (reader.ReadBoolean())
            {
                this.name = reader.ReadString();
            }
        }
    }
}
