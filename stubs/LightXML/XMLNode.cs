// Replacement for the LightXML library: an XML element as a table. "_name" holds the tag, "_text" the text
// inside it, "@attr" each attribute, and each child tag name an XMLNodeList of the children with that tag.
// Paths such as "versions>0>platform" walk it: a name picks a child list, a number picks an entry of a list.
using System.Collections;

namespace LightXML
{
	public class XMLNode : Hashtable
	{
		/// <summary>
		/// The list at the end of the path, or null when the path leads nowhere or elsewhere.
		/// </summary>
		public XMLNodeList GetNodeList(string path)
		{
			return GetObject(path) as XMLNodeList;
		}

		/// <summary>
		/// The text at the end of the path (an "@attr" or "_text"), or null.
		/// </summary>
		public string GetValue(string path)
		{
			object value = GetObject(path);
			return value == null ? null : value.ToString();
		}

		private object GetObject(string path)
		{
			object current = this;

			foreach (string part in path.Split('>'))
			{
				if (current is XMLNodeList)
				{
					int index;
					XMLNodeList list = (XMLNodeList)current;
					if (!int.TryParse(part, out index) || index < 0 || index >= list.Count)
					{
						return null;
					}
					current = list[index];
				}
				else if (current is XMLNode)
				{
					current = ((XMLNode)current)[part];
				}
				else
				{
					return null;
				}

				if (current == null)
				{
					return null;
				}
			}

			return current;
		}
	}
}
