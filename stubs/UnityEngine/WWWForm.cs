// Stand-in for Unity 4's WWWForm: the fields and files of a multipart/form-data POST that WWW sends.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal class Part
        {
            public string Name;
            public string FileName;
            public string MimeType;
            public byte[] Data;
        }

        internal readonly List<Part> Parts = new List<Part>();

        public void AddField(string fieldName, string value)
        {
            Parts.Add(new Part { Name = fieldName, Data = Encoding.UTF8.GetBytes(value) });
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            Parts.Add(new Part { Name = fieldName, FileName = fileName, MimeType = mimeType, Data = contents });
        }
    }
}
