/*
 * Advert read from JSON as an image URI and a RemoteAction. The texture field is not set by this
 * parsing.
 */
using UnityEngine;

namespace ZenroRa
{
	public class Advert : IJSONEntity
	{
		public string imageURI = string.Empty;
		public RemoteAction action = new RemoteAction();
		public Texture2D texture;
		
		public Advert(){}

		public void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("imageURI", ref imageURI);
			json.Get<RemoteAction>("action", ref action);
		}
	
	}
}
