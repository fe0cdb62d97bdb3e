/*
 * Builds the calculation page from the Items of a scene Xml: each Item becomes a GameItem subclass
 * chosen by its Type attribute and is placed under the scroll view's content. GameItem holds the
 * shared name, symbol and unit labels, plus virtual value, selectedIndex and listener hooks that
 * do nothing by default. saveXmlElement and loadXmlNode write and read one Item per element
 * through value or selectedIndex. A missing Type, Options, Pic or Style attribute throws, while
 * missing label or Value attributes are allowed at construction.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace InterfaceClass
{
    /// <summary>
    /// 根据Xml生成计算界面的元素
    /// </summary>
    public static class GameSceneFactory
    {
        /// <summary>
        /// 当前界面的滚动框，DragInRectCtrl把拖动转给它
        /// </summary>
        public static ScrollRect scrollRect;

        /// <summary>
        /// 读取path处Xml的Items，每个Item生成一个元素，放在ScrollRect/Content下，命名为Item+序号
        /// </summary>
        public static GameItem[] createGameScene(string path)
        {
            // SelectNodes on the document starts above the root, so the Xml must have a Scene root
            // containing Items with Item children; any other layout gives an empty array.
            XmlNodeList nodes = path.getXmlInResources().SelectNodes("Scene/Items/Item");

            // Reassigned on every call, so scrollRect refers to the page built last.
            scrollRect = GameObject.Find("Canvas/MainContainer/ScrollRect").GetComponent<ScrollRect>();
            GameItem[] items = new GameItem[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                GameObject obj = StaticFunctions.createChild(scrollRect.content, "Item" + i);
                // Any Type other than Title, Input or Dropdown, a misspelling included, becomes an
                // image and then needs Pic and Style.
                switch (nodes[i].Attributes["Type"].Value)
                {
                    case "Title":
                        items[i] = new GameTitle(obj, nodes[i]);
                        break;
                    case "Input":
                        items[i] = new GameInput2(obj, nodes[i]);
                        break;
                    case "Dropdown":
                        items[i] = new GameDropdown(obj, nodes[i]);
                        break;
                    default:
                        items[i] = new GameImage(obj, nodes[i]);
                        break;
                }
                // Titles and images have no unit label, so this call leaves them unchanged.
                items[i].setUnitLbActive(SettingParas.isShowUnit);
            }
            return items;
        }
    }

    /// <summary>
    /// 计算界面元素的基类：label1名称，titleLb符号，label2单位
    /// </summary>
    public class GameItem
    {
        public const int normalFontSize = 40;
        public const int specialFontSize = 30;

        public GameObject obj;
        public Text label1;
        public Text titleLb;
        public Text label2;

        public GameItem(GameObject obj)
        {
            this.obj = obj;
        }

        public Transform objTransform
        {
            get { return obj.transform; }
        }

        /// <summary>
        /// Titles, inputs and dropdowns override this. For an image it reads empty and ignores
        /// writes, so saving stores an empty Value and loading changes nothing.
        /// </summary>
        public virtual string value
        {
            get { return string.Empty; }
            set { }
        }

        public virtual int selectedIndex
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Only the dropdown override registers the action; the other items ignore it.
        /// </summary>
        public virtual void addListiner(UnityAction<int> action)
        {
        }

        public void setAvtive(bool isActive)
        {
            obj.SetActive(isActive);
        }

        /// <summary>
        /// 生成名称、符号、单位三个标签，Xml中没有的属性显示为空
        /// </summary>
        protected void createLabels(XmlNode node)
        {
            label1 = createLabel("Label1", node.Attributes["Label1"]);
            titleLb = createLabel("Title", node.Attributes["Title"]);
            label2 = createLabel("Label2", node.Attributes["Label2"]);
        }

        protected Text createLabel(string name, XmlAttribute attribute)
        {
            Text label = StaticFunctions.createChild<Text>(obj.transform, name);
            label.fontSize = normalFontSize;
            // A missing attribute gives an empty label rather than null, so the Text exists for
            // every item built this way.
            label.text = attribute == null ? string.Empty : attribute.Value;
            return label;
        }

        /// <summary>
        /// 符号较长的元素用较小的字体
        /// </summary>
        public void setElementSpecialSize()
        {
            // A title has only label1 and an image has no labels, so null entries are skipped.
            foreach (Text label in new Text[] { label1, titleLb, label2 })
            {
                if (label != null)
                {
                    label.fontSize = specialFontSize;
                }
            }
        }

        /// <summary>
        /// 设置符号标签，可带富文本如f<size=60>y</size>
        /// </summary>
        public void setElementsWhenSpecial(string str)
        {
            // titleLb exists only on input and dropdown items, which create it through
            // createLabels; on titles and images it is null, and the same holds for label2.
            titleLb.text = str;
        }

        public void setUnitLbActive(bool isActive)
        {
            if (label2 != null)
            {
                label2.gameObject.SetActive(isActive);
            }
        }

        public void setUnitLbContent(string str)
        {
            label2.text = str;
        }

        public void playFadeAnimation()
        {
            // GameInput2 adds a LabelCtrl to its input child; when none is found, nothing happens.
            LabelCtrl labelCtrl = obj.GetComponentInChildren<LabelCtrl>();
            if (labelCtrl != null)
            {
                labelCtrl.playFadeAnimation();
            }
        }

        /// <summary>
        /// 存储为 Name=名称, Value=值
        /// </summary>
        public virtual XmlElement saveXmlElement(XmlElement element)
        {
            // label1 is null only for images, which therefore save an empty Name.
            element.SetAttribute("Name", label1 == null ? string.Empty : label1.text);
            element.SetAttribute("Value", value);
            return element;
        }

        public virtual void loadXmlNode(XmlNode node)
        {
            // Requires a Value attribute; a missing one throws before anything is assigned.
            value = node.Attributes["Value"].Value;
        }
    }

    /// <summary>
    /// 标题
    /// </summary>
    public class GameTitle : GameItem
    {
        public GameTitle(GameObject obj, XmlNode node)
            : base(obj)
        {
            label1 = createLabel("Label1", node.Attributes["Label1"]);
        }

        public override string value
        {
            get { return label1.text; }
            set { label1.text = value; }
        }
    }

    /// <summary>
    /// 输入框
    /// </summary>
    public class GameInput2 : GameItem
    {
        public InputField input;

        public GameInput2(GameObject obj, XmlNode node)
            : base(obj)
        {
            createLabels(node);
            input = StaticFunctions.createChild<InputField>(obj.transform, "Input");
            // The InputField draws its text through this child Text, which LabelCtrl later fades.
            input.textComponent = StaticFunctions.createChild<Text>(input.transform, "Text");
            input.gameObject.AddComponent<LabelCtrl>();
            input.gameObject.AddComponent<DragInRectCtrl>();
            if (node.Attributes["Value"] != null)
            {
                input.text = node.Attributes["Value"].Value;
            }
        }

        public override string value
        {
            get { return input.text; }
            set { input.text = value; }
        }
    }

    /// <summary>
    /// 下拉菜单，Options以|分隔，Value为初始序号，Helps为各选项的帮助文字
    /// </summary>
    public class GameDropdown : GameItem
    {
        public Dropdown dropdown;

        public GameDropdown(GameObject obj, XmlNode node)
            : base(obj)
        {
            createLabels(node);
            dropdown = StaticFunctions.createChild<Dropdown>(obj.transform, "Dropdown");
            dropdown.captionText = StaticFunctions.createChild<Text>(dropdown.transform, "Label");
            //下拉列表的模板，第0个子物体为模板项
            GameObject template = StaticFunctions.createChild(dropdown.transform, "Template");
            Transform content = StaticFunctions.createChild(StaticFunctions.createChild(template.transform, "Viewport").transform, "Content").transform;
            Transform item = StaticFunctions.createChild(content, "Item").transform;
            StaticFunctions.createChild<Text>(item, "Item Label");
            StaticFunctions.createChild<Text>(item, "Label1");
            // The template is built with one item and then hidden, so it does not appear as part
            // of the page.
            template.SetActive(false);
            dropdown.gameObject.AddComponent<DragInRectCtrl>();

            // Options are appended in order, so "A|B|C" gives indices 0, 1 and 2, which Value and
            // selectedIndex refer to.
            foreach (string option in node.Attributes["Options"].Value.Split('|'))
            {
                dropdown.options.Add(new Dropdown.OptionData(option));
            }
            if (node.Attributes["Value"] != null)
            {
                dropdown.value = int.Parse(node.Attributes["Value"].Value);
            }
            // Refreshing after the options are added makes the caption show the selected option
            // even when no Value is given.
            dropdown.RefreshShownValue();

            if (node.Attributes["Helps"] != null)
            {
                dropdown.gameObject.AddComponent<DropdownCtrl>().optionsHelpsStr = node.Attributes["Helps"].Value.Split('|');
            }
        }

        public override string value
        {
            // Reads the caption, which is the shown option text, not the index; saving uses
            // selectedIndex instead.
            get { return dropdown.captionText.text; }
            set { dropdown.captionText.text = value; }
        }

        public override int selectedIndex
        {
            get { return dropdown.value; }
            set { dropdown.value = value; }
        }

        public override void addListiner(UnityAction<int> action)
        {
            dropdown.onValueChanged.AddListener(action);
        }

        public override XmlElement saveXmlElement(XmlElement element)
        {
            // The base call writes Name, and writes the caption text as Value. The next line
            // replaces Value with the index, so a saved dropdown reads back through int.Parse in
            // loadXmlNode.
            base.saveXmlElement(element);
            element.SetAttribute("Value", selectedIndex.ToString());
            return element;
        }

        public override void loadXmlNode(XmlNode node)
        {
            // Value must be an integer string, or int.Parse throws.
            selectedIndex = int.Parse(node.Attributes["Value"].Value);
        }
    }

    /// <summary>
    /// 图片，Pic为Resources中的路径，Style为ImageSyle中的名字，决定图片大小，可双指缩放
    /// </summary>
    public class GameImage : GameItem
    {
        public Image image;

        public GameImage(GameObject obj, XmlNode node)
            : base(obj)
        {
            image = StaticFunctions.createChild<Image>(obj.transform, "Image");
            image.sprite = StaticFunctions.getSpriteInResources(node.Attributes["Pic"].Value);
            RectTransform rectTransform = (RectTransform)image.transform;
            // Style values must be 0 to 3 to index this array; a value of 2 gives a height of
            // 1000.
            float[] heights = { 600, 800, 1000, 1400 };
            // Enum.Parse throws when Style is not the name of an ImageSyle member.
            ImageSyle style = (ImageSyle)System.Enum.Parse(typeof(ImageSyle), node.Attributes["Style"].Value);
            // 宽度为画布宽度减20，与GameImageCtrl的适配宽度一致，需在添加GameImageCtrl之前设置
            float width = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width - 20;
            // Anchors the image to its parent's left and top edges with zero inset; a canvas 1080
            // wide gives a width of 1060.
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, heights[(int)style]);
            image.gameObject.AddComponent<GameImageCtrl>();
        }
    }
}
