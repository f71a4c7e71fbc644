/*
 * Base for aggregates. It stores a type name and uses a fresh random Guid string as Id, so two
 * aggregates built from the same data still get different Ids.
 */
using System;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class Aggregate : IAggregate {
		//----------------------------------------------------------------------
		public const string IdSeparator = "/";

		//----------------------------------------------------------------------
		public Aggregate(string type) {
			Id = Guid.NewGuid().ToString();
			Type = type;
		}

		//----------------------------------------------------------------------
		public string Id { get; protected set; }
		public string Type { get; protected set; }
	}

	//--------------------------------------------------------------------------
	[Serializable]
	public class AggregateException : Exception {
		/// <summary>
		/// Declared in this namespace, so it is a separate type from System.AggregateException.
		/// </summary>
		public AggregateException(string message) : base(message) {}
	}
}
