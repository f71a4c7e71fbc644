/*
 * Wraps one cache-control record: an action, a call name, a context and a numeric context id, all
 * read from the dictionary on demand.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class CacheControlEntity : Entity
    {
        public const string TypeName = "v_cache_control";

        public CacheControlEntity(IDictionary<string, object> dict) : base(TypeName, dict)
        {
            // Type and Id are both overwritten with the type name after base construction. Every
            // instance therefore shares one fixed Id, and there is no non-empty-Id check.
            Type = TypeName;
            Id = TypeName;
        }

        public String Action
        {
            get { return MapToString("action"); }
        }

        public String Call
        {
            get { return MapToString("call"); }
        }

        public String Context
        {
            get { return MapToString("context"); }
        }

        public UInt32 ContextId
        {
            // Reads the record's own "id" key, which is unrelated to the fixed Id set in the
            // constructor.
            get { return MapToUInt("id"); }
        }
    }
}
