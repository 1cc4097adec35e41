// Stand-in for the host's XML helper library: only the writer factory the plug-in calls.
using System.Text;
using System.Xml;

namespace Tools.Xml
{
    public static class Writing
    {
        public static XmlWriter CreateXmlWriter(bool indent, bool newLineOnAttributes, StringBuilder output)
        {
            return XmlWriter.Create(output, new XmlWriterSettings { Indent = indent, NewLineOnAttributes = newLineOnAttributes });
        }
    }
}
