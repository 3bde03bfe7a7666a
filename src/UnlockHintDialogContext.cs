using System;

public class UnlockHintDialogContext : DialogContext
{
    /// <summary>
    /// Runs once the hint has been paid for.
    /// </summary>
    public Action OnHintUnlocked { get; set; }
}
