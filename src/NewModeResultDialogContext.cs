/// <summary>
/// Carries the level, whether it was won, and whether the loss counts as the first failure; all
/// three are set once in the constructor and read by NewModeResultDialog.
/// </summary>
public class NewModeResultDialogContext : DialogContext
{

    public NewModeResultDialogContext(NewModeLevelInfo levelInfo, bool isWin, bool isFirstFailure)
        : base(null)
    {
        this.LevelInfo = levelInfo;
        this.IsWin = isWin;
        this.IsFirstFailure = isFirstFailure;

    }

    public NewModeLevelInfo LevelInfo { get; private set; }

    public bool IsWin { get; private set; }
    public bool IsFirstFailure { get; private set; }

}
