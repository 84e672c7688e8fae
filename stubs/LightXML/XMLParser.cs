// Replacement for the LightXML library: parses XML text (with System.Xml) into XMLNode tables. The node
// returned is the document: its entry under the root tag is an XMLNodeList holding the root element.
using System.Xml;

namespace LightXML
{
	public class XMLParser
	{
		public XMLNode Parse(string content)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(content);

			XMLNode root = new XMLNode();
			root["_name"] = "";
			AddChild(root, doc.DocumentElement);
			return root;
		}

		private static void AddChild(XMLNode parent, XmlElement element)
		{
			XMLNode node = new XMLNode();
			node["_name"] = element.Name;

			foreach (XmlAttribute attribute in element.Attributes)
			{
				node["@" + attribute.Name] = attribute.Value;
			}

			string text = string.Empty;
			foreach (XmlNode child in element.ChildNodes)
			{
				if (child is XmlElement)
				{
					AddChild(node, (XmlElement)child);
				}
				else if (child is XmlText || child is XmlCDataSection)
				{
					text += child.Value;
				}
			}
			node["_text"] = text;

			XMLNodeList list = parent[element.Name] as XMLNodeList;
			if (list == null)
			{
				list = new XMLNodeList();
				parent[element.Name] = list;
			}
			list.Add(node);
		}
	}
}
