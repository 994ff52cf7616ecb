/*
 * Project description read from JSON. A Project has an id (-1 when absent), a name (null when
 * absent) and a list of ProjectInstance settings. Each ProjectInstance is a set of optional
 * strings that become null when missing. The ToString overrides format these, with Project listing
 * each instance comma-separated inside its settings block.
 */
using System;
using System.Collections.Generic;

namespace ZenroRa
{
	public class Project : IJSONEntity
	{
		public int id;
		public string name = null;

		public List<ProjectInstance> settings = new List<ProjectInstance>();
		
		public Project(){}
	
	    public void PopulateFromJSON(JSONWrapper json)
		{
			id = json.Get("id", ref id) ? id : -1;
			name = json.Get("name", ref name) ? name : null;
			
			json.Get<ProjectInstance>("settings", ref settings);
		}
		
		public override string ToString()
		{
			return string.Format("[Project id:{0} name:{1} settings:{2} ]", id, name, SettingsToString());
		}
		
		private string SettingsToString()
		{
			string str = string.Format("[ProjectInstances count:{0} values:[", settings.Count);
			for (int i=0 ; i < settings.Count ; i ++)
			{
				// The comma goes before every entry except the first.
				str += (i == 0 ? string.Empty : ",") +  settings[i];
			}
			return str + "] ]";
		}
	}
	
	public class ProjectInstance : IJSONEntity
	{
		public string edition = null;
		public string price = null;
		public string title = null;
		public string availableDate = null;

		public ProjectInstance(){}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			edition = json.Get("edition", ref edition) ? edition : null;
			price = json.Get("price", ref price) ? price : null;
			title = json.Get("title", ref title) ? title : null;
			availableDate = json.Get("availableDate", ref availableDate) ? availableDate : null;
		}
		
		public override string ToString()
		{
			return string.Format("[ProjectInstance edition:{0} price:{1} title:{2} availableDate:{3} ]", edition, price, title, availableDate);
		}
	}
}
