// The host: the engine's part of a run and no more. It builds scenes from SceneTable, starts the game's
// server stand-in, loads Home, and turns typed commands (the player's input) into engine input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>Game time that passes after each command, so that dialogs and fades finish.</summary>
    public const float CommandSeconds = 1f;

    static bool registered;

    public bool Quit { get; private set; }

    public void Start(string dataPath = null)
    {
        EngineHost.Reset(dataPath);
        if (!registered)
        {
            SceneTable.Register();
            registered = true;
        }
        BaseAPI.BaseUrl = GameServer.Start();
        SceneManager.LoadScene("Home");
        EngineHost.Advance(CommandSeconds);
    }

    public void Stop()
    {
        GameServer.Stop();
    }

    /// <summary>Runs one typed command; returns false on quit.</summary>
    public bool Run(string line)
    {
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return true;
        }
        string arg = parts.Length > 1 ? line.Trim().Substring(parts[0].Length).Trim() : "";
        switch (parts[0])
        {
            case "show":
                return true;
            case "quit":
                Quit = true;
                return false;
            case "wait":
                EngineHost.Advance(float.Parse(arg, CultureInfo.InvariantCulture));
                return !CheckQuit();
            case "back":
                Input.PressKey(KeyCode.Escape);
                break;
            case "call":
                Call(parts[1], parts.Skip(2).SelectMany(p => p.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray());
                break;
            case "click":
                Click(arg);
                break;
            case "tap":
                Tap(parts[1], parts[2]);
                break;
            case "scroll":
                Scroll(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture));
                break;
            case "type":
                Type(parts[1], parts.Length > 2 ? parts[2] : "");
                break;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                return true;
        }
        EngineHost.Advance(CommandSeconds);
        return !CheckQuit();
    }

    bool CheckQuit()
    {
        Quit = Quit || EngineHost.QuitRequested;
        return Quit;
    }

    public static T Find<T>() where T : Component
    {
        return Live<T>().LastOrDefault();
    }

    public static IEnumerable<T> Live<T>() where T : Component
    {
        return EngineHost.LiveObjects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<T>());
    }

    static Component FindComponent(string typeName)
    {
        return Live<Component>().LastOrDefault(c => c.GetType().Name == typeName)
            ?? throw new ArgumentException("no live " + typeName);
    }

    /// <summary>`call Type.Method args`: the handler a scene's button is wired to.</summary>
    public void Call(string target, params string[] args)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var type = typeof(HomeController).Assembly.GetTypes().First(t => t.Name == typeName);
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .First(m => m.Name == methodName && m.GetParameters().Length >= args.Length
                && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        object self = method.IsStatic ? null : FindComponent(typeName);
        var values = method.GetParameters()
            .Select((p, i) => i >= args.Length ? p.DefaultValue
                : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
                : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(self, values);
    }

    /// <summary>`click Name`: the active, interactable button whose object has that name.</summary>
    public void Click(string name)
    {
        var button = Live<Button>().LastOrDefault(b => b.gameObject.name == name && b.interactable)
            ?? throw new ArgumentException("no button " + name);
        button.onClick.Invoke();
    }

    /// <summary>`tap Type x y`: a pointer click at a point local to the component's transform.</summary>
    public void Tap(string typeName, string point)
    {
        var xy = point.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        var target = FindComponent(typeName);
        // An open dialog's full-screen background, or a full-screen page, takes every tap under it.
        var covers = Live<Dialog>().Concat<Component>(Live<Opening>()).Concat(Live<StoryEnding>());
        if (covers.Any(cover => !target.transform.IsChildOf(cover.transform)))
        {
            return;
        }
        Vector2 position = target.transform.TransformPoint(new Vector3(xy[0], xy[1], 0));
        var eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current)
        {
            position = position,
            pressPosition = position,
        };
        foreach (var handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(eventData);
        }
    }

    /// <summary>`scroll Type dy`: a drag that moves the component's scroll content up by dy.</summary>
    public void Scroll(string typeName, float dy)
    {
        var scrollRect = FindComponent(typeName).gameObject.GetComponentInChildren<ScrollRect>();
        scrollRect.content.anchoredPosition += new Vector2(0, dy);
    }

    /// <summary>`type FieldName text`: what the player types into an input field.</summary>
    public void Type(string name, string text)
    {
        var field = Live<InputField>().LastOrDefault(f => f.gameObject.name == name)
            ?? throw new ArgumentException("no input field " + name);
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    /// <summary>What the screen holds: the scene, open dialogs, texts and buttons.</summary>
    public string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        sb.AppendLine("dialogs: " + string.Join(", ", Live<Dialog>().Select(d => d.GetType().Name)));
        foreach (var text in Live<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            sb.AppendLine("text " + text.gameObject.name + ": " + text.text);
        }
        // The challenge round's tiles, each at its centre local to the round (the point to tap).
        foreach (var items in Live<ChallengeInitItems>())
        {
            foreach (var tile in items.transform.Find("content").GetComponentsInChildren<Image>())
            {
                Vector3 centre = items.transform.InverseTransformPoint(tile.transform.position);
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "tile {0}: {1:0.#} {2:0.#}", tile.sprite.name, centre.x, centre.y));
            }
        }
        sb.Append("buttons: " + string.Join(", ", Live<Button>().Where(b => b.interactable).Select(b => b.gameObject.name).Distinct()));
        return sb.ToString();
    }
}
