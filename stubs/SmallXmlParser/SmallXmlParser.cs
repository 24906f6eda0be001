// Stand-in for Mono's SmallXmlParser: the same event interface (its content handler and attribute list), driven
// by System.Xml's reader.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Mono.Xml
{
    public class SmallXmlParser
    {
        /// <summary>The content handler.</summary>
        public interface IContentHandler
        {
            void OnStartParsing(SmallXmlParser parser);
            void OnEndParsing(SmallXmlParser parser);
            void OnStartElement(string name, IAttrList attrs);
            void OnEndElement(string name);
            void OnProcessingInstruction(string name, string text);
            void OnChars(string text);
            void OnIgnorableWhitespace(string text);
        }

        /// <summary>An element's attributes: their names and their values, in the same order.</summary>
        public interface IAttrList
        {
            /// <summary>
            /// This stub offers only Names and Values; Mono's IAttrList also has Length, IsEmpty,
            /// GetName and GetValue.
            /// </summary>
            string[] Names { get; }
            string[] Values { get; }
        }

        class AttrList : IAttrList
        {
            public readonly List<string> NameList = new List<string>();
            public readonly List<string> ValueList = new List<string>();
            public string[] Names { get { return NameList.ToArray(); } }
            public string[] Values { get { return ValueList.ToArray(); } }
        }

        public void Parse(TextReader input, IContentHandler handler)
        {
            handler.OnStartParsing(this);
            // Malformed input throws System.Xml's XmlException here, where Mono's parser throws
            // its own SmallXmlParserException.
            using (XmlReader reader = XmlReader.Create(input, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            string name = reader.Name;
                            bool empty = reader.IsEmptyElement;
                            AttrList attrs = new AttrList();
                            while (reader.MoveToNextAttribute())
                            {
                                attrs.NameList.Add(reader.Name);
                                attrs.ValueList.Add(reader.Value);
                            }
                            handler.OnStartElement(name, attrs);
                            if (empty) handler.OnEndElement(name);
                            break;
                        case XmlNodeType.EndElement:
                            handler.OnEndElement(reader.Name);
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                            handler.OnChars(reader.Value);
                            break;
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.SignificantWhitespace:
                            handler.OnIgnorableWhitespace(reader.Value);
                            break;
                        case XmlNodeType.ProcessingInstruction:
                            handler.OnProcessingInstruction(reader.Name, reader.Value);
                            break;
                    }
                }
            }
            handler.OnEndParsing(this);
        }
    }
}
