/*
 * View commands drive UIViewManager and the object hierarchy. Show finds a UIView type by name,
 * calls the generic ShowView through reflection and keeps the returned state in shownViews. After
 * their frame, show, click and the keyboard commands call ReportClosed, which prints and drops
 * each kept state that has closed. Views and tree walk transforms recursively and describe each
 * object's components through Describe(Transform, bool): views uses the short form and tree the
 * full one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fibers;
using UnityEngine;

/// <summary>
/// The host's view commands: shows views, clicks buttons, types into the device keyboard, changes
/// the screen, runs the shop and prints the open views with their labels and close results.
/// </summary>
public static partial class Host
{
    /// <summary>
    /// Holds only views opened by show; each leaves the list once its close has been printed.
    /// </summary>
    private static readonly List<UIViewManager.UIViewState> shownViews = new List<UIViewManager.UIViewState>();

    [Command("show", "show <view type> [args]: shows a view, then runs a frame; an arg is an int, items:<id>x<amount>,... (a reward list) or a text")]
    private static void Show(string[] args)
    {
        // Only UIView subtypes in UIView's own assembly are searched, by simple name; First throws
        // when none matches, and Main prints that as an error.
        Type type = typeof(UIView).Assembly.GetTypes().First(t => t.Name == args[0] && typeof(UIView).IsAssignableFrom(t));
        object[] parameters = args.Skip(1).Select(ParseArgument).ToArray();
        // The parsed arguments travel as a single object[] argument of ShowView.
        object state = typeof(UIViewManager).GetMethod("ShowView").MakeGenericMethod(type).Invoke(UIViewManager.Instance, new object[] { parameters });
        shownViews.Add((UIViewManager.UIViewState)state);
        FeedbackKeyboardView feedback = ((UIViewManager.UIViewState)state).View as FeedbackKeyboardView;
        if (feedback != null)
        {
            feedback.MessageEntered += message => Console.WriteLine("feedback: message entered \"" + message + "\"");
        }
        Console.WriteLine("shown " + type.Name);
        Frames(1);
        ReportClosed();
    }

    private static object ParseArgument(string arg)
    {
        int number;
        // Numbers are tried first, so 5 becomes an int. items:12x3,7x1 becomes a list of two
        // ItemAmount (item 12 amount 3, item 7 amount 1). Anything else stays text.
        if (int.TryParse(arg, out number))
        {
            return number;
        }
        if (arg.StartsWith("items:"))
        {
            return arg.Substring(6).Split(',').Select(item =>
            {
                string[] parts = item.Split('x');
                ItemAmount amount = new ItemAmount();
                amount.ItemId = int.Parse(parts[0]);
                amount.Amount = int.Parse(parts[1]);
                return amount;
            }).ToList();
        }
        return arg;
    }

    [Command("click", "click <path>: clicks the button at that path of GameObject names (see views), then runs a frame")]
    private static void Click(string[] args)
    {
        GameObject target = EngineLoop.Find(args[0]);
        UIButton button = target != null ? target.GetComponent<UIButton>() : null;
        if (button == null)
        {
            Console.WriteLine("no button at " + args[0]);
            return;
        }
        // Whether the click can take effect is read before Click, which is called either way.
        bool taken = button.isActiveAndEnabled && UICamera.InputEnabled;
        button.Click();
        Console.WriteLine("clicked " + args[0] + (taken ? "" : " (no effect: button inactive or input disabled)"));
        Frames(1);
        // Input that is still disabled after the frame is printed as a note.
        if (!UICamera.InputEnabled)
        {
            Console.WriteLine("input disabled");
        }
        ReportClosed();
    }

    [Command("type", "type <text>: types the text into the open keyboard and presses done, then runs a frame")]
    private static void TypeText(string[] args)
    {
        // Main splits on spaces and drops empty entries, so "type a  b" types "a b".
        CloseKeyboard(string.Join(" ", args), true);
    }

    [Command("cancel", "dismisses the open keyboard, then runs a frame")]
    private static void CancelKeyboard(string[] args)
    {
        CloseKeyboard(null, false);
    }

    private static void CloseKeyboard(string text, bool done)
    {
        TouchScreenKeyboard keyboard = TouchScreenKeyboard.Current;
        if (keyboard == null)
        {
            Console.WriteLine("no keyboard open");
            return;
        }
        // Text is written only when done is pressed; cancel closes the keyboard without touching
        // it.
        if (done)
        {
            keyboard.text = text;
        }
        keyboard.Close(done);
        Frames(1);
        ReportClosed();
    }

    [Command("screen", "screen <width> <height>: changes the screen's size, then runs a frame")]
    private static void ScreenSize(string[] args)
    {
        EngineLoop.SetScreenSize(int.Parse(args[0]), int.Parse(args[1]));
        Frames(1);
        Console.WriteLine("screen " + Screen.width + "x" + Screen.height);
    }

    [Command("shop", "shop [coins needed]: runs the shop controller, then a frame")]
    private static void Shop(string[] args)
    {
        ShopViewController controller = new ShopViewController(args.Length > 0 ? int.Parse(args[0]) : 0);
        new Fiber().Start(RunShop(controller));
        Frames(1);
    }

    private static IEnumerator RunShop(ShopViewController controller)
    {
        Console.WriteLine("shop: controller runs");
        // OnExit and the closing line follow only once Run has finished.
        yield return controller.Run();
        controller.OnExit();
        Console.WriteLine("shop: controller ended");
    }

    [Command("prefs", "prefs <key> <int>: sets a saved int of the game's state (HotStreakProgress)")]
    private static void Prefs(string[] args)
    {
        // These two keys are refused and left unwritten.
        if (args[0] == "Coins" || args[0] == "UserIsVip")
        {
            Console.WriteLine("prefs: " + args[0] + " comes only from the app store, which answers unpaid");
            return;
        }
        PlayerPrefs.SetInt(args[0], int.Parse(args[1]));
        // The value is read back, so the line shows what was stored.
        Console.WriteLine("prefs " + args[0] + " = " + PlayerPrefs.GetInt(args[0]));
    }

    [Command("doodad", "places the map power-up doodad (Resources Map/MapPowerUpDoodad) in the scene")]
    private static void Doodad(string[] args)
    {
        GameObject doodad = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Map/MapPowerUpDoodad"));
        // Unity gives a clone a (Clone) suffix; the rename lets paths find it by its prefab name.
        doodad.name = "MapPowerUpDoodad";
        Console.WriteLine("placed MapPowerUpDoodad");
    }

    [Command("loadtime", "loadtime <level>: the open loading screen's display seconds for that level")]
    private static void LoadTime(string[] args)
    {
        // First throws when no loading screen is open.
        LoadingScreenView view = (LoadingScreenView)UIViewManager.Instance.Views.First(s => s.View is LoadingScreenView).View;
        Console.WriteLine("loading screen: " + view.GetDisplaySecondsForLevelProgress(int.Parse(args[0])) + " s at level " + args[0]);
    }

    [Command("views", "prints the open views (top last) and overlays with what their objects show (labels, buttons...), and the close results")]
    private static void Views(string[] args)
    {
        // Closes are reported first, and the last view in the list is marked as the focus.
        ReportClosed();
        foreach (UIViewManager.UIViewState state in UIViewManager.Instance.Views)
        {
            Console.WriteLine("view " + state.View.name + (state == UIViewManager.Instance.Views.Last() ? " (focus)" : ""));
            PrintShown(state.View.transform, state.View.name);
        }
        // Overlays: for each UIView subtype, an object with the type's name is looked up and
        // printed if it carries a UIView but is none of the manager's views.
        foreach (Type type in typeof(UIView).Assembly.GetTypes().Where(t => typeof(UIView).IsAssignableFrom(t)))
        {
            GameObject overlay = EngineLoop.Find(type.Name);
            if (overlay != null && overlay.GetComponent<UIView>() != null && !UIViewManager.Instance.Views.Any(s => s.View.gameObject == overlay))
            {
                Console.WriteLine("overlay " + overlay.name);
                PrintShown(overlay.transform, overlay.name);
            }
        }
    }

    [Command("tree", "tree <path>: prints the object at that path with its children")]
    private static void Tree(string[] args)
    {
        GameObject target = EngineLoop.Find(args[0]);
        if (target == null)
        {
            Console.WriteLine("nothing at " + args[0]);
            return;
        }
        PrintTree(target.transform, "");
    }

    private static void ReportClosed()
    {
        foreach (UIViewManager.UIViewState state in shownViews.Where(s => s.IsClosed).ToList())
        {
            Console.WriteLine(state.View.GetType().Name + " closed with " + state.ClosingResult);
            shownViews.Remove(state);
        }
    }

    /// <summary>
    /// Gives the full description of every object at any depth, with two spaces of indent per
    /// level; inactive reflects the object's own active flag, unlike PrintShown, which uses
    /// activeInHierarchy.
    /// </summary>
    private static void PrintTree(Transform t, string indent)
    {
        string parts = Describe(t, true);
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + (parts.Length > 0 ? ": " + parts : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            PrintTree(t.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// Prints, by path, the objects with a label, a button or a texture.
    /// </summary>
    private static void PrintShown(Transform t, string path)
    {
        // Objects with nothing to show are skipped, but their children are still walked, and the
        // path grows by each child's name.
        string parts = Describe(t, false);
        if (parts.Length > 0)
        {
            Console.WriteLine("  " + path + (t.gameObject.activeInHierarchy ? "" : " (inactive)") + ": " + parts);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            PrintShown(t.GetChild(i), path + "/" + t.GetChild(i).name);
        }
    }

    /// <summary>
    /// What the object shows: its label, button and texture, and with all its sprite, animation
    /// and scale.
    /// </summary>
    private static string Describe(Transform t, bool all)
    {
        List<string> parts = new List<string>();
        // Only the first matching kind counts for each component. Labels, buttons and non-null
        // textures always show; named sprites and animations show only in the full form.
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is UILabel)
            {
                parts.Add("label \"" + ((UILabel)c).text + "\"");
            }
            else if (all && c is UISprite && ((UISprite)c).SpriteName != null)
            {
                parts.Add("sprite " + ((UISprite)c).SpriteName);
            }
            else if (c is UIButton)
            {
                parts.Add("button");
            }
            else if (c is UITextureQuad && ((UITextureQuad)c).Texture != null)
            {
                parts.Add("texture " + ((UITextureQuad)c).Texture.width + "x" + ((UITextureQuad)c).Texture.height);
            }
            else if (all && c is SkeletonAnimation && ((SkeletonAnimation)c).AnimationName != null)
            {
                parts.Add("animation " + ((SkeletonAnimation)c).AnimationName);
            }
        }
        // Only the x of a non-unit scale prints, with up to two decimals: 0.756 shows as 0.76.
        if (all && t.localScale != Vector3.one)
        {
            parts.Add("scale " + t.localScale.x.ToString("0.##"));
        }
        return string.Join(", ", parts);
    }
}
