// The start: does the host's part, what Unity does. It loads a room's scene, opens the room and plays it
// from commands, one a line, printing every report line after the game time. The scene: first the UI,
// then the room with a placeholder named after each public field that a scene would fill, then the few
// facts of each room's scene that its code can't tell.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    // The class of each item field's template; any other item is a plain DragItem.
    static readonly Dictionary<string, Type> items = new Dictionary<string, Type>
    {
        ["bigRabbit"] = typeof(BigRabbit),
        ["dragItemTeng"] = typeof(TengOne),
        ["dragItemTengTwo"] = typeof(TengTwo),
        ["dragItemBanna"] = typeof(Banna),
        ["dragItemSnake"] = typeof(Snake),
        ["dragItemPakcage_DJDL"] = typeof(RedPakcage_DJDL),
        ["dragItemPakcage_WSRY"] = typeof(RedPakcage_WSRY),
        ["dragItemPakcage_GXFC"] = typeof(RedPakcage_GXFC),
        ["dragItemFootball"] = typeof(Football),
        ["dragItembtnYJS"] = typeof(YJS),
        ["dragItemCrab"] = typeof(Crab),
        ["dragItemWatermelon"] = typeof(Watermelon),
    };

    /// <summary>
    /// Takes the room's class name from the first argument and reads commands from standard input.
    /// The exit code is 1 only when no room of that name exists, because command errors are
    /// printed, not counted.
    /// </summary>
    static int Main(string[] args)
    {
        return Play(args.FirstOrDefault(), ReadLines(), Console.WriteLine) ? 0 : 1;
    }

    /// <summary>
    /// Yields each line as it is read, so a command runs before the next one is asked for; input
    /// ends when ReadLine gives null.
    /// </summary>
    static IEnumerable<string> ReadLines()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            yield return line;
        }
    }

    public static bool Play(string roomName, IEnumerable<string> commands, Action<string> print)
    {
        // Looks the name up in the game's own assembly; IsSubclassOf rules out BaseRoom itself and
        // every class that is not a room.
        var type = typeof(BaseRoom).Assembly.GetType(roomName ?? "");
        if (type == null || !type.IsSubclassOf(typeof(BaseRoom)))
        {
            print("no room " + roomName);
            return false;
        }
        var room = Load(type);
        // Each report line is stamped with game time in invariant form: a line X said at 1.5
        // seconds prints as "1.50 X".
        Action<string> report = line => print(FormattableString.Invariant($"{Time.timeSinceLevelLoad:F2} {line}"));
        Report.Line += report;
        try
        {
            room.Open();
            foreach (var command in commands)
            {
                // A blank line splits to no words and falls through to the unknown-command reply.
                var said = Run(room, command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                if (said != null)
                {
                    print(said);
                }
            }
        }
        finally
        {
            // Unsubscribing in finally means that a command that throws, or a later Play, never
            // leaves this print still hooked to Report.
            Report.Line -= report;
        }
        return true;
    }

    public static BaseRoom Load(Type type)
    {
        SceneManager.LoadScene(type.Name);
        // The UI comes before the room because AddComponent already runs Awake, so each ins is set
        // before room code can use it, and DragItemRoot.ins exists for the Room1_8 case below.
        foreach (var ui in new[] { typeof(DragItemRoot), typeof(TipPanel), typeof(TextManager), typeof(SoundControl) })
        {
            Fill(new GameObject(ui.Name).AddComponent(ui));
        }
        // As with the UI, the room's Awake and OnEnable run before Fill gives its public fields
        // their placeholders.
        var room = (BaseRoom)new GameObject(type.Name).AddComponent(type);
        Fill(room);
        switch (room)
        {
            case Room1_6 r:
                r.birdRoot.gameObject.AddComponent<Button>();
                // FrameMovie is a game class, so Fill left these fields null. The movies go on
                // roaps elements 4, 5 and 6, which exist because made arrays hold 8; those
                // elements are hidden, so no movie plays until its object is shown.
                r.roap1 = Movie(r.roaps[4]);
                r.roapDuan = Movie(r.roaps[5]);
                r.roap2 = Movie(r.roaps[6]);
                break;
            case Room1_7 r:
                r.sofa.gameObject.AddComponent<Button>();
                break;
            case Room1_8:
                foreach (var item in new[] { typeof(Cake), typeof(Fork), typeof(Knife), typeof(GameboyStick) })
                {
                    // Each template is hidden and the bar adds a shown copy, so a drag can only
                    // find the copy.
                    DragItemRoot.ins.AddItem(Item(item, item.Name));
                }
                break;
            case Room1_10 r:
                // After this, both fields name the same object.
                r.btnFootball = r.ball.gameObject;
                break;
        }
        return room;
    }

    static FrameMovie Movie(GameObject carrier)
    {
        var movie = carrier.AddComponent<FrameMovie>();
        // Fill gives the movie an Image and eight Sprites; frameTime keeps its 0.1 and action
        // stays null.
        Fill(movie);
        return movie;
    }

    static DragItem Item(Type type, string name)
    {
        var template = new GameObject(name);
        // Hiding the template before AddComponent keeps its Awake and OnEnable from running, and
        // it keeps FindObjectsOfType from seeing the template.
        template.SetActive(false);
        var item = (DragItem)template.AddComponent(type);
        Fill(item);
        return item;
    }

    static void Fill(Component owner)
    {
        foreach (var field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only public instance fields that are still null get filled, so value types and
            // fields with an initializer keep their values, and private fields are left alone.
            if (field.GetValue(owner) == null)
            {
                field.SetValue(owner, Make(field.FieldType, field.Name));
            }
        }
    }

    // Engine objects, their arrays (8 elements, hidden) and items; the game's other classes, lists and
    // values are no placeholders.
    static object Make(Type type, string name)
    {
        var element = type.GetElementType();
        if (type.IsArray && typeof(Object).IsAssignableFrom(element))
        {
            // A GameObject[] field named roaps gives eight hidden objects, roaps[0] to roaps[7]; a
            // Sprite[] gives eight sprites, which have nothing to hide.
            var array = Array.CreateInstance(element, 8);
            for (int i = 0; i < array.Length; i++)
            {
                var made = Make(element, $"{name}[{i}]");
                (made as GameObject ?? (made as Component)?.gameObject)?.SetActive(false);
                array.SetValue(made, i);
            }
            return array;
        }
        if (type == typeof(Sprite))
        {
            return new Sprite { name = name };
        }
        if (type == typeof(AnimationCurve))
        {
            // A straight line from 0 to 1, so easing by this curve changes nothing.
            return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        }
        if (type == typeof(GameObject))
        {
            return new GameObject(name);
        }
        // This is checked before the UnityEngine test, since game classes such as DragItem have no
        // namespace and would otherwise get null.
        if (typeof(DragItem).IsAssignableFrom(type))
        {
            // Only a field whose exact name is a key gets that subclass; array elements are named
            // like bigRabbit[0] and so get the declared element type.
            return Item(items.GetValueOrDefault(name, type), name);
        }
        if (type == typeof(Transform))
        {
            return new GameObject(name).transform;
        }
        // UnityEngine.UI types such as Image and Button pass this test; for a type with no
        // namespace the test gives null, which is not true.
        if (typeof(Component).IsAssignableFrom(type) && type.Namespace?.StartsWith("UnityEngine") == true)
        {
            return new GameObject(name).AddComponent(type);
        }
        // Strings, lists, delegates and game classes such as FrameMovie stay null.
        return null;
    }

    // Runs one command; returns what it has to say, or null.
    static string Run(BaseRoom room, string[] words)
    {
        switch (words.FirstOrDefault())
        {
            // click runs a public method of the room by name, either with no argument or with one
            // room field named by the third word.
            case "click" when words.Length == 2 || words.Length == 3:
                var method = room.GetType().GetMethod(words[1]);
                if (method == null || method.GetParameters().Length != words.Length - 2)
                {
                    return $"no method {words[1]} taking {words.Length - 2} argument(s)";
                }
                var args = new object[words.Length - 2];
                if (args.Length > 0)
                {
                    // The method gets the field's object or, for a Transform parameter, that
                    // object's transform; for example, a third word of roaps[4] passes the fifth
                    // roaps element.
                    var argument = ObjectOf(Find(room, words[2]));
                    if (argument == null)
                    {
                        return "no field " + words[2];
                    }
                    var parameter = method.GetParameters()[0].ParameterType;
                    args[0] = parameter == typeof(Transform) ? argument.transform : argument;
                }
                method.Invoke(room, args);
                return null;
            case "close" when words.Length == 1:
                // TipPanel hides itself in Awake but has already set ins, so close works whether
                // or not a tip is showing.
                TipPanel.ins.OnCloseClick();
                return null;
            case "drag" when words.Length == 3:
                // Only active items are searched, so hidden templates never match. A bar copy is
                // named with (Clone), so its class name is the usual match: Cake finds
                // Cake(Clone).
                var item = Object.FindObjectsOfType<DragItem>().FirstOrDefault(i => i.GetType().Name == words[1] || i.name == words[1]);
                if (item == null)
                {
                    return $"no item {words[1]} in the bar";
                }
                // The target is looked up among the item's fields first, then the room's fields,
                // then any active object of that name.
                var target = ObjectOf(Find(item, words[2]) ?? Find(room, words[2])) ?? GameObject.Find(words[2]);
                if (target == null)
                {
                    return "no target " + words[2];
                }
                // The three handlers run in the order a real drag calls them. pointerEnter is set
                // only at the end, where OnEndDrag hands it to the item, and a refused item goes
                // back to its start.
                item.OnBeginDrag(new PointerEventData { position = item.transform.position });
                item.OnDrag(new PointerEventData { position = target.transform.position });
                item.OnEndDrag(new PointerEventData { position = target.transform.position, pointerEnter = target });
                return null;
            // The seconds are parsed invariantly, so "wait 0.5" works in any locale; a word that
            // is not a number falls to the unknown-command reply.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Time.Frames(seconds);
                return null;
            case "show" when words.Length == 2:
                // A room field is found even when its object is hidden, while GameObject.Find only
                // sees active objects.
                var shown = ObjectOf(Find(room, words[1])) ?? GameObject.Find(words[1]);
                if (shown == null)
                {
                    return "no field " + words[1];
                }
                var scrollbar = shown.GetComponent<Scrollbar>();
                // For example, a scrollbar at value 0.5 adds ", value 0.5"; any other object's
                // line ends with its position.
                return FormattableString.Invariant($"{shown.name} {(shown.activeSelf ? "shown" : "hidden")} at {shown.transform.position}")
                    + (scrollbar == null ? "" : FormattableString.Invariant($", value {scrollbar.value:0.##}"));
            default:
                return "unknown command: " + string.Join(" ", words);
        }
    }

    // A field of the owner, or an element of one: name[i].
    static Object Find(Component owner, string name)
    {
        // roaps[4] gives field roaps and index 4. An index on a field that is not an array is
        // ignored, so sofa[2] gives sofa.
        var match = Regex.Match(name, @"^(\w+)(?:\[(\d+)\])?$");
        var value = owner.GetType().GetField(match.Groups[1].Value)?.GetValue(owner);
        if (value is Array array && match.Groups[2].Success)
        {
            int index = int.Parse(match.Groups[2].Value);
            // An index past the end gives null rather than throwing.
            value = index < array.Length ? array.GetValue(index) : null;
        }
        // A field holding anything other than an engine object gives null.
        return value as Object;
    }

    static GameObject ObjectOf(Object found)
    {
        // A GameObject is returned as it is, a component gives its object, and anything else gives
        // null.
        return found as GameObject ?? (found as Component)?.gameObject;
    }
}
