/*
 * Extends the stored robot configuration with MainboardVersionList, which is parsed from the base
 * class's MainboardVersion JSON string in EndInit.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Infra.DatabaseObjects;

namespace Infra.RobotObjects
{
  public class RobotConfiguration : RobotConfigurationBase, System.ComponentModel.ISupportInitialize
  {
    private JsonSerializerSettings _settings = new JsonSerializerSettings
    {
      Formatting = Newtonsoft.Json.Formatting.None,
    };

    public List<int> MainboardVersionList { get; private set; }

    public RobotConfiguration()
    {
      MainboardVersionList = new List<int>();
    }

    #region ISupportInitialize

    public void BeginInit()
    {
    }

    public void EndInit()
    {
      // A null or empty string keeps the constructor's empty list, while "[1,3]" gives [1, 3].
      // Later changes to MainboardVersion show up in the list only when EndInit runs again.
      if (!string.IsNullOrEmpty(MainboardVersion))
        MainboardVersionList = JsonConvert.DeserializeObject<List<int>>(MainboardVersion, _settings);
    }
    #endregion


  }
}
