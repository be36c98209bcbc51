/*
 * Holds a robot's sequence of timestamped items and steps through them with one shared cursor,
 * CurrentIndex, which starts at 0. AddItem numbers items by their position. SetSelectedItem,
 * GoNext, GetItem and GetInterval each read or move that cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infra.SystemViem
{
  public class SystemViewRecording
  {
    public RobotType RobotType;
    public string RobotSerial;
    public DateTime StartDateTime;
    public DateTime EndDateTime;
    public int DelearID;
    public int UserId;
    public UserType UserType;
    public SystemViewPreset SystemViewPreset;
    public List<SystemViewRecordingItem> RocordingItems;
    public int CurrentIndex;


    public SystemViewRecording()
    {
      RobotType = RobotType.None;
      RobotSerial = "";
      StartDateTime = System.DateTime.Now;
      EndDateTime = System.DateTime.Now;
      DelearID = 0;
      UserId = 0;
      UserType = UserType.None;
      SystemViewPreset = new SystemViewPreset();
      RocordingItems = new List<SystemViewRecordingItem>();
    }

    public void AddItem(SystemViewRecordingItem item)
    {
      // Index equals the item's position in the list, so the third item added gets Index 2.
      item.Index = RocordingItems.Count;
      RocordingItems.Add(item);
    }

    public SystemViewRecordingItem SetSelectedItem(int index)
    {
      CurrentIndex = index;
      return RocordingItems[CurrentIndex];
    }

    public bool GoNext()
    {
      // Reaching Count returns false but leaves CurrentIndex at Count. With 3 items, index 2
      // becomes 3, so a GetItem call after a false result throws ArgumentOutOfRangeException.
      CurrentIndex++;
      if (CurrentIndex == RocordingItems.Count)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns null at the last item. Otherwise it returns the gap from this item's Timestamp to
    /// the next one's, so stamps 2 s apart give 00:00:02.
    /// </summary>
    public TimeSpan? GetInterval()
    {
      if (CurrentIndex == RocordingItems.Count - 1)
        return null;

      return (RocordingItems[(CurrentIndex + 1)].Timestamp - RocordingItems[CurrentIndex].Timestamp);
    }

    public SystemViewRecordingItem GetItem()
    {
      // Re-stamps Index with the cursor position before returning the item.
      RocordingItems[CurrentIndex].Index = CurrentIndex;
      return RocordingItems[CurrentIndex];
    }
  }
}
