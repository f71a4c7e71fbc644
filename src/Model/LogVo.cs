/*
 * Serializable log record with a numeric type, a message, string key-value infos and a stack
 * trace. Properties are set only in the constructor, and the infos dictionary is stored as the
 * same reference the caller passed, not a copy.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	[Serializable]
	public class LogVo
	{
		#region Properties

		public int Type{get;private set;}

		public string Message {get;private set;}
        
        public Dictionary<string, string> Infos{get;private set;}

        public string StackTrace {get;private set;}

		#endregion

		#region Public Constructors

        public LogVo(int type, string message, Dictionary<string, string> infos, string stackTrace)
		{
			Type = type;
			Message = message;
			Infos = infos;
            StackTrace = stackTrace;
		}
		#endregion
	}
}
