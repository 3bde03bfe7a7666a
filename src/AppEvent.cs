/// <summary>
/// An event sent through the EventDispatcher, named by its type string.
/// </summary>
public class AppEvent
{
    public string type;

    public AppEvent(string type)
    {
        this.type = type;
    }
}

/// <summary>
/// An event that carries a value.
/// </summary>
public class AppEvent<T> : AppEvent
{
    public T data;

    public AppEvent(string type, T data) : base(type)
    {
        this.data = data;
    }
}
