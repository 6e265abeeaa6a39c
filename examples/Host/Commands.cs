/*
 * Turns text lines into actions on the running game. Run splits a line into words, picks the
 * command by its first word, and then does one of three things: it advances frames through
 * EngineLoop, feeds a pointer position to Input, or calls game scripts directly on objects that
 * Find resolves by path. Find first asks GameObject.Find, which sees only active objects, and then
 * searches Kit.Roots so that inactive panels and prefabs can be reached too. The mouse field
 * carries the last pressed or moved position into a later release, and Quitted tells the reading
 * loop to stop. Show prints an object's subtree, one line per object, with the state of the
 * components it recognises.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's touches and clicks, the contacts physics would report and the Android side's messages,
/// one command a line. Only frames, press, move, release and scene let time pass.
/// </summary>
public class Commands
{
    /// <summary>
    /// Where MouseDown and Show write their results; Program passes the console.
    /// </summary>
    private readonly TextWriter output;
    /// <summary>
    /// The last position given by press or move; release reuses it because it takes no coordinates.
    /// </summary>
    private Vector3 mouse;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>True once "quit" has run.</summary>
    public bool Quitted { get; private set; }

    /// <summary>
    /// A missing argument makes words[n] throw, and so does a bad number or an unknown path;
    /// Program catches the exception and prints it, and reading goes on with the next line.
    /// </summary>
    public void Run(string line)
    {
        List<string> words = Split(line);
        // Blank lines and lines whose first word starts with "#" do nothing, so command files can
        // hold comments.
        if (words.Count == 0 || words[0].StartsWith("#")) return;
        // Everything after the command, joined with single spaces, so an unquoted path with a
        // space still arrives whole: "click UI Root/Panel-Pause" gives rest "UI Root/Panel-Pause".
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "frames": EngineLoop.Frames(Int(words[1])); break;
            case "seed": UnityEngine.Random.InitState(Int(words[1])); break;   // host extra: repeatable stones
            case "ads": AndroidJavaObject.AdsLoaded = words[1] == "ready"; break;   // the Android side: ads loaded or none
            // Press and move both hold the pointer down at new coordinates, and each runs one
            // frame.
            case "press":
            case "move": Touch(true, words[1], words[2]); break;
            // Passing null keeps the stored mouse position, so the release happens where the last
            // press or move left the pointer.
            case "release": Touch(false, null, null); break;
            case "click": Find(rest).SendMessage("OnClick"); break;
            case "mousedown": MouseDown(Find(rest)); break;
            case "scroll":
                // The path is every word but the last, and the last is the x drag: "scroll
                // Panel-CarPool/Sprite-CarBg/Scroll View -300" drags that view by -300.
                Find(Join(words, 1, 1)).GetComponent<UIScrollView>().Drag(new Vector3(Float(words[words.Count - 1]), 0, 0));
                break;
            // The last two words are the pointer position and the words before them are the path.
            case "drag": Drag(Join(words, 1, 2), words[words.Count - 2], words[words.Count - 1]); break;
            case "trigger": Contact(words[1], words[2], false); break;
            case "collide": Contact(words[1], words[2], true); break;
            case "send":
                GameObject target = Find(words[1]);
                // With four or more words, everything after the method name goes in as one string
                // argument; otherwise the method is called with no argument.
                if (words.Count > 3) target.SendMessage(words[2], string.Join(" ", words.Skip(3)));
                else target.SendMessage(words[2]);
                break;
            case "show": Show(rest); break;
            case "scene":
                // A number loads by build index, and any other text loads by scene name.
                if (int.TryParse(rest, out int index)) SceneManager.LoadScene(index);
                else SceneManager.LoadScene(rest);
                EngineLoop.Frames(2);   // the load, then the first frame: every Start has run
                break;
            case "quit":
                // The engine is told to quit before the flag is set; Program reads no more lines
                // once Quitted is true.
                EngineLoop.Quit();
                Quitted = true;
                break;
            // Unknown commands throw rather than being ignored, so a mistyped line in a command
            // file shows up as an error line.
            default: throw new ArgumentException("unknown command: " + words[0]);
        }
    }

    /// <summary>Runs frames until the battle scene's menu has come in (at most maxFrames); returns the count.</summary>
    public static int RunUntilMenu(int maxFrames = 600)
    {
        // The check comes before each frame, so a menu that is already shown returns 0, and the
        // returned count equals the frames that were run.
        for (int n = 0; n < maxFrames; n++)
        {
            if (MenuShown()) return n;
            EngineLoop.Frame();
        }
        throw new TimeoutException("the battle menu did not come in within " + maxFrames + " frames");
    }

    public static bool MenuShown()
    {
        GameObject upper = GameObject.Find("UI Root/Panel-MainUpper");
        if (upper == null) return false;
        // Scenes.BuildUi gives Panel-MainUpper a TweenPosition, so this lookup finds one in the
        // battle scene.
        TweenPosition tween = upper.GetComponent<TweenPosition>();
        return tween.direction < 0 && !tween.enabled;   // MoveIn is PlayReverse, and it has arrived
    }

    /// <summary>An object by path or name: active ones first, then inactive ones under the scene's roots.</summary>
    public static GameObject Find(string path)
    {
        GameObject found = TryFind(path);
        if (found == null) throw new ArgumentException("no object at " + path);
        return found;
    }

    private static GameObject TryFind(string path)
    {
        // GameObject.Find returns only active objects, so the searches below cover inactive ones.
        GameObject found = GameObject.Find(path);
        if (found != null) return found;
        // First pass: the path starts with a root's name, and the rest is looked up under that
        // root; "Prefabs/Bullet" finds Bullet under the inactive holder.
        foreach (GameObject root in Kit.Roots)
        {
            // Unity's == also counts destroyed objects as null, so roots destroyed since the build
            // are passed over.
            if (root == null) continue;
            if (root.name == path) return root;
            if (path.StartsWith(root.name + "/"))
            {
                Transform t = root.transform.Find(path.Substring(root.name.Length + 1));
                if (t != null) return t.gameObject;
            }
        }
        // Second pass: the path taken as relative to any root, so "Panel-Pause" is found as a
        // child of UI Root even while it is inactive.
        foreach (GameObject root in Kit.Roots)
        {
            if (root == null || root.name == "Prefabs") continue;   // prefabs only by their full path
            Transform t = root.transform.Find(path);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    private void Touch(bool held, string x, string y)
    {
        // On release x is null, so the previous position stays.
        if (x != null) mouse = new Vector3(Float(x), Float(y), 0);
        Input.SetMouse(held, mouse);
        // One frame lets the game's Update read the new pointer state.
        EngineLoop.Frame();
    }

    /// <summary>A tap on a collider object; like Unity, nothing happens while its collider is off.</summary>
    private void MouseDown(GameObject go)
    {
        if (Off(go)) output.WriteLine("(" + go.name + ": collider off)");
        else go.SendMessage("OnMouseDown");
    }

    private static void Drag(string path, string x, string y)
    {
        // Only the position is filled in; the event data has no EventSystem, and only the
        // begin-drag handler is called.
        var data = new PointerEventData(null) { position = new Vector2(Float(x), Float(y)) };
        Find(path).GetComponent<EventTrigger>().OnBeginDrag(data);
    }

    /// <summary>Each active object tagged a is told of each active object tagged b.</summary>
    private static void Contact(string a, string b, bool collision)
    {
        // The second tag is looked up once, before any message is sent.
        GameObject[] others = GameObject.FindGameObjectsWithTag(b);
        foreach (GameObject receiver in GameObject.FindGameObjectsWithTag(a))
        {
            foreach (GameObject other in others)
            {
                // Each pair is checked again before it is used, because a handler that ran earlier
                // in the loop can deactivate or destroy either object. When a equals b, each
                // object is also told of itself.
                if (receiver == null || !receiver.activeInHierarchy || other == null || !other.activeInHierarchy) continue;
                if (Off(receiver) || Off(other)) continue;   // physics reports no contact of a disabled collider
                if (collision)
                    receiver.SendMessage("OnCollisionEnter2D", new Collision2D(other.transform, other.transform.position));
                else
                    receiver.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
            }
        }
    }

    /// <summary>
    /// An object with no Collider2D counts as on; only a present and disabled collider counts as
    /// off.
    /// </summary>
    private static bool Off(GameObject go) => go.GetComponent<Collider2D>() is Collider2D c && !c.enabled;

    // ---------------------------------------------------------------- show

    /// <summary>The subtree at a path; or, when no object has that name, every active object with that tag.</summary>
    private void Show(string pathOrTag)
    {
        // A name that resolves as a path wins; only when TryFind finds nothing is the text taken
        // as a tag.
        GameObject[] tagged = TryFind(pathOrTag) == null ? GameObject.FindGameObjectsWithTag(pathOrTag) : null;
        if (tagged == null) Show(Find(pathOrTag).transform, 0);
        else if (tagged.Length == 0) output.WriteLine("(nothing tagged " + pathOrTag + ")");
        else foreach (GameObject go in tagged) Show(go.transform, 0);
    }

    private void Show(Transform t, int depth)
    {
        // Two spaces of indent for each level below the object Show started at.
        var parts = new List<string> { new string(' ', 2 * depth) + t.name };
        // activeSelf is used, so a child of an inactive parent is not marked [off] unless it is
        // switched off itself.
        if (!t.gameObject.activeSelf) parts.Add("[off]");
        if (!InUi(t))   // world units; uGUI: screen px
            parts.Add("pos=(" + t.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + t.position.y.ToString("0.00", CultureInfo.InvariantCulture) + ")");
        float z = t.localRotation.eulerAngles.z;
        // Unity reports euler angles in 0 to 360, so a turn of -90 prints as rot=270.0; no
        // rotation prints nothing.
        if (z != 0) parts.Add("rot=" + z.ToString("0.0", CultureInfo.InvariantCulture));
        foreach (Component c in t.GetComponents<Component>()) Describe(c, parts);
        output.WriteLine(string.Join("  ", parts));
        // Children are printed in sibling order, inactive ones included.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }

    private static bool InUi(Transform t)
    {
        // Walks up through the parents, so anything anywhere under "UI Root" counts as UI.
        for (; t != null; t = t.parent) if (t.name == "UI Root") return true;
        return false;
    }

    private static void Describe(Component c, List<string> parts)
    {
        // Each component adds at most one entry, chosen by the first case its type matches;
        // components of other types add nothing.
        switch (c)
        {
            case UILabel label: parts.Add("label=\"" + label.text + "\""); break;
            case UISprite sprite:
                // The fill is shown only below 1, as in "sprite=countdown fill=0.25".
                parts.Add("sprite=" + sprite.spriteName + (sprite.fillAmount < 1f ? " fill=" + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
                break;
            case UITexture texture: if (texture.mainTexture != null) parts.Add("texture=" + texture.mainTexture.name); break;
            case UIButton button: parts.Add("button=" + button.state + (button.enabled ? "" : ",disabled")); break;
            case TweenPosition tween:
                // For example "tween=forward(0.40,moving)" while the tween plays, or
                // "tween=reverse(0.00)" once it has stopped.
                parts.Add("tween=" + (tween.direction > 0 ? "forward" : "reverse") + "(" + tween.tweenFactor.ToString("0.00", CultureInfo.InvariantCulture) + (tween.enabled ? ",moving)" : ")"));
                break;
            case UIToggle toggle: parts.Add("toggle=" + (toggle.value ? "on" : "off")); break;
            case UIProgressBar bar: parts.Add("progress=" + bar.value.ToString("0.00", CultureInfo.InvariantCulture)); break;
            case SpriteRenderer renderer: if (renderer.sprite != null) parts.Add("sprite=" + renderer.sprite.name); break;
            case MeshRenderer mesh: if (mesh.material.mainTexture != null) parts.Add("texture=" + mesh.material.mainTexture.name); break;
            case UnityEngine.UI.Text text: parts.Add("text=\"" + text.text + "\""); break;
            case SkeletonAnimation skeleton: parts.Add("anim=" + skeleton.AnimationName); break;
            case LocalizationParamsManager lpm:
                // One name=value entry for each I2 parameter.
                foreach (var p in lpm._Params) parts.Add(p.Name + "=" + p.Value);
                break;
            // Only a disabled collider is listed; an enabled one adds nothing.
            case Collider2D collider: if (!collider.enabled) parts.Add("collider=off"); break;
        }
    }

    // ---------------------------------------------------------------- parsing

    /// <summary>Words split on spaces; "double quotes" keep a word with spaces together.</summary>
    private static List<string> Split(string line)
    {
        var words = new List<string>();
        // Splitting on quotes makes every odd piece a quoted part: `click "A B" x` gives pieces
        // "click ", "A B" and " x", and so the words click, A B and x. An unclosed quote makes the
        // rest of the line one word.
        string[] pieces = line.Trim().Split('"');
        for (int i = 0; i < pieces.Length; i++)
        {
            if (i % 2 == 1) words.Add(pieces[i]);
            else words.AddRange(pieces[i].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }
        return words;
    }

    /// <summary>The words from index first, less the last `tail` ones, joined again (paths may hold spaces).</summary>
    private static string Join(List<string> words, int first, int tail)
    {
        // "drag UI Root/Panel 10 20" has five words; with first 1 and tail 2, three are taken,
        // giving "UI Root/Panel". With too few words, the count is negative and the path comes out
        // empty.
        return string.Join(" ", words.Skip(first).Take(words.Count - first - tail));
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse on any locale; text that is not a number throws
    /// FormatException.
    /// </summary>
    private static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
    private static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
