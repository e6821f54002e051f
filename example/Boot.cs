// The boot scene ("main"): the objects the first scene holds, created in this order, with their
// inspector values, then the engine loop stepped until StartFlag's Start has run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Boot
{
    public static Transform UIAnchor;
    public static ToasterMessage Toaster;
    public static PlayMakerFSM MainFsm;
    public static GameObjectProvider Objects;
    public static PrefabProvider Prefabs;
    // Extra scene parts later jobs add to the boot scene (run after the main screen is built, before it wakes).
    public static readonly List<Action> Extras = new List<Action>();

    public static void Run(string dataDir)
    {
        Load(dataDir);
        EngineLoop.RunUntil(() => ItemStatic.list != null, 1f);
    }

    // Loads the boot scene: every object awake and enabled, no Start run yet.
    public static void Load(string dataDir)
    {
        ResetStatics();
        Application.persistentDataPath = dataDir;
        Directory.CreateDirectory(Application.persistentDataPath);
        SceneManager.RegisterScene("main", Build);
        SceneManager.LoadScene("main");
    }

    // A new process starts without the last run's scene objects: a second boot in the same process (tests)
    // drops the game's static references to them (singletons, registries, listeners) and the start flag.
    static void ResetStatics()
    {
        foreach (var t in typeof(DataClass).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && (HoldsObjects(f.FieldType) || f.FieldType.Name.StartsWith("DCAction")))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
        StartFlag.isStart = false;
    }

    static bool HoldsObjects(Type t)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
        if (t.IsArray) return HoldsObjects(t.GetElementType());
        return t.IsGenericType && t.GetGenericArguments().Any(HoldsObjects);
    }

    static void Build()
    {
        Host.Hold();
        Host.Add<StartFlag>("StartFlag");
        Host.Add<SettingData>("SettingData");
        Host.Add<DataClass>("DataClass");
        Data("AppData", typeof(AppData));
        Data("MissionDailyManager", typeof(MissionDailyManager));
        Data("ItemStatic", typeof(ItemStatic), Host.Make("ItemStatic").transform);
        Data("LeagueStatic", typeof(LeagueStatic), Host.Make("LeagueStatic").transform);
        Data("BlockPatternData", typeof(BlockPatternData), Host.Make("BlockPatternData").transform);
        Objects = Host.Add<GameObjectProvider>("GameObjectProvider");
        Objects.objects = new GameObject[0];
        Prefabs = Host.Add<PrefabProvider>("PrefabProvider");
        Prefabs.prefabs = new GameObject[0];
        Host.Add<SpriteProvider>("SpriteProvider");
        Host.Add<GameServiceManager>("GameServiceManager");
        var admob = Host.Add<AdmobHandler>("AdmobHandler");
        Host.Apply(admob, "{\"admobIdAndroid\":\"host-app\",\"bannerAndroid\":\"host-banner\",\"interstitialAndroid\":\"host-interstitial\",\"rewardAndroid\":\"host-reward\"}");
        Host.Apply(Host.Add<UnityAdsHandler>("UnityAdsHandler"), "{\"android_game_id\":\"host-game\"}");
        Host.Apply(Host.Add<PurchaseHandler>("PurchaseHandler"), "{\"price\":[\"$0.99\",\"$4.99\",\"$9.99\",\"$19.99\",\"$49.99\"]}");
        Host.Add<FireBaseDBManager>("FireBaseDBManager");
        BuildToaster();
        UIAnchor = Host.Make("UIAnchor").transform;
        UIAnchor.gameObject.tag = "UIAnchor";
        MainScene.Build(UIAnchor);
        LevelScene.Build();
        var gc = Host.Make("GameControl", null, typeof(GameControl), typeof(PlayMakerFSM));
        MainFsm = gc.GetComponent<PlayMakerFSM>();
        gc.GetComponent<GameControl>().fsm = MainFsm;
        MainGraph(MainFsm);
        foreach (var a in Extras) a();
        Host.Release();
    }

    static void BuildToaster()
    {
        Toaster = Host.Add<ToasterMessage>("ToasterMessage");
        Toaster.simpleMsgObj = Host.Wire(Host.Prefab("simpleMsg", typeof(MsgSimpleText)).GetComponent<MsgSimpleText>()).gameObject;
        Toaster.imgMsgObj = Host.Wire(Host.Prefab("imgMsg", typeof(ImgMsgText)).GetComponent<ImgMsgText>()).gameObject;
        Host.Wire(Toaster);
        Toaster.gameObject.AddComponent<ToastPrinter>().toaster = Toaster;
    }

    // The main PlayMaker graph: the main screen's idle state; job scenes add their states and events.
    public static void MainGraph(PlayMakerFSM fsm)
    {
        fsm.AddState("main");
        fsm.AddTransition(null, "GLOBAL_INIT", "main");
        fsm.startState = "main";
    }

    // Adds a named UI object to GameObjectProvider's inspector list.
    public static void Register(GameObject go)
    {
        Objects.objects = Objects.objects.Concat(new[] { go }).ToArray();
    }

    // Adds a prefab (Host.Prefab) to PrefabProvider's inspector list.
    public static void AddPrefab(GameObject prefab)
    {
        Prefabs.prefabs = Prefabs.prefabs.Concat(new[] { prefab }).ToArray();
    }

    // The same, unless another scene part gave the scene a prefab of that name (e.g. "dlg") already.
    public static void AddPrefabOnce(GameObject prefab)
    {
        if (!Prefabs.prefabs.Any(p => p != null && p.name == prefab.name)) AddPrefab(prefab);
    }

    // Unloads game scenes: the root objects of the named scenes go, the main scene is active again.
    public static void Unload(params string[] scenes)
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && scenes.Contains(t.gameObject.scene.name)) UnityEngine.Object.Destroy(t.gameObject);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("main"));
    }

    // One object per entry of src/Data/<file>.json: `name`, `component` (a subtype), the rest applied as inspector values.
    public static List<Component> Data(string file, Type type, Transform parent = null)
    {
        var text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file + ".json"));
        var token = JToken.Parse(text);
        var entries = token is JArray ? token.Children<JObject>().ToList() : new List<JObject> { (JObject)token };
        var made = new List<Component>();
        foreach (var e in entries)
        {
            var t = type;
            if (e["component"] != null) t = type.Assembly.GetType((string)e["component"]);
            var go = Host.Make((string)e["name"] ?? file, parent);
            bool was = go.activeSelf;
            go.SetActive(false);
            var c = go.AddComponent(t);
            e.Remove("name");
            e.Remove("component");
            Host.Apply(c, e.ToString());
            go.SetActive(was);
            made.Add(c);
        }
        return made;
    }
}

// Host part: prints each toast as the toaster shows it.
public class ToastPrinter : MonoBehaviour
{
    public ToasterMessage toaster;
    readonly HashSet<GameObject> shown = new HashSet<GameObject>();

    void LateUpdate()
    {
        var anchor = toaster.displayAnchor;
        for (int i = 0; i < anchor.childCount; i++)
        {
            var go = anchor.GetChild(i).gameObject;
            if (shown.Add(go)) Host.Log("toast", string.Join(" ", Texts(go.transform)));
        }
    }

    static IEnumerable<string> Texts(Transform t)
    {
        var text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) yield return text.text;
        for (int i = 0; i < t.childCount; i++)
            foreach (var s in Texts(t.GetChild(i))) yield return s;
    }
}
