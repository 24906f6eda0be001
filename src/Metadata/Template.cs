namespace Metadata
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Base of the templates, the id-keyed game data downloaded from one file. The file has the
    /// same layout as the configs' all.txt: gzip of records, each a type-name string and then that
    /// type's fields, the template id first.
    /// </summary>
    [System.Serializable]
    public class Template : SerializableMetadata
    {
        private static IDictionary<int, Template> _mTemplates = new Dictionary<int, Template>();
        private static string _allInOneFileName = "metadata/templates/all.txt";
        public int id;

        public static Exception ErrorInfo { get; private set; }

        public static IEnumerator DownloadAll()
        {
            Clear();
            // Reset here so an error from an earlier load is not reported for this one.
            ErrorInfo = null;
            WebItem web = Game.TryDownload(_allInOneFileName, _lpfnOnDownloadTemplates);
            yield return web.WaitForDownload();
            web.Dispose();
        }

        private static void _lpfnOnDownloadTemplates(WebItem web)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(web.bytes))
                {
                    using (ICSharpCode.SharpZipLib.GZip.GZipInputStream input = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(stream))
                    {
                        using (MemoryStream temp = new MemoryStream())
                        {
                            input.CopyTo(temp);
                            temp.Position = 0;
                            BinaryReader reader = new BinaryReader(temp);
                            // As for the configs, a record that reads too few or too many bytes
                            // shifts every later record.
                            while (reader.BaseStream.Position < reader.BaseStream.Length)
                            {
                                string type = reader.ReadString();
                                Template template = SerializeObjectFactory.Create(type) as Template;
                                if (template == null)
                                {
                                    string error = string.Format("Template type {0} can not be created by Metadata.SerializeObjectFactory.Create or is not a Template type", type);
                                    throw new Exception(error);
                                }
                                template.Load(reader);
                                Add(template);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.Avatars.Logger.Error("fname= {0}, error = {1}", _allInOneFileName, e);
                ErrorInfo = e;
            }
        }

        private static void Add(Template template)
        {
            // Dictionary.Add throws on a duplicate id, which fails the download.
            _mTemplates.Add(template.id, template);
        }

        public static Template GetValue(int id)
        {
            Template template;
            // An unknown id gives null instead of throwing.
            _mTemplates.TryGetValue(id, out template);
            return template;
        }

        /// <summary>
        /// The templates of one type, in the order the file holds them.
        /// </summary>
        public static IEnumerable<T> Items<T>() where T : Template
        {
            foreach (Template template in _mTemplates.Values)
            {
                T item = template as T;
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        public static Template[] ItemsArray<T>() where T : Template
        {
            return new List<Template>(Items<T>()).ToArray();
        }

        private static void Clear()
        {
            _mTemplates.Clear();
        }

        protected override void _Load(BinaryReader reader)
        {
            id = reader.ReadInt32();
        }
    }
}
