/*
 * A parsed XML element stored as a hashtable of child keys, read through '>'-separated paths.
 */
using UnityEngine;
using System;
using System.Collections;

public class XMLNode : Hashtable
{
	public XMLNodeList GetNodeList(string path) {
		return GetObject(path) as XMLNodeList;
	}

	public XMLNode GetNode(string path) {
		return GetObject(path) as XMLNode;
	}

	public string GetValue(string path) {
		return GetObject(path) as string;
	}
	
	private object GetObject(string path) {
		// Each segment is a key, except after a list, where the next segment is an integer index:
		// "items>2>name" reads key items, takes entry 2, then reads its name. A path ending on a
		// list returns the list.
		string[] split = path.Split('>');
		XMLNode node = this;
		XMLNodeList list = null;
		bool bIsList = false;

		for (int i = 0; i < split.Length; i++) {
			if (bIsList == true) {
				node = (XMLNode)list[int.Parse(split[i])];
				bIsList = false;
			} else {
				object obj = node[split[i]];

				if (obj is ArrayList) {
					list = (XMLNodeList)obj;
					bIsList = true;
				} else {
					return obj;
				}
			}
		}

		if (bIsList == true) {
			return list;
		}

		return node;
	}
}
