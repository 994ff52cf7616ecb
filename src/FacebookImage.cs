/*
 * Creates a game object that shows a Facebook user's profile picture and reuses pictures already
 * downloaded. GetProfileImage attaches a FacebookImage holding either the cached StreamingImage
 * for that user ID or a new one pointing at the Graph API picture URL. LoadImage downloads the URL
 * and accepts the body only when a CONTENT-TYPE header says PNG or JPEG. It then caches the
 * texture and calls OnImageLoaded, which puts a quad showing it under the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookImage : MonoBehaviour
{
	/// <summary>
	/// Kept oldest first; once it holds more than cacheLimit images the first is dropped, so with
	/// the default of 50 the 51st add removes index 0.
	/// </summary>
	static readonly List<StreamingImage> cache = new List<StreamingImage>();
	public static int cacheLimit = 50;

	public static FacebookImage GetProfileImage(string userId)
	{
		GeekLog.Log<FacebookImage>("GetProfileImage( {0} )", userId);

		GameObject root = new GameObject("FacebookProfileImage_" + userId);

		StreamingImage image = cache.Find(obj => obj.userId == userId);
		if (image == null)
		{
			image = new StreamingImage()
			{
				uri = "https://graph.facebook.com/" + userId + "/picture",
				userId = userId
			};
		}

		root.AddComponent<FacebookImage>().image = image;

		return root.GetComponent<FacebookImage>();
	}

	StreamingImage image;

	void Start()
	{
	}

	void OnImageLoaded()
	{
		GameObject child = CustomMappedQuad.CreateFromTexture(image.texture, 4).gameObject;
		child.name = "Image";

		child.transform.parent = transform;
		child.transform.localPosition = Vector3.zero;
		child.layer = gameObject.layer;
	}

	IEnumerator LoadImage()
	{
		GeekLog.Log<FacebookImage>("LoadImage( {0} )", image.uri);

		WWW w = new WWW(image.uri);
		yield return w;

		bool isValid = false;
		GeekLog.Log<FacebookImage>("LoadImage( {0} ) - Headers: {1} Bytes: {2}", image.uri, w.responseHeaders.Count, w.bytes);
		foreach(KeyValuePair<string, string> pair in w.responseHeaders)
		{
			GeekLog.Log<FacebookImage>("LoadImage( {0} ) - Header: {1},{2}", image.uri, pair.Key.Trim(), pair.Value.Trim());
			// The key match is exact and case-sensitive after trimming, so a header named
			// Content-Type is not matched.
			if (pair.Key.Trim() == "CONTENT-TYPE" && (pair.Value.Trim() == "image/png" || pair.Value.Trim() == "image/jpeg"))
			{
				isValid = true;
				break;
			}
		}
		if (!isValid)
			yield break;

		// 50x50 is only a starting size; Texture2D.LoadImage resizes the texture to the decoded
		// image.
		Texture2D tex = new Texture2D(50, 50);
		tex.LoadImage(w.bytes);
		image.texture = tex;
		cache.Add(image);
		if (cache.Count > cacheLimit)
			cache.RemoveAt(0);
		OnImageLoaded();
	}

	private class StreamingImage
	{
		public string uri;
		public string userId;
		public Texture2D texture;
	}
}
