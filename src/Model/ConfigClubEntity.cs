/*
 * Holds the club configuration as a single entity whose Type and Id are both forced to
 * "v_config_club", and exposes three nested FluorineFx ASObject sections.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
  public class ConfigClubEntity : Entity
  {
    public const string TypeName = "v_config_club";

    public ConfigClubEntity(IDictionary<string, object> dict) : base(TypeName, dict)
    {
      Type = TypeName;
      Id = TypeName;
    }

    public ASObject LoginBoni
    {
      // Direct cast: a value of any other type throws InvalidCastException, while a null value
      // comes back as null; the two getters below work the same way.
      get { return (ASObject)this["login_boni"]; }
    }

    public ASObject ClubConfig
    {
      get { return (ASObject)this["club_config"]; }
    }

    public ASObject TopPlayer
    {
      get { return (ASObject)this["topPlayer"]; }
    }
  }
}
