namespace Infra.SystemViem
{
  /// <summary>
  /// What the system view is doing: showing live or manual data, recording, or playing back a
  /// recording.
  /// </summary>
  public enum SystemViewState
  {
    Not_Recording,
    Manual,
    Live,
    Recording,
    Paused,
    Stopped,
    Playing
  }
}
