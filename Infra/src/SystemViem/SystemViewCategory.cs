/*
 * Describes a category of system-view parameters for a robot type, with a header and an order. Its
 * mainboard-version and parameter-ID lists are parsed from JSON strings held by the base class,
 * and this happens only in EndInit. The constructors set the remaining fields, and DictionaryParam
 * holds view objects keyed by int.
 */
using Infra.DatabaseObjects;
using Infra.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Infra.SystemViem
{
  public class SystemViewCategory : SystemViewCategoryBase, System.ComponentModel.ISupportInitialize
  {
    private JsonSerializerSettings settings = new JsonSerializerSettings { Formatting = Formatting.None };

    public Dictionary<int, IViewDataObjectBase> DictionaryParam;
    public List<int> MBVersionsList { get; set; }
    public List<int> ParameterIDList { get; private set; }

    public SystemViewCategory()
    {
      SystemViewCategoryID = 0;
      RobotType = 0;
      Header = "";
      DictionaryParam = new Dictionary<int, IViewDataObjectBase>();
      ParameterIDList = new List<int>();
      MBVersionsList = new List<int>();
      // Ordering defaults to 100 when no order is given.
      OrderID = 100;
    }

    /// <summary>
    /// Copies the stored JSON strings but not the parsed lists, which stay empty until EndInit
    /// parses them.
    /// </summary>
    public SystemViewCategory(SystemViewCategoryBase baseObj)
    {
      SystemViewCategoryID = baseObj.SystemViewCategoryID;
      RobotType = baseObj.RobotType;
      Header = baseObj.Header;
      DictionaryParam = new Dictionary<int, IViewDataObjectBase>();
      ParameterIDList = new List<int>();
      MBVersionsList = new List<int>();
      OrderID = baseObj.OrderID;
      MainboardVersions = baseObj.MainboardVersions;
      Parameters = baseObj.Parameters;
    }

    /// <summary>
    /// Keeps the caller's list reference, so later edits to that list show here, and leaves
    /// ParameterIDList null.
    /// </summary>
    public SystemViewCategory(int id, int robotType, string header, List<int> mainboardVersion, int orderID)
    {
      SystemViewCategoryID = id;
      RobotType = robotType;
      DictionaryParam = new Dictionary<int, IViewDataObjectBase>();
      Header = header;
      MBVersionsList = mainboardVersion;
      OrderID = orderID;
    }

    /// <summary>
    /// Stores the caller's dictionary itself rather than a copy, and leaves both lists null.
    /// </summary>
    public SystemViewCategory(string header, Dictionary<int, IViewDataObjectBase> parameters)
    {
      Header = header;
      DictionaryParam = parameters;
    }

    #region ISupportInitialize

    public void BeginInit()
    {
    }

    /// <summary>
    /// Each list is replaced only when its JSON is non-empty. For example, MainboardVersions
    /// "[2,5]" gives MBVersionsList [2, 5], while an empty Parameters keeps whatever
    /// ParameterIDList already held.
    /// </summary>
    public void EndInit()
    {
      if (!string.IsNullOrEmpty(MainboardVersions))
        MBVersionsList = JsonConvert.DeserializeObject<List<int>>(MainboardVersions, settings);

      if (!string.IsNullOrEmpty(Parameters))
        ParameterIDList = JsonConvert.DeserializeObject<List<int>>(Parameters, settings);
    }
    #endregion

  }
}
