/*
 * Wraps an employee portrait record whose Id must be non-empty and turns its picture URL into a
 * bare picture name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ELVABEX.MVCS.Model
{
  public class ClubUserEmployeePortraitEntity : Entity
  {
    public const string TypeName = "v_employee_portrait";

    public ClubUserEmployeePortraitEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
    {
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
    }

    public string EmployeeType
    {
      get { return MapToString("v_employee_type", string.Empty); }
    }

    public string PicName
    {
      get
      {
        var picture = MapToString("v_pic_url", string.Empty);

        if (picture.Contains(@"http://"))
        {
          picture = picture.Split('/').Last();
        }
        else
        {
          picture = picture.Split('/')[1];
        }

        return picture.Replace(@".swf", string.Empty);
      }
    }

    public bool WasPlayer
    {
      get { return MapToBool("was_player", false); }
    }
  }
}
