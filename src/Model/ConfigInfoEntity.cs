/*
 * Wraps the "v_config_info" record and exposes its language code, media host and world as strings,
 * each with an empty-string fallback; like the gateway entity, it keeps the Type and Id the base
 * constructor sets.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class ConfigInfoEntity : Entity
  {
    public const string TypeName = "v_config_info";

    public ConfigInfoEntity(IDictionary<string, object> dict) : base(TypeName, dict)
    {
    }

    public string LanguageCode
    {
      get { return MapToString("lcode", string.Empty); }
    }

    public string MediaHost
    {
      get { return MapToString("media_host", string.Empty); }
    }

    public string World
    {
      get { return MapToString("world", string.Empty); }
    }
  }
}
