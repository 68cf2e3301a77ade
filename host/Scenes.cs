/*
 * Builds the four scenes in code. Register must run before any scene loads: it fills the three
 * data fields and maps each scene name to its builder. Each builder creates objects and sets
 * component fields by name through UiBuilder. Boot creates the managers and keeps every root alive
 * across later loads. Main creates a title page and four mode pages and schedules each page's
 * finishing call for a later frame. StageSelect and Game keep their templates under inactive
 * holders and wire their buttons straight to controller methods.
 */
using System.Collections.Generic;
using System.Linq;
using fill;
using UnityEngine;
using UnityEngine.UI;
using static Host.UiBuilder;

namespace Host
{
    /// <summary>
    /// The scenes and prefabs that Unity would load from its files, laid out in code: one builder
    /// per scene name, registered with the engine stand-in.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Each name becomes one clip in BuildBoot, and the clips keep this order in SoundManager's
        /// seSounds.
        /// </summary>
        private static readonly string[] SeNames =
        {
            SoundConst.SE_Select, SoundConst.SE_Hint, SoundConst.SE_HintDisable, SoundConst.SE_Complete,
            SoundConst.SE_DrawPanel, SoundConst.SE_Slide, SoundConst.SE_GetHint,
        };

        /// <summary>
        /// The top-screen track comes first, then the four game tracks; BuildBoot turns them into
        /// bgmSounds in this order.
        /// </summary>
        private static readonly string[] BgmNames =
        {
            SoundConst.BGM_TOP, "bgm_game_1", "bgm_game_2", "bgm_game_3", "bgm_game_4",
        };

        /// <summary>
        /// These are the mode pages in order after the title, so the pager holds five elements and
        /// page 2 is Beginner.
        /// </summary>
        private static readonly StageMode[] Modes =
        {
            StageMode.Beginner, StageMode.Expert, StageMode.Professional, StageMode.Master,
        };

        /// <summary>
        /// These stay null until Register runs, and the builders pass them to components as they
        /// are.
        /// </summary>
        private static TextData textData;
        private static IAPItemMaster itemMaster;
        private static HintStageMaster hintStageMaster;

        /// <summary>
        /// Loads the data assets (one instance each, shared by every field that takes it) and
        /// registers the builders.
        /// </summary>
        public static void Register()
        {
            textData = Resources.Load<TextData>("TextData");
            itemMaster = Resources.Load<IAPItemMaster>("IAPItemMaster");
            hintStageMaster = Resources.Load<HintStageMaster>("HintStageMaster");
            // Launch loads "Boot" right after this call, which runs BuildBoot; the other builders
            // run when the game loads their scene names.
            EngineLoop.RegisterScene("Boot", BuildBoot);
            EngineLoop.RegisterScene("Main", BuildMain);
            EngineLoop.RegisterScene("StageSelect", BuildStageSelect);
            EngineLoop.RegisterScene("Game", BuildGame);
        }

        private static void BuildBoot()
        {
            // The MainCamera tag is what Camera.main finds, and Game.Draw uses that camera to turn
            // panel positions into screen points. At z -10 the camera sits in front of objects at
            // z 0.
            var camera = new GameObject("Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);

            // Add sets the named fields by reflection and then gives each unset serialized UI
            // field a child object of its own.
            Add<GameManager>(new GameObject("GameManager"), ("Persistent", true), ("hintStageMaster", hintStageMaster));
            Add<SoundManager>(new GameObject("SoundManager"), ("Persistent", true),
                ("seSounds", SeNames.Select(AudioClip.Create).ToArray()),
                ("bgmSounds", BgmNames.Select(AudioClip.Create).ToArray()));
            Add<TextManager>(new GameObject("TextManager"), ("textData", textData));
            BuildDialogManager();
            Add<IAPManager>(new GameObject("IAPManager"), ("Persistent", true), ("itemMaster", itemMaster),
                ("publicKey", new TextAsset(string.Empty)));
            // These are made with the GameObject constructor instead of Add, so none of their
            // fields is set and no children are made for them.
            new GameObject("IAPInitializer", typeof(IAPInitializer));
            new GameObject("TrackingInitializer", typeof(TrackingInitializer));
            new GameObject("ABTestInitializer", typeof(ABTestInitializer));
            new GameObject("AdManager", typeof(AdManager));
            new GameObject("BootInitializer", typeof(BootInitializer));

            // Every root made so far is kept across scene loads: the camera, the managers and the
            // DialogManager tree.
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            {
                Object.DontDestroyOnLoad(root.gameObject);
            }
        }

        private static void BuildDialogManager()
        {
            var root = Child(null, "DialogManager");
            // Each backdrop is drawn under its own container's dialogs and over everything before it.
            var backdrop = Child(root, "blackBackGround", typeof(Image));
            var container = Child(root, "dialogContainer");
            var backdropTopMost = Child(root, "blackBackGroundTopMost", typeof(Image));
            var containerTopMost = Child(root, "dialogContainerTopMost");
            // The topmost backdrop starts hidden, so at boot it covers nothing.
            backdropTopMost.SetActive(false);
            // Prefabs sit under an inactive holder: never awakened, only cloned.
            var holder = Child(root, "prefabs");
            holder.SetActive(false);
            var shop = Child(holder, "ShopDialog");
            // The Hint items of the master get one ShopItemCell each, numbered among Hint items
            // only, because the index comes after the Where. If the third and fifth items are the
            // only Hint ones, they get hintItemButtonList1 and hintItemButtonList2.
            var hintCells = itemMaster.Where(item => item.Category == IAPItemMaster.ItemElement.ItemCategory.Hint)
                .Select((item, i) => Add<ShopItemCell>(Child(shop, "hintItemButtonList" + (i + 1))))
                .ToList();
            // The shop is built here rather than through Prefab because its cell list and master
            // have to be set. It is still created under the inactive holder.
            Add<ShopDialog>(shop, ("itemMaster", itemMaster), ("hintItemButtonList", hintCells));

            // These names must match DialogManager's fields exactly as spelled, including
            // "infoDilaogPrefab". Field raises ArgumentException naming any field it can't find.
            var manager = Add<DialogManager>(root,
                ("blackBackGround", backdrop.GetComponent<Image>()), ("dialogContainer", container.transform),
                ("blackBackGroundTopMost", backdropTopMost.GetComponent<Image>()),
                ("dialogContainerTopMost", containerTopMost.transform),
                ("completeDialogPrefab", Prefab<CompleteDialogController>(holder, "CompleteDialog")),
                ("completeNoAdsDialogPrefab", Prefab<CompleteDialogController>(holder, "CompleteNoAdsDialog")),
                ("infoDilaogPrefab", Prefab<InfoDialog>(holder, "InfoDialog")),
                ("hintGetDialogPrefab", Prefab<HintGetDialogController>(holder, "HintGetDialog")),
                ("shopDialogPrefab", shop),
                ("dailybonusDialogPrefab", Prefab<DailyBonusDialog>(holder, "DailyBonusDialog")),
                ("reviewDialogPrefab", Prefab<ReviewDialogController>(holder, "ReviewDialog")),
                ("updateInfoDialogPrefab", Prefab<UpdateInfoDialogController>(holder, "UpdateInfoDialog")));
            // uiParticleSystem is not passed above, so its object comes from Fill. Switching it
            // off keeps it out of the tree that ScreenPrinter walks.
            Get<UIParticleSystem>(manager, "uiParticleSystem").gameObject.SetActive(false);
        }

        /// <summary>
        /// Fill skips fields whose names contain "prefab", so every dialog template has to be made
        /// here and passed in. Each one is a child of the inactive holder with its controller
        /// added.
        /// </summary>
        private static GameObject Prefab<T>(GameObject holder, string name) where T : Component
        {
            return Add<T>(Child(holder, name)).gameObject;
        }

        /// <summary>
        /// A title page and a page per mode. Each page's Awake hides its content inside "Main"; on
        /// the next frame it is shown, as the loader of the pages would.
        /// </summary>
        private static void BuildMain()
        {
            var canvas = Child(null, "Canvas", typeof(CanvasScaler));
            var scaler = canvas.GetComponent<CanvasScaler>();
            // The reference resolution is used twice: the scaler gets it here, and the pages view
            // takes it as its own size.
            scaler.referenceResolution = new Vector2(640, 1136);
            var pagesObject = Child(canvas, "Pages");
            // The view is one page wide.
            pagesObject.GetComponent<RectTransform>().sizeDelta = scaler.referenceResolution;
            var content = Child(pagesObject, "Content");
            // The title is a page in its own right, so it is element 0 of the pager and a swipe
            // left from it shows Beginner.
            var title = Child(content, "Title", typeof(LayoutElement));
            Text(title, "title", "Fill");
            var pages = new List<LayoutElement> { title.GetComponent<LayoutElement>() };
            var controllers = new List<BaseModeController>();
            foreach (var mode in Modes)
            {
                // Each mode page is named by mode.GetName(); ScreenPrinter prefixes that name to
                // the labels of objects inside the page.
                var page = Child(content, mode.GetName(), typeof(LayoutElement));
                pages.Add(page.GetComponent<LayoutElement>());
                controllers.Add(BuildModePage(page, mode));
            }
            // Five elements go in: the title plus the four modes, which gives the "page N/5" line.
            // content is assigned after Add, directly on the component.
            var snap = Add<ScrollRectSnap>(pagesObject, ("sceneElements", pages.ToArray()), ("canvasScaler", scaler));
            snap.content = content.GetComponent<RectTransform>();

            // The controllers finish loading on a later step of the loop, not during the build.
            // Under Unity's equality, a controller destroyed before then compares equal to null
            // and is skipped.
            EngineLoop.Schedule(() =>
            {
                foreach (var controller in controllers.Where(c => c != null))
                {
                    controller.CompleteLoadedMainScene();
                }
                return false;
            });
        }

        private static BaseModeController BuildModePage(GameObject page, StageMode mode)
        {
            var objContent = Child(page, "objContent");
            Text(objContent, "title", mode.GetName());
            var buttons = new GameObject[5];
            var counts = new GameObject[5];
            var completes = new GameObject[5];
            // Index 0 holds Level1, and each button gets a LevelNCount text (empty at first) and a
            // LevelNComplete image, for example Level3Count and Level3Complete.
            for (int i = 0; i < 5; i++)
            {
                var name = "Level" + (i + 1);
                buttons[i] = Child(objContent, name, typeof(Button));
                counts[i] = Text(buttons[i], name + "Count", string.Empty).gameObject;
                completes[i] = Child(buttons[i], name + "Complete", typeof(Image));
            }
            // The three arrays are passed in the same index order, so slot i of each refers to the
            // same level.
            Add<LevelButtons>(page, ("stageMode", mode), ("objButtonLevels", buttons),
                ("objTextCompleteCounts", counts), ("objImageCompletes", completes));

            // Every mode controller gets these two fields; Beginner gets nothing else.
            var fields = new List<(string, object)> { ("objContent", objContent), ("stageMode", mode) };
            // Modes other than Beginner also get a mask and a lock panel, both hidden at first.
            // Because of its name, the mask covers the earlier content of its page once
            // ScreenPrinter sees it shown.
            if (mode != StageMode.Beginner)
            {
                var mask = Child(page, "halfTransparentMask", typeof(Image));
                mask.SetActive(false);
                var lockPanel = Child(page, mode.GetName() + "Lock");
                lockPanel.SetActive(false);
                var title = Text(lockPanel, "titleText", string.Empty);
                var message = Text(lockPanel, "messageText", string.Empty);
                // The price button is tinted through its own image, and its labels sit on it.
                var purchase = Child(lockPanel, "pusrchaseButton", typeof(Button), typeof(Image));
                fields.Add(("halfTransparentMask", mask));
                // The six fields are set by name, "pusrchaseButton" spelled as the field is. Both
                // label texts are children of the price button.
                fields.Add(("lockPanelController", Add<LockPanelController>(lockPanel,
                    ("titleText", title), ("messageText", message),
                    ("pusrchaseButton", purchase.GetComponent<Button>()),
                    ("purchaseButtonImage", purchase.GetComponent<Image>()),
                    ("purchaseButtonLabelText", Text(purchase, "purchaseButtonLabelText", string.Empty)),
                    ("priceButtonLabelText", Text(purchase, "priceButtonLabelText", string.Empty)))));
            }
            // Modes only ever passes the four values, so default is reached only by Master.
            switch (mode)
            {
                case StageMode.Beginner:
                    return Add<BeginnerGUIController>(page, fields.ToArray());
                case StageMode.Expert:
                    return Add<ExpertGUIController>(page, fields.ToArray());
                case StageMode.Professional:
                    return Add<ProfessionalGUIController>(page, fields.ToArray());
                default:
                    return Add<MasterGUIController>(page, fields.ToArray());
            }
        }

        private static void BuildStageSelect()
        {
            // The holder is inactive, so the cell template stays off the visible tree and never
            // wakes; the scroll view gets it as panelStagePrefab.
            var holder = Child(null, "prefabs");
            holder.SetActive(false);
            var cellObject = Child(holder, "StageSelectCell", typeof(Button));
            var cell = Add<StageSelectCell>(cellObject);
            // The template's own Button calls its own StageSelectCell.OnClick.
            cellObject.GetComponent<Button>().onClick.AddListener(cell.OnClick);

            var canvas = Child(null, "StageSelect");
            var scrollView = Add<StageSelectScrollView>(Child(canvas, "scrollView"), ("panelStagePrefab", cellObject));
            var controller = Add<StageSelectGUIController>(canvas, ("scrollView", scrollView),
                ("hintStageMaster", hintStageMaster));
            Button(canvas, "backButton", controller.OnClickBack);
        }

        private static void BuildGame()
        {
            // The game's templates are world objects made with plain constructors, so they have no
            // RectTransform. The panel is a sprite with a 1×1 collider.
            var holder = new GameObject("prefabs");
            holder.SetActive(false);
            var panel = new GameObject("Panel", typeof(SpriteRenderer), typeof(BoxCollider2D));
            panel.transform.SetParent(holder.transform, false);
            // The "Panel" tag is how ScreenPrinter.Panels, and through it Game.Draw, find the
            // panels on screen.
            panel.tag = "Panel";
            panel.GetComponent<BoxCollider2D>().size = Vector2.one;
            Add<Panel>(panel);

            // Fill skips field names containing "prefb", so the panel template must be passed here
            // under that spelling.
            Add<GameController>(new GameObject("GameController"), ("prefbPanel", panel));

            var canvas = Child(null, "GameCanvas");
            // No fields are passed, so Fill creates objDialogMenu and objDialogVideoAd as
            // children. The lines below read them back with Get and add the buttons.
            var gui = Add<GameGUIController>(canvas);
            var menu = Get<GameObject>(gui, "objDialogMenu");
            Button(menu, "resumeButton", gui.OnClickMenuResume);
            Button(menu, "selectStageButton", gui.OnClickMenuSelectStage);
            Button(menu, "topButton", gui.OnClickMenuTop);
            // The menu is hidden only after its buttons are added, and the video-ad dialog below
            // is hidden the same way, so neither shows at start.
            menu.SetActive(false);

            var videoAd = Get<GameObject>(gui, "objDialogVideoAd");
            // These texts start empty; each LocalizeText fills its Text from the given code when
            // it starts.
            Label(videoAd, "title", TextData.hint_video_ad_title);
            Label(videoAd, "message", TextData.hint_video_ad_message);
            Label(Button(videoAd, "showVideoAdButton", gui.OnClickShowVideoAd).gameObject, "label",
                TextData.hint_video_ad_button_ok);
            Label(Button(videoAd, "cancelVideoAdButton", gui.OnClickCancelVideoAd).gameObject, "label",
                TextData.hint_video_ad_button_cancel);
            videoAd.SetActive(false);
        }
    }
}
