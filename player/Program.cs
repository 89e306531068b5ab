// The start: stands in for the Unity player on an Android phone. It builds the Boot and Main scenes,
// runs the frames, and reads the user's input from standard input, one command a line (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;

public static class Program
{
    public static int Main(string[] args)
    {
        Start(args);
        string line;
        while (!Engine.quit && (line = System.Console.ReadLine()) != null)
            Do(line.Trim());
        if (!Engine.quit)
            Application.Quit();
        return 0;
    }

    /// <summary>Reads the options, loads the Boot scene and plays its first two seconds.</summary>
    public static void Start(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        Application.persistentDataPath = Path.GetFullPath(data >= 0 ? args[data + 1] : "data");
        if (args.Contains("--tablet"))
        {
            Screen.width = 1536;
            Screen.height = 2048;
            Screen.dpi = 264;
        }
        CameraDevice.Instance.hasTorch = !args.Contains("--no-torch");
        Engine.AddScene("Boot", BuildBoot);
        Engine.AddScene("Main", BuildMain);
        Engine.LoadScene("Boot");
        Do("wait 2");
    }

    public static void Do(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                for (int i = 0; i < Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) * 60) && !Engine.quit; i++)
                    Engine.Frame();
                break;
            case "tap":
                Tap(rest);
                break;
            case "see":
                CameraDevice.Instance.sees = rest;
                break;
            case "click":
                GUI.click = rest;
                Engine.Frame();
                if (GUI.click != null)
                    Say("no button " + rest);
                break;
            case "answer":
                if (!MobileNativeDialog.Answer(rest == "yes"))
                    Say("no dialog is open");
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "screen":
                PrintScreen();
                break;
            case "quit":
                Application.Quit();
                break;
            case "":
                break;
            default:
                Say("unknown command: " + line);
                break;
        }
    }

    private static void Say(string text) { System.Console.WriteLine("[player] " + text); }

    /// <summary>A button's OnClick: a public method of the active component of that type, or a static one; a public static field is set.</summary>
    private static void Tap(string text)
    {
        string[] words = text.Split(' ', 2);
        string[] name = words[0].Split('.');
        Type type = typeof(UIManager).Assembly.GetType(name[0]);
        FieldInfo field = type?.GetField(name[1], BindingFlags.Public | BindingFlags.Static);
        MethodInfo method = type?.GetMethods().FirstOrDefault(m => m.Name == name[1] && m.GetParameters().Length == words.Length - 1);
        if (field != null)
        {
            field.SetValue(null, Convert.ChangeType(words[1], field.FieldType, CultureInfo.InvariantCulture));
            return;
        }
        if (method == null)
        {
            Say("no method " + words[0]);
            return;
        }
        object target = method.IsStatic ? null : Engine.behaviours.FirstOrDefault(b => type.IsInstanceOfType(b) && b.onEnabled);
        if (!method.IsStatic && target == null)
        {
            Say("no active " + name[0]);
            return;
        }
        object[] args = words.Length > 1 ? new[] { Convert.ChangeType(words[1], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : null;
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Engine.Report(e.InnerException);
        }
    }

    /// <summary>Prints the active objects of each shown canvas, with texts and button states, then the visible meshes.</summary>
    private static void PrintScreen()
    {
        Say(string.Format("screen: volume {0}, camera {1}, torch {2}, GUI {3}", AudioListener.volume, CameraDevice.Instance.started ? "on" : "off",
            CameraDevice.Instance.torchOn ? "on" : "off", string.Join(" ", GUI.drawn)));
        foreach (GameObject root in Engine.roots.Where(r => r.activeSelf))
        {
            Canvas canvas = root.GetComponent<Canvas>();
            if (canvas == null)
                PrintMeshes(root);
            else if (canvas.enabled)
                PrintObject(root, "");
            else
                System.Console.WriteLine(root.name + " (hidden)");
        }
    }

    private static void PrintObject(GameObject go, string indent)
    {
        string line = indent + go.name;
        foreach (Component c in go.components)
        {
            if (c is TextMeshProUGUI tmp) line += " \"" + tmp.text?.Replace("\n", "|") + "\"";
            if (c is Text text) line += " \"" + text.text + "\"";
            if (c is Button button) line += button.interactable ? " [on]" : " [off]";
            if (c is Image image && image.fillAmount < 1) line += " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            if (c is Animator animator) line += " {" + string.Join(", ", animator.bools.Select(p => p.Key + "=" + p.Value)) + "}";
            if (c is Transform t && (t.localPosition.x != 0 || t.localPosition.y != 0)) line += " local=" + Format(t.localPosition.x, t.localPosition.y);
            if (c is RectTransform r && (r.anchoredPosition.x != 0 || r.anchoredPosition.y != 0)) line += " at=" + Format(r.anchoredPosition.x, r.anchoredPosition.y);
            if (c is RectTransform s && (s.sizeDelta.x != 0 || s.sizeDelta.y != 0)) line += " size=" + Format(s.sizeDelta.x, s.sizeDelta.y);
        }
        System.Console.WriteLine(line);
        foreach (Transform child in go.transform.children.Where(t => t.gameObject.activeSelf))
            PrintObject(child.gameObject, indent + "  ");
    }

    private static void PrintMeshes(GameObject go)
    {
        TrackableBehaviour target = go.GetComponent<TrackableBehaviour>();
        if (target != null && !TrackerManager.Instance.GetStateManager().GetActiveTrackableBehaviours().Contains(target))
            return;
        MeshRenderer mesh = go.GetComponent<MeshRenderer>();
        if (mesh != null && mesh.enabled)
            System.Console.WriteLine("mesh " + go.name + " scale=" + Format(go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z));
        foreach (Transform child in go.transform.children.Where(t => t.gameObject.activeSelf))
            PrintMeshes(child.gameObject);
    }

    private static string Format(params float[] values)
    {
        return "(" + string.Join(", ", values.Select(v => v.ToString("0.###", CultureInfo.InvariantCulture))) + ")";
    }

    // THE SCENES

    private static void BuildBoot()
    {
        new GameObject("Director", typeof(Director), typeof(DownloadObb));
        Fill(new GameObject("SplashScreen", typeof(RectTransform), typeof(Canvas)).AddComponent<UISplashScreen>());
    }

    private static readonly Painting[] paintings =
    {
        NewPainting("Lake_Evening", "Lake Evening", "1921", 102, 128),
        NewPainting("North_Shore", "North Shore", "1923", 120, 90),
        NewPainting("Mountain_Forms", "Mountain Forms", "1926", 130, 152),
        NewPainting("Island_Shore", "Island Shore", "1924", 92, 114),
        NewPainting("Forest_Interior", "Forest Interior", "1919", 80, 80),
        NewPainting("Glacier_Study", "Glacier Study", "1928", 30, 38),
        NewPainting("Village_Street", "Village Street", "1918", 110, 86),
        NewPainting("Lighthouse_Point", "Lighthouse Point", "1930", 100, 120),
    };

    private static Painting NewPainting(string trackableName, string title, string year, float width, float height)
    {
        return new Painting
        {
            trackableName = trackableName, title = title, year = year, medium = "Oil on canvas", width = width, height = height,
            collection = "Example Gallery of Art\\nGift of a private collector"
        };
    }

    private static void BuildMain()
    {
        new GameObject("DataManager", typeof(DataManager));

        GameObject arCamera = new GameObject("ARCamera", typeof(Camera), typeof(AndroidCapture));
        Fill(arCamera.AddComponent<VideoCapture>());
        GameObject plane = Child(arCamera, "BackgroundPlane", typeof(MeshRenderer));
        plane.transform.localScale = new Vector3(16, 1, 9);
        plane.AddComponent<ScaleCameraToScreen>().arRender = plane.GetComponent<MeshRenderer>();
        arCamera.SetActive(false);

        GameObject targets = new GameObject("ImageTargets");
        foreach (Painting p in paintings)
        {
            GameObject target = Child(targets, "ImageTarget_" + p.trackableName);
            ImageTargetBehaviour image = target.AddComponent<ImageTargetBehaviour>();
            image.TrackableName = p.trackableName;
            image.size = new Vector2(p.width / 100, p.height / 100);
            GameObject video = Child(target, "Video_" + p.trackableName, typeof(MeshRenderer));
            video.AddComponent<MediaPlayerCtrl>().m_strFileName = p.trackableName + ".mp4";
            ScaleVideoToPainting scaler = target.AddComponent<ScaleVideoToPainting>();
            scaler.targetInfo = image;
            scaler.videoDisplay = video.transform;
        }
        targets.SetActive(false);

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        UIManager manager = canvas.AddComponent<UIManager>();
        manager.mainCanvas = canvas.GetComponent<Canvas>();
        canvas.AddComponent<UICollection>().paintings = paintings;
        Fill(manager).sideBarAnimator.SetBool("isHidden", true);
        manager.sharedButtons = new System.Collections.Generic.List<SharedButton> { new SharedButton(ButtonType.Back, Child(canvas, "BackButton", typeof(Button))) };
        manager.pages = Enum.GetValues(typeof(Page)).Cast<Page>().Select(page => new UIPage
        {
            pageType = page, gameObject = Child(canvas, page.ToString()),
            buttons = page == Page.Home ? new ButtonType[0] : new[] { ButtonType.Back }
        }).ToList();
        Func<Page, GameObject> pageObject = page => manager.pages.First(p => p.pageType == page).gameObject;

        GameObject home = pageObject(Page.Home);
        UIHome uiHome = home.AddComponent<UIHome>();
        GameObject preview = Child(home, "previewScreenGO");
        Fill(preview.AddComponent<UIPreviewPainting>());
        Get<Animator>(preview.GetComponent<UIPreviewPainting>(), "slideAnim").SetBool("is_hidden", true);
        Set(uiHome, "previewScreenGO", preview);
        Fill(uiHome).excludedPaintings = new[] { "Lighthouse_Point" };

        ARManager arManager = new GameObject("ARManager").AddComponent<ARManager>();
        arManager.statusMessage = Child(Get<Image>(uiHome, "statusBackground").gameObject, "statusMessage", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        arManager.vuforiaCam = arCamera;
        arManager.arTargets = targets;
        Fill(arManager);

        GameObject settings = pageObject(Page.Settings);
        Fill(settings.AddComponent<UISettings>());
        settings.AddComponent<SettingsController>();

        GameObject galleryPrefab = new GameObject("Gallery", typeof(RectTransform));
        Fill(galleryPrefab.AddComponent<UIGallery>());
        galleryPrefab.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        Engine.roots.Remove(galleryPrefab);
        UIGalleries galleries = pageObject(Page.Galleries).AddComponent<UIGalleries>();
        Set(galleries, "galleryPrefab", galleryPrefab);
        Set(galleries, "galleries", new[]
        {
            new Gallery { name = "Harbour Gallery", address = "1 Harbour Road, Example City", phoneNumber = "555 0100",
                description = "Open daily;Free on Sundays", website = "https://harbour.example", mapURL = "https://maps.example/harbour" },
            new Gallery { name = "Hill Museum", address = "20 Hill Street, Example Town", phoneNumber = "555 0199",
                description = "Closed on Mondays", website = "https://hill.example", mapURL = "https://maps.example/hill" },
        });
        Fill(galleries);

        Fill(pageObject(Page.Documentary).AddComponent<UIDocumentary>());
        pageObject(Page.Credits).AddComponent<UICredits>();
        Fill(pageObject(Page.Privacy_Policy).AddComponent<UIPrivacyPolicy>());
        Fill(pageObject(Page.Terms_of_Use).AddComponent<UITermsOfUse>());
        pageObject(Page._Share).AddComponent<UIShare>();
        Fill(pageObject(Page.Permissions).AddComponent<UIPermissions>());

        new GameObject("AndroidCaptureGUI", typeof(AndroidCaptureGUI));
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components.Append(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>Fills each serialized field of an engine type that is still empty with a fresh child object (blank art for textures and sprites).</summary>
    private static T Fill<T>(T component) where T : MonoBehaviour
    {
        for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.GetValue(component) != null || !typeof(Object).IsAssignableFrom(f.FieldType) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    continue;
                object value;
                if (f.FieldType == typeof(Texture2D))
                    value = new Texture2D(512, 512);
                else if (f.FieldType == typeof(Sprite))
                    value = new Sprite();
                else if (f.FieldType == typeof(GameObject))
                    value = Child(component.gameObject, f.Name);
                else if (typeof(Transform).IsAssignableFrom(f.FieldType))
                    value = Child(component.gameObject, f.Name).transform;
                else
                    value = Child(component.gameObject, f.Name, f.FieldType).components.First(f.FieldType.IsInstanceOfType);
                f.SetValue(component, value);
            }
        return component;
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
