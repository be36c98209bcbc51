/*
 * Rebuilds a parameter's view object from its stored type name and JSON once initialization ends,
 * then tags that object with the parameter's ID.
 */
using Infra.DatabaseObjects;
using Infra.Interfaces;
using Newtonsoft.Json;
using System;

namespace Infra.SystemViem
{
  public class SystemViewParameter : SystemViewParameterBase, System.ComponentModel.ISupportInitialize
  {
    public IViewDataObjectBase ViewDataObjectBase { get; private set; }

    #region ISupportInitialize

    public void BeginInit()
    {
    }

    /// <summary>
    /// Type, ViewDataObjectBaseJSON and SystemViewParametersID must all be set before this runs.
    /// The cast throws InvalidCastException when the resolved type doesn't implement
    /// IViewDataObjectBase.
    /// </summary>
    public void EndInit()
    {
      System.Type t = System.Type.GetType(Type);
      ViewDataObjectBase = (IViewDataObjectBase)JsonConvert.DeserializeObject(ViewDataObjectBaseJSON, t);
      ViewDataObjectBase.SetParamID(SystemViewParametersID);
    }
    #endregion

    private JsonSerializerSettings settings = new JsonSerializerSettings
    {
      Formatting = Newtonsoft.Json.Formatting.None,
    };

    public SystemViewParameter()
    {
    }
  }
}
