namespace Infra.Dialog
{
    /// <summary>
    /// Buttons of a test dialog. Stored as text (spaces stripped) in OkButtonText and
    /// CancelButtonText; the second names are the same buttons as the code spells them in places.
    /// </summary>
    public enum DialogsUserButton
    {
        None,
        Ok,
        Cancel,
        Yes,
        No,
        Skip,
        Retry,
        Save,
        Close,
        Update,
        Unknown,
        OK = Ok,
        Nun = None,
        update = Update,
    }
}
