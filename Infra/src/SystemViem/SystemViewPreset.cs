using System.Collections.Generic;
using Infra.DatabaseObjects;
using Newtonsoft.Json;

namespace Infra.SystemViem
{
    /// <summary>
    /// A view preset whose Preset column is the JSON list of its items. EndInit turns it into Items.
    /// </summary>
    public class SystemViewPreset : SystemViewPresetBase, System.ComponentModel.ISupportInitialize
    {
        public List<SystemViewPresetItem> Items { get; set; }

        public bool IsUserPreset { get => _isUserPreset; set => _isUserPreset = value; }

        public SystemViewPreset()
        {
            Items = new List<SystemViewPresetItem>();
        }

        #region ISupportInitialize

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (!string.IsNullOrEmpty(Preset))
                Items = JsonConvert.DeserializeObject<List<SystemViewPresetItem>>(Preset);
        }
        #endregion
    }
}
