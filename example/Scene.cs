/*
 * Builds the whole scene in code and wires every reference and listener the controllers read.
 * Build resets the engine and both lists, then creates roots through Root and children through
 * Child, sets tags, components and blank sprites, and assigns fields across controllers. Root
 * leaves each root inactive and records in shown those meant to start active, while Child applies
 * its own active flag at once. The final pass switches on only the shown roots, after every field
 * is set. Find resolves slash paths that begin with a root name, and it is how the command driver
 * reaches objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that Unity would load: the objects, their tags, blank placeholder
/// sprites and what the inspector binds (fields, button and toggle listeners). Every root waits
/// inactive until the whole scene is bound, as a loading scene does.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Every root made by Root, active or not, in creation order; Find and the show command walk
    /// it.
    /// </summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();
    /// <summary>
    /// The subset of Roots that Build switches on at its end.
    /// </summary>
    static readonly List<GameObject> shown = new List<GameObject>();

    public static void Build()
    {
        // Both lists are cleared after the engine reset, so a second Build starts with empty root
        // lists.
        Engine.Reset();
        Roots.Clear();
        shown.Clear();

        GameObject camera = Root("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 480, -100);
        Camera mainCamera = camera.AddComponent<Camera>();
        Animation cameraAnimation = camera.AddComponent<Animation>();
        // Sets the lengths of the clip states the camera's Animation holds under these names.
        cameraAnimation["loadingCameraMove"].length = 3;
        cameraAnimation["StartGame_MainCameraMove"].length = 2;

        GameObject map = Root("MapController");
        MapController mapController = map.AddComponent<MapController>();
        mapController.audioSource = map.AddComponent<AudioSource>();
        GameObject synth = Root("MusicSynthController");
        synth.tag = "MusicSynthController";
        // The tag matters: GameController._OnEnable finds this object with
        // FindWithTag("MusicSynthController").
        synth.AddComponent<MusicSynthController>().mapController = mapController;

        PeiJueController peiJue = Root("PeiJue").AddComponent<PeiJueController>();
        Animation monkey = Child(peiJue.gameObject, "Monkey_1").AddComponent<Animation>();
        monkey["Monkey_diantou"].length = 0.4f;
        // Monkeys holds the one monkey animation made above.
        peiJue.Monkeys = new[] { monkey };

        GameObject ads = Root("GoogleMobileAds");
        ads.tag = "GoogleMobileAdsScript";
        ads.AddComponent<GoogleMobileAdsScript>();
        GameObject touch = Root("TouchController");
        touch.AddComponent<CustomTouch>();
        GameObject flag = Root("haidao_qizi");
        flag.transform.position = new Vector3(0, 435, 0);
        GameObject textPoint = Root("LoadingTextPoint");
        textPoint.transform.position = new Vector3(0, 500, 0);

        // The canvas root gets a RectTransform at creation and starts active.
        GameObject canvas = Root("Canvas", true, typeof(RectTransform));
        Camera uiCamera = Child(canvas, "UICamera").AddComponent<Camera>();
        uiCamera.enabled = false;
        Text loadingText = Label(canvas, "LoadingText");
        LoadingController loading = Child(canvas, "Loading").AddComponent<LoadingController>();

        UIController ui = Child(canvas, "UI").AddComponent<UIController>();
        ui.UICamera = uiCamera;
        // Menu and Game start inactive, while Buttons inside Menu is active, so the buttons appear
        // as soon as Menu is turned on.
        ui.MenuGameUI = Child(ui.gameObject, "Menu", false);
        ui.MenuButtons = Child(ui.MenuGameUI, "Buttons");
        // game is the same object as ui.MainGameUI and serves as the parent below.
        GameObject game = ui.MainGameUI = Child(ui.gameObject, "Game", false);
        ui.ScoreText = Label(game, "Text_Score");
        ui.BloodText = Label(game, "Text_Blood");
        ui.Pause = Click(game, "Button_Pause").gameObject;
        // These two buttons are kept in locals so that both game controllers receive them further
        // down.
        GameObject jiaxue = Click(game, "Button_Jiaxue").gameObject;
        GameObject jianxue = Click(game, "Button_Jianxue").gameObject;
        ui.PausePanel = Child(game, "PausePanel", false);
        ui.Return = Click(ui.PausePanel, "Button_Return").gameObject;
        ui.Play = Click(ui.PausePanel, "Button_Play").gameObject;
        ui.CountDownText = Label(ui.gameObject, "Text_CountDown");

        LeaderBoardUI board = Child(canvas, "Leaderboard", false).AddComponent<LeaderBoardUI>();
        board.Shade = Child(board.gameObject, "Shade");
        // The shade's EventTrigger starts with no entries, so the driver's click on it finds no
        // PointerClick entry and has no effect.
        board.Shade.AddComponent<EventTrigger>();
        board.ScrollRect = Child(board.gameObject, "Scroll View").AddComponent<ScrollRect>();
        board.ItemParent = Child(board.ScrollRect.gameObject, "Content");
        board.contentSizeFitter = board.ItemParent.AddComponent<ContentSizeFitter>();
        // Both rows start inactive and share the layout ScoreRow builds.
        board.ScoreItem = ScoreRow(board.gameObject, "ScoreItem");
        board.MyItem = ScoreRow(board.gameObject, "MyItem");
        // The group must exist before ScopeToggle runs, because each toggle joins
        // board.toggleGroup when it is made. The driver's click then only switches these toggles
        // on.
        board.toggleGroup = board.gameObject.AddComponent<ToggleGroup>();
        board.dayToggle = ScopeToggle(board, "Toggle_Day", board.SelectDaily);
        board.WeekToggle = ScopeToggle(board, "Toggle_Week", board.SelectWeekly);
        board.AllTimeToggle = ScopeToggle(board, "Toggle_AllTime", board.SelectAllTime);
        // Each rank and item background is its own blank sprite named after its slot.
        board.Image_RankBg_1 = Blank("RankBg_1");
        board.Image_RankBg_2 = Blank("RankBg_2");
        board.Image_RankBg_3 = Blank("RankBg_3");
        board.Image_RankBg_4 = Blank("RankBg_4");
        board.Image_ItemBg_1 = Blank("ItemBg_1");
        board.Image_ItemBg_2 = Blank("ItemBg_2");
        board.Image_ItemBg_3 = Blank("ItemBg_3");
        board.Image_ItemBg_4 = Blank("ItemBg_4");

        AchievementPanel setting = Child(canvas, "Setting", false).AddComponent<AchievementPanel>();
        GameObject music = Child(setting.gameObject, "Toggle_Music");
        Toggle musicToggle = music.AddComponent<Toggle>();
        // Music starts on.
        musicToggle.isOn = true;
        MenuToggleController musicImage = music.AddComponent<MenuToggleController>();
        GameObject imageOn = Child(music, "Image_On");
        imageOn.AddComponent<Image>().sprite = Blank("Music_On");
        // On every change the listener passes the Image_On object to the image controller, not the
        // new value.
        musicToggle.onValueChanged.AddListener(isOn => musicImage.OnToggleChangeed(imageOn));
        Click(setting.gameObject, "Button_Close").onClick.AddListener(setting.ClosePanel);

        FeedbackPanel feedback = Child(canvas, "Feedback", false).AddComponent<FeedbackPanel>();
        Click(feedback.gameObject, "Button_OpenURL").onClick.AddListener(feedback.OpenURL);
        Click(feedback.gameObject, "Button_Close").onClick.AddListener(feedback.ClosePanel);

        AchievementUI achievement = Child(canvas, "Achievement", false).AddComponent<AchievementUI>();
        achievement.ScrollRect = Child(Child(achievement.gameObject, "Panel"), "Scroll View").AddComponent<ScrollRect>();
        GameObject icons = Child(Child(achievement.ScrollRect.gameObject, "Viewport"), "Layout_Icons");
        for (int i = 1; i <= 8; i++)
        {
            // id copies i because all the lambdas would otherwise share the single loop variable,
            // and every icon would report 9 once the loop ends.
            int id = i;
            Button icon = Click(icons, "Icon_" + i);
            // Icon n calls onClickHandler(n), for n from 1 to 8.
            icon.onClick.AddListener(() => achievement.onClickHandler(id));
            icon.gameObject.AddComponent<AchievementIcon>();
            Child(icon.gameObject, "Image_Icon").AddComponent<Image>().sprite = Blank("Icon_Locked");
            Child(icon.gameObject, "Image_Bg").AddComponent<Image>().sprite = Blank("Bg_Locked");
        }
        // Image_Content starts inactive.
        achievement.ImageContent = Child(achievement.gameObject, "Image_Content", false).AddComponent<Image>();
        Click(achievement.gameObject, "Button_Close").onClick.AddListener(achievement.OnClose);
        achievement.ImageActivateBG = Blank("Bg_Activate");
        achievement.ImageSelect = Blank("Bg_Select");
        // ContentImages has nine entries: index 0 is the locked content, and 1 to 8 match the icon
        // numbers. IconActivate has eight, so its index 0 belongs to icon 1.
        achievement.ContentImages = Enumerable.Range(0, 9).Select(i => Blank(i == 0 ? "Content_Locked" : "Content_" + i)).ToArray();
        achievement.IconActivate = Enumerable.Range(1, 8).Select(i => Blank("Icon_" + i)).ToArray();

        // These roots are made with active false, so the final pass leaves them off until other
        // code activates them.
        MenuController menu = Root("MenuController", false).AddComponent<MenuController>();
        NoviceGameController novice = Root("Novice", false).AddComponent<NoviceGameController>();
        ImageEffect hints = novice.imageEffect = Child(novice.gameObject, "NoviceHints").AddComponent<ImageEffect>();
        hints.L_Pressed = Blank("Novice_Left");
        hints.R_Pressed = Blank("Novice_Right");
        hints.LR_Pressed = Blank("Novice_LeftAndRight");
        hints.normal = Blank("Novice_Normal");
        for (int i = 1; i <= 4; i++)
        {
            GameObject hint = Child(hints.gameObject, "Novice_" + i);
            hint.AddComponent<Image>();
            hint.AddComponent<Novice>();
            hint.AddComponent<Animation>();
        }

        GameObject mainGame = Root("MainGame", false);
        mainGame.tag = "GameController";
        // main is stored both as novice.mainGameController and in a local for the wiring below.
        MainGameController main = novice.mainGameController = mainGame.AddComponent<MainGameController>();
        mainGame.AddComponent<AudioSource>();
        // Prefabs starts inactive, so the note and the collide effect beneath it are inactive in
        // hierarchy, and Find returns null for them.
        GameObject prefabs = Child(mainGame, "Prefabs", false);
        GameObject notePrefab = Child(prefabs, "NotePrefab");
        NoteController note = notePrefab.AddComponent<NoteController>();
        Child(notePrefab, "Ball").AddComponent<MeshRenderer>();
        // RealBody is the Body child's transform.
        note.RealBody = Child(notePrefab, "Body").transform;
        GameObject collideEffect = Child(prefabs, "CollideEffect");
        collideEffect.AddComponent<MeshRenderer>();
        GameObject effects = Child(mainGame, "Effects");
        // Both controllers receive the same UI, button, effect, prefab, touch and menu references,
        // because GameController reads all of them from its base fields.
        foreach (GameController controller in new GameController[] { novice, main })
        {
            controller.uIController = ui;
            controller.buttonjiaxue = jiaxue;
            controller.buttonjianxue = jianxue;
            controller.CollideEffect = collideEffect;
            controller.Creat_EffectsParent = effects.transform;
            controller.NotePrefab = notePrefab;
            controller.TouchController = touch;
            controller.MenuController = menu.gameObject;
        }

        // The menu buttons live under the UI's Buttons object, so their paths start
        // Canvas/UI/Menu/Buttons.
        menu.StartGameBtn = Click(ui.MenuButtons, "Button_Start");
        menu.RankinglistBtn = Click(ui.MenuButtons, "Button_Rank");
        menu.SettingBtn = Click(ui.MenuButtons, "Button_Setting");
        menu.FeedbackBtn = Click(ui.MenuButtons, "Button_Feedback");
        menu.AchievementBtn = Click(ui.MenuButtons, "Button_Achievement");
        menu.Leaderboard = board.gameObject;
        menu.Setting = setting.gameObject;
        menu.Feedback = feedback.gameObject;
        menu.Achievement = achievement.gameObject;
        menu.noviceGameController = novice;
        menu.mainGameController = main;
        menu.uIController = ui;
        menu.peiJueController = peiJue;
        menu.TouchController = touch;

        loading.MenuController = menu.gameObject;
        loading.uIController = ui;
        loading.mapController = mapController;
        loading.haidao_qizi = flag;
        loading.peiJueController = peiJue;
        loading.LoadingText = loadingText;
        loading.LoadingTextPoint = textPoint;
        loading.MainCamera = mainCamera;
        // The Canvas component is added to the canvas root here, after its children exist.
        loading.Canvas = canvas.AddComponent<Canvas>();
        loading.uicamera = uiCamera;

        // The shown roots turn on together only now, once every reference above is assigned; roots
        // made with active false stay off.
        shown.ForEach(root => root.SetActive(true));
    }

    /// <summary>The active object at a path that starts with a root's name, or null.</summary>
    public static GameObject Find(string path)
    {
        // The path splits once at the first slash, so "Canvas/UI/Game" finds the root "Canvas" and
        // then looks up "UI/Game" beneath it with Transform.Find.
        string[] parts = path.Split('/', 2);
        // When roots share a name, the first one created wins, and destroyed roots are skipped.
        GameObject root = Roots.FirstOrDefault(r => r != null && r.name == parts[0]);
        Transform found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
        // An object that exists but is inactive in its hierarchy counts as not found, like the
        // Game panel before it is switched on.
        return found == null || !found.gameObject.activeInHierarchy ? null : found.gameObject;
    }

    static GameObject Root(string name, bool active = true, params Type[] components)
    {
        // The root is deactivated whatever the flag says, so only Build's final pass turns roots
        // on.
        GameObject root = new GameObject(name, components);
        root.SetActive(false);
        Roots.Add(root);
        if (active)
        {
            shown.Add(root);
        }
        return root;
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        // The child's own flag takes effect at once, but the child stays inactive in hierarchy
        // while its root is off.
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    static Text Label(GameObject parent, string name, bool active = true) => Child(parent, name, active).AddComponent<Text>();

    static Button Click(GameObject parent, string name)
    {
        GameObject button = Child(parent, name);
        // Every button's Image carries a blank sprite with the button's name, so show prints it as
        // [Button_Start] and the like.
        button.AddComponent<Image>().sprite = Blank(name);
        return button.AddComponent<Button>();
    }

    static Sprite Blank(string name)
    {
        // A 1×1 texture wrapped in a full-rect sprite pivoted at its centre, so only the name
        // tells these sprites apart.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static GameObject ScoreRow(GameObject parent, string name)
    {
        GameObject row = Child(parent, name, false);
        row.AddComponent<Image>();
        Label(row, "Text_Name");
        Label(row, "Text_Score");
        GameObject rank = Child(row, "Sprite_RankBg");
        rank.AddComponent<Image>();
        // Text_Ranking starts inactive inside the active rank background.
        Label(rank, "Text_Ranking", false);
        Child(Child(Child(row, "Sprite_IconBg"), "Sprite_IconMask"), "Sprite_Icon").AddComponent<Image>();
        return row;
    }

    static Toggle ScopeToggle(LeaderBoardUI board, string name, Action<Toggle> select)
    {
        Toggle toggle = Child(board.gameObject, name).AddComponent<Toggle>();
        toggle.group = board.toggleGroup;
        // The listener runs on every change, on or off, and passes the toggle itself to the select
        // method, not the new value.
        toggle.onValueChanged.AddListener(isOn => select(toggle));
        return toggle;
    }
}
