// The host's part: what Unity's scene files would hold. Builds the objects of MainScene,
// GameScene and GameScene3 and wires their buttons; it holds no app logic.
using UnityEngine;
using UnityEngine.UI;
using InterfaceClass;

namespace Example
{
    /// <summary>
    /// Creates the scene objects in code; the names and nesting set here are the paths that
    /// Program.find and screen work with.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Every name other than MainScene, such as GameScene and GameScene3, gets the same game
        /// layout.
        /// </summary>
        public static void build(string name)
        {
            if (name == "MainScene")
            {
                buildMainScene();
            }
            else
            {
                buildGameScene();
            }
        }

        static GameObject child(GameObject parent, string name)
        {
            // A null parent makes a root object, which Program.objects walks as a separate tree.
            return StaticFunctions.createChild(parent == null ? null : parent.transform, name);
        }

        static T child<T>(GameObject parent, string name) where T : Component
        {
            // Creates the child and returns the component of type T added to it.
            return child(parent, name).AddComponent<T>();
        }

        static GameObject createCanvas()
        {
            GameObject canvas = child(null, "Canvas");
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
            canvas.AddComponent<GraphicRaycaster>();
            return canvas;
        }

        static void buildMainScene()
        {
            GameObject canvas = createCanvas();
            ScrollRect scrollRect = child<ScrollRect>(child(canvas, "MainContainer"), "ScrollRect");
            GameObject content = child(scrollRect.gameObject, "Content");
            // Content becomes the ScrollRect's content rect, so scrolling moves it.
            scrollRect.content = (RectTransform)content.transform;
            GameObject firstItem = child<Button>(content, "FirstItem").gameObject;
            child<Image>(firstItem, "Image");
            // This is the only text MainScene starts with, so the first screen dump shows
            // Canvas/MainContainer/ScrollRect/Content/FirstItem/Label1.
            child<Text>(firstItem, "Label1").text = "我的收藏";

            // MainManager sits on its own root; the search field and return button call its
            // methods directly through the listeners bound here.
            MainManager mainManager = child<MainManager>(null, "MainManager");
            child<InputField>(canvas, "SearchInput").onEndEdit.AddListener(mainManager.search);
            child<Button>(canvas, "ReturnBtn").onClick.AddListener(mainManager.returnBtnClicked);
            // Creates a root named GameManager that carries PurchaseManager, the same name the
            // game scene uses.
            child<PurchaseManager>(null, "GameManager");
        }

        static void buildGameScene()
        {
            GameObject canvas = createCanvas();
            GameObject mainContainer = child(canvas, "MainContainer");
            ScrollRect scrollRect = child<ScrollRect>(mainContainer, "ScrollRect");
            GameObject content = child(scrollRect.gameObject, "Content");
            scrollRect.content = (RectTransform)content.transform;
            child<Text>(content, "Label");

            ScrollRect scrollRect2 = child<ScrollRect>(mainContainer, "ScrollRect2");
            GameObject content2 = child(scrollRect2.gameObject, "Content");
            scrollRect2.content = (RectTransform)content2.transform;
            // Input and ScrollRect2 start inactive, so find and screen ignore them until something
            // activates them.
            child<InputField>(content2, "Input").gameObject.SetActive(false);
            scrollRect2.gameObject.SetActive(false);

            // Created before the buttons so the lambdas below can capture it; its components are
            // added last, after every object and listener exists.
            GameObject gameManager = child(null, "GameManager");
            Button calculateBtn = child<Button>(mainContainer, "CalculateBtn");
            GameObject bottomContainer = child(mainContainer, "BottomContainer");
            child<Text>(bottomContainer, "Label1").gameObject.AddComponent<LabelCtrl>();
            Button extendBtn = child<Button>(bottomContainer, "Button");
            child<Image>(extendBtn.gameObject, "Image");

            Button returnBtn = child<Button>(canvas, "ReturnBtn");
            Button clearBtn = child<Button>(canvas, "ClearBtn");
            InputField saveInput = child<InputField>(canvas, "SaveInput");
            Button saveBtn = child<Button>(canvas, "SaveBtn");
            Button setBtn = child<Button>(canvas, "SetBtn");
            GameObject popContainer = child(canvas, "PopContainer");
            child(popContainer, "Content");
            // PopContainer starts hidden, and its Content child is hidden with it.
            popContainer.SetActive(false);

            // The page script is added at run time, so the buttons reach it through GameManager.
            returnBtn.onClick.AddListener(() => gameManager.SendMessage("returnBtnClicked"));
            calculateBtn.onClick.AddListener(() => gameManager.SendMessage("calculateBtnClicked"));
            clearBtn.onClick.AddListener(() => gameManager.SendMessage("clearBtnClicked"));
            extendBtn.onClick.AddListener(() => gameManager.SendMessage("extendBtnClicked"));
            // SaveInput's text is read when the button is clicked, not when the listener is added.
            saveBtn.onClick.AddListener(() => gameManager.SendMessage("saveFile", saveInput.text));
            // The settings button only flips visibility and goes through no script.
            setBtn.onClick.AddListener(() => popContainer.SetActive(!popContainer.activeSelf));

            gameManager.AddComponent<PurchaseManager>();
            gameManager.AddComponent<GameManagerHelper>();
        }
    }
}
