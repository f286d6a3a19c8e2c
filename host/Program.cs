/*
 * Starts the game server object, builds the assets and scenes, and loads "StartScenes". It then
 * treats each console line as one command until input ends, "quit" is typed, or the engine asks to
 * quit. Game time moves only through "wait", which calls Engine.Frame a computed number of times.
 * The other commands queue touches or keys, or act directly on scene objects. Objects are
 * addressed with GameObject.Find paths, optionally ending in "#N", which Resolve interprets.
 * "tree" prints the active hierarchy along with the state of selected components.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Builds the scenes, runs the frame loop on `wait`, and turns
/// typed commands into taps, clicks and typing. No game logic lives here.
/// </summary>
public static class Host
{
    /// <summary>
    /// Guarantees that server.Update is added to Engine.frameUpdate only once across repeated Start
    /// calls. The handler attached is the Update of the server returned by the first call.
    /// </summary>
    static bool serverHooked;

    /// <summary>Starts the game at StartScenes, with the server stand-in running on game time.</summary>
    public static void Start()
    {
        GameServer server = GameServer.Start();
        if (!serverHooked)
        {
            serverHooked = true;
            Engine.frameUpdate += server.Update;
        }
        // The assets are built before any scene loads because the scene builders read Assets
        // fields. Reset comes before the load.
        Assets.Build();
        Scenes.Register();
        Engine.Reset();
        Engine.LoadSceneNow("StartScenes");
    }

    public static void Main()
    {
        // UTF-8 output lets the Chinese labels printed by "tree" display as written.
        Console.OutputEncoding = Encoding.UTF8;
        Start();
        string line;
        // ReadLine returns null at end of input, which ends the session.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Execute(line)) break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                // A mistyped number or a missing word: the session goes on.
                Console.WriteLine("bad command " + line.Trim() + ": " + e.Message);
            }
        }
    }

    /// <summary>One command; false once the game quits.</summary>
    public static bool Execute(string line)
    {
        // Words are split on spaces with empty entries dropped. An empty line, or a line whose
        // first word starts with '#', does nothing. rest is everything after the command word, so
        // "click" and "tree" accept paths that contain spaces, while "type" takes its path from
        // words[1] alone.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                // Seconds are converted to frames. For example, "wait 1" with a deltaTime of 0.02
                // runs 50 frames. The loop stops early once a frame sets quitRequested.
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
                for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Frame();
                break;
            case "click":
                Click(rest);
                Engine.EndOfFrame();
                break;
            case "type":
                // With "type Canvas/Name  hello world", the path is "Canvas/Name". rest starts
                // with that path, so cutting off its length and trimming leaves "hello world".
                string path = words[1];
                InputField field = Resolve(path)?.GetComponent<InputField>();
                if (field == null) Console.WriteLine("no input field " + path);
                else field.text = rest.Substring(path.Length).Trim();
                break;
            case "tap":
                // The x and z arguments are a point on the ground at y = 0, projected to the
                // screen through Camera.main. A tap is a Began touch followed by an Ended touch at
                // the same screen point.
                Vector2 p = GroundToScreen(words[1], words[2]);
                Input.QueueTouches(new Touch { position = p, phase = TouchPhase.Began });
                Input.QueueTouches(new Touch { position = p, phase = TouchPhase.Ended });
                break;
            case "drag":
                Vector2 from = GroundToScreen(words[1], words[2]), to = GroundToScreen(words[3], words[4]);
                Input.QueueTouches(new Touch { position = from, phase = TouchPhase.Began });
                // There are five Moved touches at 1/5 to 5/5 of the way. Dragging from screen x 0
                // to x 100 moves through 20, 40, 60, 80 and 100, so the last Moved touch lands
                // exactly on the end point.
                for (int i = 1; i <= 5; i++) Input.QueueTouches(new Touch { position = from + (Vector2)((Vector3)(to - from) * (i / 5f)), phase = TouchPhase.Moved });
                Input.QueueTouches(new Touch { position = to, phase = TouchPhase.Ended });
                break;
            case "key":
                // Escape is the only key this command queues. Any other key name is ignored
                // without a message.
                if (words.Length > 1 && words[1] == "escape") Input.QueueKey(KeyCode.Escape);
                break;
            case "tree":
                Tree(rest);
                break;
            case "disconnect":
                GameServer.Instance.Disconnect();
                break;
            case "notice":
                string[] parts = rest.Split('|').Select(s => s.Trim()).ToArray();
                // The text is split on '|' into up to three trimmed parts. A missing second part
                // defaults to "" and a missing third part defaults to 0. A non-numeric third part
                // throws FormatException, which Main reports.
                GameServer.Instance.PostNotice(parts[0], parts.Length > 1 ? parts[1] : "", parts.Length > 2 ? int.Parse(parts[2]) : 0);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        // A command that made the engine request a quit ends the session here, just like "quit".
        return !Engine.quitRequested;
    }

    /// <summary>A GameObject.Find path; "#N" after the last name picks the Nth of same-named siblings.</summary>
    public static GameObject Resolve(string path)
    {
        // The split uses the last '#'. "A/B#2" finds "A/B" and then returns the third active
        // sibling named "B" (the index starts at 0), or null if there are fewer. Siblings of a
        // root object are taken from all scene roots. Inactive siblings are not counted.
        int hash = path.LastIndexOf('#');
        if (hash < 0) return GameObject.Find(path);
        GameObject first = GameObject.Find(path.Substring(0, hash));
        if (first == null) return null;
        int n = int.Parse(path.Substring(hash + 1));
        var siblings = first.transform.parent == null
            ? Engine.SceneObjects().Where(g => g.transform.parent == null)
            : first.transform.parent.Cast<Transform>().Select(t => t.gameObject);
        return siblings.Where(g => g.name == first.name && g.activeInHierarchy).ElementAtOrDefault(n);
    }

    static Vector2 GroundToScreen(string x, string z) =>
        Camera.main.WorldToScreenPoint(new Vector3(float.Parse(x, CultureInfo.InvariantCulture), 0, float.Parse(z, CultureInfo.InvariantCulture)));

    /// <summary>A button's onClick, else the nearest IPointerClickHandler upward.</summary>
    static void Click(string path)
    {
        GameObject go = Resolve(path);
        if (go == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        // A Button takes priority. If it is not interactable, the path is reported and onClick is
        // not invoked.
        Button button = go.GetComponent<Button>();
        try
        {
            if (button != null)
            {
                if (!button.IsInteractable()) Console.WriteLine("not interactable " + path);
                else button.onClick.Invoke();
                return;
            }
            // Without a Button, the search walks up from the object and stops at the first
            // IPointerClickHandler. The click event uses the clicked object's position and
            // pointerEnter, with the raycast result set to the handler's own object.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IPointerClickHandler handler = t.GetComponent<IPointerClickHandler>();
                if (handler == null) continue;
                PointerEventData data = new PointerEventData { position = go.transform.position, pointerEnter = go };
                data.pointerCurrentRaycast = new RaycastResult { gameObject = t.gameObject };
                handler.OnPointerClick(data);
                return;
            }
            Console.WriteLine("nothing to click at " + path);
        }
        catch (Exception e)
        {
            // An exception thrown by a click handler is logged through Engine.LogError instead of
            // ending the session.
            Engine.LogError(e);
        }
    }

    static void Tree(string path)
    {
        // With no path, every active root object is printed. A path that resolves to nothing
        // prints a message instead.
        if (path == string.Empty)
        {
            foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) Print(root, 0);
            return;
        }
        GameObject go = Resolve(path);
        if (go == null) Console.WriteLine("no active object " + path);
        else Print(go, 0);
    }

    static void Print(GameObject go, int depth)
    {
        // Indentation is two spaces per depth level. Only non-UI objects show their world
        // position. Slider values keep at most two decimals, so 0.5 prints as "0.5" and 1 prints
        // as "1". Children that are inactive, and their whole subtrees, are skipped.
        StringBuilder sb = new StringBuilder(new string(' ', depth * 2) + go.name);
        if (!(go.transform is RectTransform)) sb.Append(" " + go.transform.position);
        Text text = go.GetComponent<Text>();
        if (text != null) sb.Append(" \"" + text.text + "\"");
        InputField field = go.GetComponent<InputField>();
        if (field != null) sb.Append(" [" + field.text + "]");
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) sb.Append(" sprite=" + image.sprite.name);
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) sb.Append(" value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        Selectable selectable = go.GetComponent<Selectable>();
        if (selectable != null && !selectable.IsInteractable()) sb.Append(" (not interactable)");
        HeroCommon hero = go.GetComponent<HeroCommon>();
        if (hero != null) sb.Append(" hp=" + hero.hp);
        Console.WriteLine(sb.ToString());
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1);
        }
    }
}
