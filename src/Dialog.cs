/// <summary>
/// A dialog opened with a context object, which DialogUtil sets before the dialog is shown.
/// </summary>
public class Dialog<T> : Dialog
{
    protected T dialogContext;

    public void SetContext(T context)
    {
        dialogContext = context;
    }
}
