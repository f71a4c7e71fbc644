/*
 * Wraps the "v_config_gateway" record and exposes its game URL; unlike the config entities that
 * force Type and Id, its constructor leaves both as the base sets them.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class ConfigGatewayEntity : Entity
  {
    public const string TypeName = "v_config_gateway";

    public ConfigGatewayEntity(IDictionary<string, object> dict) : base(TypeName, dict)
    {
    }

    public string GameUrl
    {
      get { return MapToString("game_url", string.Empty); }
    }
  }
}
