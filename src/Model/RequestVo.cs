/*
 * Abstract base for request values keyed by a type string and an id, compared by value: hashing
 * uses only Id, and equality requires matching Type and Id.
 */
using System;

namespace ELVABEX.MVCS.Model {

	public abstract class RequestVo : IEquatable<RequestVo> {

		protected RequestVo(string type, string id) {
			Type = type;
			Id = id;
		}

		public string Type { get; protected set; }
		public string Id { get; protected set; }

		public override bool Equals(object obj) {
			return Equals(obj as RequestVo);
		}

		public override int GetHashCode() {
			return Id.GetHashCode();
		}

		public bool Equals(RequestVo other) {
			// A null or empty Id on either side makes the result false, so such a request equals
			// nothing, not even itself.
			return other != null && !string.IsNullOrEmpty(Id) && !string.IsNullOrEmpty(other.Id) && Type == other.Type && Id == other.Id;
		}

	}

}
