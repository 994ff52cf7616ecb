/*
 * Error value carried in request results. The parameterless constructor starts with code -1 and
 * "???", and PopulateFromJSON fills it from the desc and code keys.
 */
namespace ZenroRa
{	
	public class APIError : IJSONEntity
	{
		private int _code = -1;
		private string _description = "???";
		
		public APIError(){}
		
		public APIError(int code, string description)
		{
			this._code = code;
			this._description = description;
		}
		
		public int code{get{return _code;}}
		
		public string description{get{return _description;}}
		
		public void PopulateFromJSON(JSONWrapper json)
		{
			json.Get("desc", ref _description);
			json.Get("code", ref _code);
		}
	}
}
