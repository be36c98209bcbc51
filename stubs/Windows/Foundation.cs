// Stand-in for Windows.Foundation (WinRT, not on this machine): the event handler type that the
// BLE stand-in raises its events with.
namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
