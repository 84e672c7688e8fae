// Replacement for the LightXML library: the children of one element that share a tag, in document order.
using System.Collections;

namespace LightXML
{
	public class XMLNodeList : ArrayList
	{
	}
}
