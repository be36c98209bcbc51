/*
 * Places one view model at a row and column together with a list of parameter IDs; the full
 * constructor keeps the caller's list reference rather than copying it.
 */
using System.Collections.Generic;

namespace Infra.SystemViem
{
  public class SystemViewPresetItem
  {
    public object ViewModel;
    public int Row;
    public int Column;
    public List<int> ParameterIDs;

    public SystemViewPresetItem()
    {
      ViewModel = null;
      Row = 0;
      Column = 0;
      ParameterIDs = new List<int>();
    }

    public SystemViewPresetItem(object viewModel, int row, int column, List<int> parameterIDs)
    {
      ViewModel = viewModel;
      Row = row;
      Column = column;
      ParameterIDs = parameterIDs;
    }
  }
}
