/*
 * Base for API requests: a command name, sent as cmd, plus parameters supplied by the subclass.
 * RequestState is the outcome handed to completion callbacks, and it counts as SUCCESS exactly
 * when no error is attached.
 */
using System.Collections.Generic;

namespace ZenroRa
{
	public abstract class RequestBase
	{
		private string name;
		
		public RequestBase(string name)
		{
			this.name = name;
		}
		
		public string GetName()
		{
			return name;
		}
		
		public abstract Dictionary<string, string> GetParams();
	}
	
	public struct RequestState
	{
		public enum Result{ERROR, SUCCESS};
		
		public readonly float time;
		public readonly APIError error;
		
		public RequestState(APIError error, float time)
		{
			this.error = error;
			this.time = time;
		}
		
		public Result result{get{return error == null ? Result.SUCCESS : Result.ERROR;}}
	}
}
