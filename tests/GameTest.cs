// Each test starts the game as the example does, on a fresh data folder, in an assembly load context of
// its own, so that no static state of the game or the engine stand-in carries over from another test.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    AssemblyLoadContext context;
    object host;

    protected GameTest()
    {
        Start();
    }

    /// <summary>Starts the program anew on the same saved data.</summary>
    protected void Restart()
    {
        Invoke("Stop");
        Start();
    }

    void Start()
    {
        context = new GameContext();
        var example = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        host = Activator.CreateInstance(example.GetType("GameHost"));
        Invoke("Start", dataPath);
    }

    object Invoke(string method, params object[] args)
    {
        try
        {
            return host.GetType().GetMethod(method).Invoke(host, args);
        }
        catch (TargetInvocationException e)
        {
            throw e.InnerException;
        }
    }

    protected string Screen => (string)Invoke("Show");

    protected void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Invoke("Run", command);
        }
    }

    /// <summary>Runs the commands and returns what the game printed meanwhile (the platform stand-ins' lines).</summary>
    protected string Output(params string[] commands)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    /// <summary>Reads a value by a path such as "WalletManager.Instance.Coins" or "LevelManager.Instance.GetDisplayLevel()".</summary>
    protected object Value(string path)
    {
        var names = path.Split('.');
        var type = FindType(names[0]);
        object value = null;
        foreach (var name in names.Skip(1))
        {
            value = Member(type, value, name);
            type = value?.GetType();
        }
        return value;
    }

    /// <summary>The live component of that type, or null.</summary>
    protected dynamic Find(string type)
    {
        return ((IEnumerable)Value("EngineHost.LiveObjects")).Cast<dynamic>()
            .Select(go => (object)go.GetComponent(type)).LastOrDefault(c => c != null);
    }

    /// <summary>The value of an object's field, private or not.</summary>
    protected static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>Sets a static or instance member found by a path, e.g. "NativeBilling.AnswerPaid".</summary>
    protected void Set(string path, object newValue)
    {
        int dot = path.LastIndexOf('.');
        var owner = path.Substring(0, dot).Contains('.') ? Value(path.Substring(0, dot)) : null;
        var type = owner?.GetType() ?? FindType(path.Substring(0, dot));
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
        var name = path.Substring(dot + 1);
        var field = type.GetField(name, all);
        if (field != null)
        {
            field.SetValue(owner, newValue);
            return;
        }
        type.GetProperty(name, all).SetValue(owner, newValue);
    }

    Type FindType(string name)
    {
        return context.Assemblies.SelectMany(a => a.GetTypes()).First(t => t.Name == name);
    }

    static object Member(Type type, object target, string name)
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
        if (name.EndsWith("()"))
        {
            return type.GetMethod(name.Substring(0, name.Length - 2), all, Type.EmptyTypes).Invoke(target, null);
        }
        var field = type.GetField(name, all);
        return field != null ? field.GetValue(target) : type.GetProperty(name, all).GetValue(target);
    }

    public void Dispose()
    {
        Invoke("Stop");
        try
        {
            Directory.Delete(dataPath, true);
        }
        catch (IOException)
        {
        }
    }

    /// <summary>Loads the game, the start and the stand-ins afresh; the framework and test libraries are shared.</summary>
    class GameContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            bool own = name.Name is "Example" or "Game" or "Stubs" || name.Name.StartsWith("SixLabors");
            return own && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }
}
