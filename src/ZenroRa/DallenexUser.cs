/*
 * Models a player read from JSON and keeps one known user per id. PopulateFromJSON fills a User,
 * then registers it with the client's UserManager, whose AddUser replaces an earlier user with the
 * same id. GetPresentableName falls back from the username to the Facebook name to "Unknown".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

namespace ZenroRa
{
	[Serializable]
	public class User : IJSONEncodable, IJSONEntity
	{
		public string username{
			get{ return _username; }
		}
		private string _username;
		public string email;
		public int id = -1;
		public string facebookID;
		
		public Progress progress = new Progress();

		public virtual void PopulateFromJSON(JSONWrapper json)
		{	
			// If Get reports a missing key, username and email become null and id becomes -1, so
			// the object keeps no earlier values for them.
			_username =  json.Get("username", ref _username) ? _username : null;
			id = json.Get("id", ref id) ? id : -1;
			email = json.Get("email", ref email) ? email : null;
			json.Get("facebookID", ref facebookID);
			
			json.Get<Progress>("progress", ref progress);

			DallenexClientAPI.instance.userManager.AddUser (this);
		}
		
		public bool isGuest()
		{
			// A guest has neither a Facebook ID nor an email; isGuestOrFacebook checks the email
			// alone.
			if (facebookID == null && email == null)
			{
				return true;
			}
			return false;
		}
		
		public bool isGuestOrFacebook()
		{
			if (email == null)
			{
				return true;
			}
			return false;
		}
		
		public override string ToString ()
		{
			return string.Format ("[User id:{0} username:{1} email:{2} facebookID:{3} ]", id, username, email, facebookID);
		}
		
		public virtual string ConvertToJSON()
		{
			return "{}";
		}
		
		public string GetFacebookName()
		{
			if (facebookID == null)
			{
				return null;
			}
			
			// The local player's name comes from the wrapper; anyone else must be in the friend
			// list, and an empty name counts as none.
			if (facebookID == FacebookWrapper.facebookID)
			{
				return string.IsNullOrEmpty(FacebookWrapper.facebookName) ? null : FacebookWrapper.facebookName;
			}
			
			FacebookWrapper.Friend friend = FacebookWrapper.friends.Find(obj => obj.id == facebookID);
			if (friend == null)
			{
				return null;
			}
			
			return string.IsNullOrEmpty(friend.name) ? null : friend.name;
		}
		
		public string GetPresentableName()
		{
			return username == null ? (GetFacebookName() == null ? "Unknown" : GetFacebookName()) : username;
		}
	}
	
	public class UserProvider : IUserProvider
	{
		public User CreateUser ()
		{
			return new User ();
		}
	}
	
	[Serializable]
	public class UserManager
	{
		public readonly User localUser;	
		public readonly List<User> knownUsers = new List<User>();
		private readonly IUserProvider provider;
		
		public UserManager (IUserProvider provider)
		{
			this.provider = provider;
			localUser = this.provider.CreateUser ();
		}

		public void ClearUser()
		{
			// Only id and Facebook ID are reset; username, email and progress stay on the same
			// readonly localUser.
			localUser.id = -1;
			localUser.facebookID = null;
		}
		
		public User GetUser (int id)
		{
			return knownUsers.Find (item => item.id == id);
		}
		
		public void AddUser (User user)
		{
			// Users whose id is still -1 match each other, so adding one replaces the previous id
			// -1 user.
			User existing = GetUser (user.id); 
			if (existing != null)
				knownUsers.Remove (existing);
			
			knownUsers.Add (user);
		}
	}
}
