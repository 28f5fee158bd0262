// The device's part of input for the start: typed commands, from standard input and from --do arguments, reach the
// game through uGUI's event system as a tap does, one a frame, once the game's player is created; a command waits a
// few seconds' frames for its path to come up:
//   click PATH        pointer down, up and click on the active object at that hierarchy path ("UIRoot/UIMain/Root/btn")
//   type PATH TEXT    the InputField at PATH gets TEXT as typed, character by character, then the edit ends
//   tree [PATH]       the active hierarchy (below PATH), with each Text's text: what the screen shows
//   show SCREEN [FIELD=VALUE]...   WndMgr.Show of the screen of that class name, with its data's fields set
// A path with no active object, or a command that is not one of these, is refused with a line that says so.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using GameEvent;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class DeviceInput
{
    // Frames that a command waits for its path to come up (a screen loading), as a user waits to tap; then it is done or refused.
    const int kWaitFrames = 300;
    static readonly ConcurrentQueue<string> sCommands = new ConcurrentQueue<string>();
    static bool sPlayerCreated;
    static string sCommand;
    static int sWaited;

    /// <summary>
    /// The boot scene's EventSystem, and the frame callback that takes the commands once the player is created.
    /// </summary>
    public static void Start()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        EventMgr.I.RegisterEvent(TEventType.ClientPlayerCreated, () => sPlayerCreated = true, typeof(DeviceInput));
        Engine.AddPhaseCallback(FramePhase.Update, () =>
        {
            if (!sPlayerCreated || sCommand == null && !sCommands.TryDequeue(out sCommand))
            {
                return;
            }
            // The path as Do takes it: the rest of the command, for type its first word.
            var (verb, rest) = Parse(sCommand);
            if (rest.Length > 0 && verb != "show" && Find(verb == "type" ? rest.Split(' ', 2)[0] : rest) == null && ++sWaited < kWaitFrames)
            {
                return;
            }
            Console.WriteLine(Do(sCommand));
            sCommand = null;
            sWaited = 0;
        });
    }

    public static void Enqueue(string command) => sCommands.Enqueue(command);

    /// <summary>
    /// Standard input's lines, read on a thread of their own, are taken after the --do commands.
    /// </summary>
    public static void ReadStandardInput()
    {
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Enqueue(line.Trim());
                }
            }
        }) { IsBackground = true, Name = "stdin" }.Start();
    }

    /// <summary>
    /// Does one command; returns the line that reports it.
    /// </summary>
    public static string Do(string command)
    {
        var (verb, rest) = Parse(command);
        switch (verb)
        {
            case "click" when rest.Length > 0:
                return Click(rest);
            case "type" when rest.Length > 0:
                return Type(rest);
            case "tree":
                return Tree(rest);
            case "show" when rest.Length > 0:
                return Show(rest);
            default:
                return $"[Player] refused \"{command}\": the commands are click PATH, type PATH TEXT, tree [PATH], show SCREEN";
        }
    }

    // A command's verb and the rest of it.
    static (string verb, string rest) Parse(string command)
    {
        var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        return (parts.Length > 0 ? parts[0] : "", parts.Length > 1 ? parts[1].Trim() : "");
    }

    static string Click(string path)
    {
        var target = Find(path);
        if (target == null)
        {
            return $"[Player] click refused: no active object at {path}";
        }
        var pointer = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        var pressed = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(pressed ?? target, pointer, ExecuteEvents.pointerUpHandler);
        var clicked = ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
        return clicked != null ? $"[Player] clicked {path}" : $"[Player] clicked {path}: nothing there takes a click";
    }

    static string Type(string rest)
    {
        var parts = rest.Split(' ', 2);
        var target = Find(parts[0]);
        if (target == null)
        {
            return $"[Player] type refused: no active object at {parts[0]}";
        }
        if (!target.TryGetComponent<InputField>(out var field))
        {
            return $"[Player] type refused: {parts[0]} has no InputField";
        }
        var text = "";
        field.text = text;
        foreach (var c in parts.Length > 1 ? parts[1] : "")
        {
            var added = field.onValidateInput != null ? field.onValidateInput(text, text.Length, c) : c;
            if (added != '\0')
            {
                field.text = text += added;
            }
        }
        field.onEndEdit.Invoke(field.text);
        return $"[Player] typed \"{field.text}\" into {parts[0]}";
    }

    static string Tree(string path)
    {
        var roots = path.Length == 0 ? Roots() : new[] { Find(path) };
        if (roots[0] == null)
        {
            return $"[Player] tree refused: no active object at {path}";
        }
        var sb = new StringBuilder("[Player] tree " + path);
        foreach (var root in roots)
        {
            Write(sb, root.transform, 1);
        }
        return sb.ToString();
    }

    static void Write(StringBuilder sb, Transform t, int depth)
    {
        sb.Append('\n').Append(' ', depth * 2).Append(t.name);
        var shown = t.TryGetComponent<Text>(out var text) ? text.text ?? "" : t.TryGetComponent<TMP_Text>(out var tmp) ? tmp.text ?? "" : null;
        if (shown != null)
        {
            sb.Append(" \"").Append(shown.Replace("\n", "\\n")).Append('"');
        }
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                Write(sb, child, depth + 1);
            }
        }
    }

    // "show SCREEN [FIELD=VALUE]...": the screen's data, if it takes data, has its type's defaults but for the fields named,
    // as its caller would set them (the home state opens UIMain with status=Shop).
    static string Show(string rest)
    {
        var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var types = typeof(UIBase).Assembly.GetTypes()
            .Where(t => t.Name == words[0] && typeof(UIBase).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition).ToList();
        if (types.Count != 1)
        {
            return types.Count == 0
                ? $"[Player] show refused: no screen named {words[0]}"
                : $"[Player] show refused: {words[0]} names {string.Join(", ", types.Select(t => t.FullName))}";
        }
        var holder = types[0];
        while (holder != null && !(holder.IsGenericType && holder.GetGenericTypeDefinition() == typeof(UIBase<>)))
        {
            holder = holder.BaseType;
        }
        var data = holder == null ? null : (UIData)Activator.CreateInstance(holder.GetGenericArguments()[0]);
        foreach (var pair in words.Skip(1))
        {
            var eq = pair.IndexOf('=');
            var field = eq > 0 ? data?.GetType().GetField(pair.Substring(0, eq)) : null;
            if (field == null)
            {
                return $"[Player] show refused: {words[0]}'s data has no field {pair}";
            }
            var value = pair.Substring(eq + 1);
            try
            {
                field.SetValue(data, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value, true)
                    : Convert.ChangeType(value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                return $"[Player] show refused: {value} is no {field.FieldType.Name}";
            }
        }
        WndMgr.Show(types[0], data);
        return $"[Player] show {rest}";
    }

    static GameObject[] Roots()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToArray();
    }

    // The active object at a path of names from a root of the scene; where names repeat, every branch is tried.
    static GameObject Find(string path)
    {
        var names = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        return names.Length == 0 ? null : Roots().Select(r => Find(r.transform, names, 0)).FirstOrDefault(g => g != null);
    }

    static GameObject Find(Transform t, IReadOnlyList<string> names, int index)
    {
        if (t.name != names[index] || !t.gameObject.activeInHierarchy)
        {
            return null;
        }
        if (index == names.Count - 1)
        {
            return t.gameObject;
        }
        foreach (Transform child in t)
        {
            var found = Find(child, names, index + 1);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
