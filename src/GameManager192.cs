using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using Algorithm;
using InterfaceClass;


/// <summary>
/// Screen controller for equal-area substitution: two bar groups, each a diameter and a count in
/// items 0 to 3. Calculating needs a premium account.
/// </summary>
public class GameManager192 : MonoBehaviour,
IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl
{
    //! Declare all the graphics
    GameItem[] items;
    //PopContainerItem items
    PopContainerItem[] popItems;

    //Declare the text
    Text resultLb;

    /// <summary>
    /// Set in Start to "192"; it names the layout XML, the save file prefix, the Type attribute and
    /// the node id handed back to the main scene.
    /// </summary>
    string currentName;

    //! Calculation class
    BasicClass computeClass;

    //! Node
    XmlNode node
    {
        get
        {
            return GameManagerHelper.node;
        }
        set
        {
            GameManagerHelper.node = value;
        }
    }

    XmlAttributeCollection attributrs
    {
        get
        {
            return node.Attributes;
        }
    }

    //! The name | title
    string m_typeStr;
    public string typeStr
    {
        get
        {
            return m_typeStr;
        }
        set
        {
            m_typeStr = value;
        }
    }

    //! Picture
    string m_spriteStr;
    public string spriteStr
    {
        get
        {
            return m_spriteStr;
        }
        set
        {
            m_spriteStr = value;
        }
    }

    //! Type of scene
    SceneMode m_mode;
    public SceneMode mode
    {
        get
        {
            return m_mode;
        }
        set
        {
            m_mode = value;
        }
    }

    //! Gets the original scene display properties
    private void Start()
    {
        // This screen sends the same analytics event id as screens 191 and 193.
        Umeng.Analytics.Event("19");
        currentName = "192";

        //Get the label
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        /*
		 * Load the first scenario information
		 * items [0] ~ items [3] to be preserved
		 */
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Assignment
        items[0].setElementsWhenSpecial("d<size=60>1</size>");
        items[1].setElementsWhenSpecial("n<size=60>1</size>");
        items[2].setElementsWhenSpecial("d<size=60>2</size>");
        items[3].setElementsWhenSpecial("n<size=60>2</size>");

        // Stored objects are being assigned
        loadFile(SettingParas.fileName);

        /*
		 * Load the pop-up information
		 * items PopContainerItem of, ◆ can not overwrite or delete
		 */
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Registered events
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);

    }

    //! Return button is clicked
    public void returnBtnClicked()
    {
        // In the expanded result view, Return collapses back to the input view instead of leaving
        // the scene.
        if (mode == SceneMode.InputData)
        {
            // File name
            MainManager.nodeID = currentName;
            // Switch to Scene
            SceneManager.LoadScene("MainScene");
        }
        else
        {
            extendBtnClicked();
        }

    }

    public void setInstructElements()
    {

    }

    //! Compute the button has been clicked, when the GameObject hide files, error cannot find the reference of this method
    public void calculateBtnClicked()
    {
        // VIP需要判断
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string tempStr = string.Empty;

        // Computing
        EqaulAreaForRS tempClass = new EqaulAreaForRS();

        // Assignment
        bool isAvailable = true;
        // One shared flag records whether any of the four fields failed to parse.
        tempClass.d1 = items[0].value.invertStrToDouble(ref isAvailable);
        tempClass.n1 = items[1].value.invertStrToDouble(ref isAvailable);
        tempClass.d2 = items[2].value.invertStrToDouble(ref isAvailable);
        tempClass.n2 = items[3].value.invertStrToDouble(ref isAvailable);

        // The data format error has occurred
        if (!isAvailable)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }

        computeClass = tempClass;
        computeClass.calculation();

        tempStr = computeClass.simpleResultOutput().invertListStrsToStr();
        // The label is cleared first so DOText types the result in over 1 second rather than
        // tweening from the old text.
        resultLb.text = string.Empty;
        resultLb.DOText(tempStr, 1f);
    }

    //! Scaling button was clicked
    public void extendBtnClicked()
    {
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        InputField input = mainContainer.Find("ScrollRect2/Content/Input").GetComponent<InputField>();
        GameObject scrollRect = mainContainer.Find("ScrollRect").gameObject;
        GameObject scrollRect2 = mainContainer.Find("ScrollRect2").gameObject;
        GameObject calBtn = mainContainer.Find("CalculateBtn").gameObject;
        Image extendImage = mainContainer.Find("BottomContainer/Button/Image").GetComponent<Image>();

        if (this.mode == SceneMode.InputData)
        {
            // 未付费时同计算按钮，只弹出购买窗口
            if (!SettingParas.isSeniorAccount) { calculateBtnClicked(); return; }
            // Mode must change before calculateBtnClicked so that Return takes the collapse path
            // while the expanded view shows.
            mode = SceneMode.BigResultOutput;
            scrollRect.SetActive(false);
            scrollRect2.SetActive(true);
            input.gameObject.SetActive(true);
            extendImage.sprite = "Pics/UIPics/ShrinkBtnImage".getSpriteInResources();
            // Calculation
            calculateBtnClicked();
            // Give paren-a metric
            input.text = computeClass.resultOutput().invertListStrsToStr();
        }
        else
        {
            mode = SceneMode.InputData;
            scrollRect.SetActive(true);
            scrollRect2.SetActive(false);
            input.gameObject.SetActive(false);
            extendImage.sprite = "Pics/UIPics/ExtendBtnImage".getSpriteInResources();
            //Improve readability operation
            calculateBtnClicked();
        }
    }

    #region Handling event
    //! Handle Change Setting .. The click event toggles
    void settingsToggles1Changed(bool value)
    {
        // Setup has been altered
        SettingParas.isShowUnit = value;

        // All hide unit
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }

        new AlertContainer("参数设置成功", false);
    }

    //! Handle Change Setting .. Input event box
    void settingsInputEnded(string valueStr)
    {
        int value = 0;

        // Text that does not parse as an integer is ignored with no alert; only parsed values
        // outside 0 to 10 are reset.
        if (int.TryParse(valueStr, out value))
        {
            if (value >= 0 && value <= 10)
            {
                SettingParas.Decimal = value;
                new AlertContainer("参数设置成功", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }
    #endregion

    #region Store Data
    //! Data is stored in panel triggered events
    public void saveFile(string fileName)
    {
        //Read and Load
        XmlDocument xml = new XmlDocument();

        // The file time in ticks keeps each save path unique and is also written as the Date
        // attribute.
        string str = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath + "//" + currentName +
            "." + str + ".xml";

        //  Root node
        XmlElement root = xml.CreateElement("SaveFile");

        // Set the properties stored
        if (fileName != string.Empty)
        {
            root.SetAttribute("FileName", fileName);
        }
        else
        {
            root.SetAttribute("FileName", "钢筋等面积代换");
        }
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", str);

        xml.AppendChild(root);

        //Create an element
        foreach (var item in items)
        {
            XmlElement element = xml.CreateElement("Item");
            // Items are written in array order; loadFile maps child nodes back by index.
            root.AppendChild(item.saveXmlElement(element));
        }

        // Save to
        xml.Save(path);

        new AlertContainer("文件保存成功", false);
    }

    //! Load the file, and the corresponding elements of xml Node deposited assigned to the element
    public void loadFile(string fileName)
    {
        // An empty name means no saved file was chosen, so the fields are filled from the
        // EqaulAreaForRS defaults.
        if (fileName == string.Empty)
        {
            loadGameItemsInAlgorithm();
            return;
        }

        // Read xml archives
        XmlDocument xml = new XmlDocument();
        // fileName is appended with no separator, so it must start with a path separator.
        string path = Application.persistentDataPath + fileName;


        xml.Load(path);

        XmlNodeList nodeList = xml.SelectSingleNode("SaveFile").ChildNodes;

        int count = nodeList.Count;

        // There are no dropdowns on this screen, so no visibility refresh follows the load.
        for (int i = 0; i < count; ++i)
        {
            items[i].loadXmlNode(nodeList[i]);
        }

        new AlertContainer("文件已加载成功", false);
    }

    /// <summary>
    /// Algorithm to load the data from the last time
    /// </summary>
    void loadGameItemsInAlgorithm()
    {
        EqaulAreaForRS originClass = new EqaulAreaForRS();

        items[0].value = originClass.d1.ToString();
        items[1].value = originClass.n1.ToString();
        items[2].value = originClass.d2.ToString();
        items[3].value = originClass.n2.ToString();
    }
    #endregion
}
