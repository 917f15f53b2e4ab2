// The engine's part: runs the frames and turns typed commands into the touches, keys, button
// events and physics contacts that the engine would deliver.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Start has to run before Run, since it installs the scene builder and loads the scene that every
/// command searches. Each Run answers one typed line with one line of text, reaching objects by
/// name and components by type name through reflection.
/// </summary>
public class Host
{
    /// <summary>
    /// The wait command turns seconds into whole frames at this rate and steps each one by 1/60 s,
    /// so "wait 0.5" runs 0.5 × 60 = 30 frames.
    /// </summary>
    public const int FramesPerSecond = 60;
    readonly string dataPath;

    public Host(string dataPath)
    {
        this.dataPath = dataPath;
    }

    /// <summary>A new run of the game: the engine is emptied and the first scene loads.</summary>
    public void Start()
    {
        // The engine is emptied first, so a second Start does not begin with the objects of the
        // last run. The data path and scene builder are set before LoadScene, so both are in place
        // when it runs.
        EngineHost.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        EngineHost.SceneBuilder = Scenes.Build;
        EngineHost.LoadScene("Scene_start");
    }

    public string Run(string line)
    {
        // A null separator splits on any whitespace, and empty entries are dropped. Runs of spaces
        // therefore count as one, and a blank line gives no words and the empty answer, which
        // Program does not print.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return "";
        }
        try
        {
            switch (w[0])
            {
                case "wait" when w.Length == 2:
                    // A time that rounds below one frame, such as 0.005 s (0.3 frames), runs no
                    // frames, and so does a negative time.
                    int frames = (int)Math.Round(Number(w[1]) * FramesPerSecond);
                    for (int i = 0; i < frames; i++)
                    {
                        EngineHost.Frame(1f / FramesPerSecond);
                    }
                    return "waited " + w[1] + " s";
                case "key" when w.Length == 2:
                    // Enum.TryParse is case-sensitive here, so "space" is reported as unknown
                    // while "Space" works.
                    if (!Enum.TryParse(w[1], out KeyCode key))
                    {
                        return "unknown key " + w[1];
                    }
                    EngineHost.PressKey(key);
                    return "key " + key + " is down for the next frame";
                case "call" when w.Length >= 4:
                    return Call(w);
                case "set" when w.Length == 5:
                    return Set(w);
                case "get" when w.Length == 4:
                    return Get(w);
                case "touch" when w.Length == 5:
                    return Touch(w);
                case "mouse" when w.Length == 3:
                    Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
                    return "mouse at " + Input.mousePosition;
                case "trigger" when w.Length == 4:
                    return Trigger(w);
                default:
                    return "unknown command: " + line;
            }
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown by methods and property setters run through reflection arrive
            // wrapped, so the message of the wrapped exception is answered instead.
            return "error: " + e.InnerException.Message;
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is LookupException)
        {
            // Bad numbers, wrong argument types and failed lookups become the answer line. Any
            // other exception type leaves Run.
            return e.Message;
        }
    }

    /// <summary>
    /// Handles "call Object Component Method args". The first public method with that name and
    /// argument count is taken, so overloads with equal counts cannot be told apart. Each word is
    /// converted to its parameter's type by Parse. For example, "call StartKey ActionScript
    /// TurnKey" answers "called StartKey ActionScript.TurnKey".
    /// </summary>
    string Call(string[] w)
    {
        object target = Target(w[1], w[2]);
        string[] args = w.Skip(4).ToArray();
        MethodInfo method = target.GetType().GetMethods()
            .FirstOrDefault(m => m.Name == w[3] && m.GetParameters().Length == args.Length)
            ?? throw new LookupException("no method " + w[3] + " with " + args.Length + " arguments on " + w[2]);
        ParameterInfo[] parameters = method.GetParameters();
        object result = method.Invoke(target, args.Select((a, i) => Parse(a, parameters[i].ParameterType)).ToArray());
        return "called " + w[1] + " " + w[2] + "." + w[3] + (method.ReturnType == typeof(void) ? "" : " = " + Show(result));
    }

    /// <summary>
    /// Handles "set Object Component Member value". The answer reads the member back after writing,
    /// so it shows what the field or property holds, not the typed text.
    /// </summary>
    string Set(string[] w)
    {
        object target = Target(w[1], w[2]);
        MemberInfo member = Member(target, w[3]);
        if (member is FieldInfo field)
        {
            field.SetValue(target, Parse(w[4], field.FieldType));
        }
        else
        {
            ((PropertyInfo)member).SetValue(target, Parse(w[4], ((PropertyInfo)member).PropertyType));
        }
        return w[1] + " " + w[2] + "." + w[3] + " = " + Show(Value(target, member));
    }

    string Get(string[] w)
    {
        object target = Target(w[1], w[2]);
        return w[1] + " " + w[2] + "." + w[3] + " = " + Show(Value(target, Member(target, w[3])));
    }

    string Touch(string[] w)
    {
        GameObject obj = Find(w[1]);
        var data = new PointerEventData { position = new Vector2(Number(w[3]), Number(w[4])) };
        EngineHost.SetTouch(w[2] == "up" ? (Vector2?)null : data.position);
        int handlers = 0;
        // Only components on the named object itself are tried, not its children. Each component
        // that implements the phase's interface is called in GetComponents order and counted, so 0
        // handlers means nothing there reacts; "up" clears the recorded touch, and any other word
        // records the position.
        foreach (Component c in obj.GetComponents<Component>())
        {
            if (w[2] == "down" && c is IPointerDownHandler down)
            {
                down.OnPointerDown(data);
            }
            else if (w[2] == "drag" && c is IDragHandler drag)
            {
                drag.OnDrag(data);
            }
            else if (w[2] == "up" && c is IPointerUpHandler up)
            {
                up.OnPointerUp(data);
            }
            else
            {
                continue;
            }
            handlers++;
        }
        return "touch " + w[2] + " at " + data.position + " on " + w[1] + ", " + handlers + " handler(s)";
    }

    /// <summary>
    /// Handles "trigger Object enter|stay|exit Other". Both objects and the other's collider are
    /// looked up before the phase word is checked, so a missing object is reported first. "trigger
    /// CargoBed enter Box0" answers "Box0 enters the trigger of CargoBed".
    /// </summary>
    string Trigger(string[] w)
    {
        GameObject obj = Find(w[1]);
        Collider other = Find(w[3]).GetComponent<Collider>() ?? throw new LookupException(w[3] + " has no collider");
        string phase = w[2] switch { "enter" => "Enter", "stay" => "Stay", "exit" => "Exit", _ => throw new LookupException("unknown contact " + w[2]) };
        EngineHost.Trigger(obj, phase, other);
        return w[3] + " " + w[2] + "s the trigger of " + w[1];
    }

    /// <summary>
    /// The exact name is tried first, then the name with "(Clone)", so a copy made from a prefab
    /// answers to its plain name. With several matches, the first in SceneObjects wins.
    /// </summary>
    static GameObject Find(string name) =>
        EngineHost.SceneObjects.FirstOrDefault(g => g.name == name)
        ?? EngineHost.SceneObjects.FirstOrDefault(g => g.name == name + "(Clone)")
        ?? throw new LookupException("no object " + name);

    /// <summary>A component by the name of its type or a base type, or the object itself as "GameObject".</summary>
    static object Target(string objectName, string componentName)
    {
        // Returns the first component whose type or any base type has the given name, so
        // "MonoBehaviour" picks the first script on the object.
        GameObject obj = Find(objectName);
        return componentName == "GameObject" ? obj
            : (object)obj.GetComponents<Component>().FirstOrDefault(c => Named(c.GetType(), componentName))
            ?? throw new LookupException("no component " + componentName + " on " + objectName);
    }

    static bool Named(Type type, string name) => type != typeof(Component) && (type.Name == name || Named(type.BaseType, name));

    static MemberInfo Member(object target, string name) =>
        (MemberInfo)target.GetType().GetField(name) ?? target.GetType().GetProperty(name)
        ?? throw new LookupException("no member " + name + " on " + target.GetType().Name);

    static object Value(object target, MemberInfo member) =>
        member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>A number, true/false, x,y,z (a rotation as Euler angles), or the name of a scene object.</summary>
    static object Parse(string text, Type type)
    {
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(text);
        if (type == typeof(bool)) return bool.Parse(text);
        if (type == typeof(string)) return text;
        if (type == typeof(Vector3) || type == typeof(Quaternion))
        {
            // Vectors are written as "x,y,z" with no spaces, because Run has already split the
            // line at whitespace. For a rotation, the three numbers are Euler angles in degrees.
            float[] v = text.Split(',').Select(Number).ToArray();
            return type == typeof(Vector3) ? new Vector3(v[0], v[1], v[2]) : (object)Quaternion.Euler(v[0], v[1], v[2]);
        }
        if (text == "null") return null;
        if (type == typeof(GameObject)) return Find(text);
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(text).GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType)
                ?? throw new LookupException("no " + type.Name + " on " + text);
        }
        throw new ArgumentException("cannot read " + text + " as " + type.Name);
    }

    /// <summary>
    /// Case order matters. Unity objects come before IEnumerable, so a Transform shows its name
    /// rather than its children, and strings come before it so they are not listed as characters.
    /// </summary>
    static string Show(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object o:
                return o ? o.name : "null";
            case float f:
                return f.ToString(CultureInfo.InvariantCulture);
            case string s:
                return s;
            case IEnumerable list:
                return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
            default:
                return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    class LookupException : Exception
    {
        public LookupException(string message) : base(message) { }
    }
}
