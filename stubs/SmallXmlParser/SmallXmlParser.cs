// Stand-in for Mono's SmallXmlParser: the same event interface (its handler and attribute list, under the
// names the game's files use), driven by System.Xml's reader.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Mono.Xml
{
    public class SmallXmlParser
    {
        /// <summary>The content handler.</summary>
        public interface uuuu
        {
            void OnStartParsing(SmallXmlParser parser);
            void OnEndParsing(SmallXmlParser parser);
            void OnStartElement(string name, vvvv attrs);
            void OnEndElement(string name);
            void OnProcessingInstruction(string name, string text);
            void OnChars(string text);
            void OnIgnorableWhitespace(string text);
        }

        /// <summary>An element's attributes: c() gives their names, d() their values, in the same order.</summary>
        public interface vvvv
        {
            string[] c();
            string[] d();
        }

        class AttrList : vvvv
        {
            public readonly List<string> Names = new List<string>();
            public readonly List<string> Values = new List<string>();
            public string[] c() { return Names.ToArray(); }
            public string[] d() { return Values.ToArray(); }
        }

        public void Parse(TextReader input, uuuu handler)
        {
            handler.OnStartParsing(this);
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
                                attrs.Names.Add(reader.Name);
                                attrs.Values.Add(reader.Value);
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
