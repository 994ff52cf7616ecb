/*
 * An ArrayList of XMLNode used as a stack: Push appends and returns the new count, Pop removes the
 * last entry.
 */
using System.Collections;

public class XMLNodeList : ArrayList
{
	public XMLNode Pop()
	{
		XMLNode node = null;
		node = (XMLNode)this[Count-1];
		Remove(node);
		return node;
	}
	
	public int Push(XMLNode item)
	{
		this.Add(item);
		return Count;
	}
}
