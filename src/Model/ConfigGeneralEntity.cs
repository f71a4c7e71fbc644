/*
 * Holds general configuration as a single entity whose Type and Id are forced to
 * "v_config_general", and builds face picture URLs under FacesUrl.
 */
using System.Collections.Generic;
using System.IO;

namespace ELVABEX.MVCS.Model
{
  public class ConfigGeneralEntity : Entity
  {
    public const string TypeName = "v_config_general";

    public ConfigGeneralEntity(IDictionary<string, object> dict) : base(TypeName, dict)
    {
      Type = TypeName;
      Id = TypeName;
    }

    public string FacesUrl
    {
      get { return MapToString("faces_url", string.Empty); }
    }

    public string Seed
    {
      get { return MapToString("seed", string.Empty); }
    }

    public int TimezoneOffsetUser
    {
      get { return MapToInt("timezone_offset", 0); }
    }

    public string GetFaceUrl(string picUrl)
    {
      var faceName = Path.GetFileNameWithoutExtension(picUrl);
      // The folder is the file name up to its first underscore, so "pics/ab_12.jpg" gives
      // "{FacesUrl}/8b64c/ab/ab_12.png". A name without an underscore makes Substring throw
      // ArgumentOutOfRangeException, and a null picUrl leaves the folder empty.
      var folder = faceName != null ? faceName.Substring(0, faceName.IndexOf("_", System.StringComparison.Ordinal)) : string.Empty;
      return string.Format("{0}/8b64c/{1}/{2}.png", FacesUrl, folder, faceName);
    }
  }
}
