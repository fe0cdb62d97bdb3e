using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using Algorithm;
using InterfaceClass;


/// <summary>
/// Screen controller for equal-strength substitution: one original bar group (items 0 to 3)
/// replaced by one or two new groups (items 5 to 8 and 9 to 12), with item 4 choosing one or two
/// new groups.
/// </summary>
public class GameManager191 : MonoBehaviour,
IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IExtendCtrl
{
    //! Declare all the graphics
    GameItem[] items;
    //PopContainerItem items
    PopContainerItem[] popItems;

    //Declare the text
    Text resultLb;

    /// <summary>
    /// Set in Start to "191"; it names the layout XML, the save file prefix, the Type attribute and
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
        Umeng.Analytics.Event("19");
        currentName = "191";

        //Get the label
        Transform mainContainer = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = mainContainer.Find("BottomContainer/Label1").GetComponent<Text>();

        /*
		 * Load the first scenario information
		 * items [0] ~ items [12] to be preserved
		 */
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Assignment
        items[0].setElementsWhenSpecial("d<size=60>1</size>");
        items[1].setElementsWhenSpecial("n<size=60>1</size>");
        items[2].setElementsWhenSpecial("f<size=60>y1</size>");
        items[3].setElementsWhenSpecial("f<size=30>y1</size>");
        items[3].setElementSpecialSize();
        items[5].setElementsWhenSpecial("d<size=60>2</size>");
        items[6].setElementsWhenSpecial("n<size=60>2</size>");
        items[7].setElementsWhenSpecial("f<size=60>y2</size>");
        items[8].setElementsWhenSpecial("f<size=30>y2</size>");
        items[8].setElementSpecialSize();
        items[9].setElementsWhenSpecial("d<size=60>3</size>");
        items[10].setElementsWhenSpecial("n<size=60>3</size>");
        items[11].setElementsWhenSpecial("f<size=60>y3</size>");
        items[12].setElementsWhenSpecial("f<size=30>y3</size>");
        items[12].setElementSpecialSize();

        // Stored objects are being assigned
        loadFile(SettingParas.fileName);

        // Registered drop-down box events
        items[2].addListiner(dropdowns1Changed);
        items[4].addListiner(dropdowns2Changed);
        items[7].addListiner(dropdowns3Changed);
        items[11].addListiner(dropdowns4Changed);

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
        string tempStr = string.Empty;

        // Computing
        EqaulStrengthForRS tempClass = new EqaulStrengthForRS();

        // Assignment
        bool isAvailable = true;
        // Every parse shares one flag; one bad field makes it false, and the value stored is
        // whatever invertStrToDouble returns for the bad text.
        tempClass.d1 = items[0].value.invertStrToDouble(ref isAvailable);
        tempClass.n1 = items[1].value.invertStrToDouble(ref isAvailable);
        tempClass.barType1 = (SteelBarType)items[2].selectedIndex;  // Monitoring drop-down box changes, and you need to update a method
        // The fy value is read only for the UserDefine grade; other grades leave fy at the value
        // the new EqaulStrengthForRS instance holds.
        if (tempClass.barType1 == SteelBarType.UserDefine)
        {
            tempClass.fy1 = items[3].value.invertStrToDouble(ref isAvailable);
        }
        // Index 0 of item 4 means two new bar groups; any other index means one, and items 9 to 12
        // are then skipped.
        if (items[4].selectedIndex == 0)
        {
            tempClass.isTwoType = true;
        }
        else
        {
            tempClass.isTwoType = false;
        }
        tempClass.d2 = items[5].value.invertStrToDouble(ref isAvailable);
        tempClass.n2 = items[6].value.invertStrToDouble(ref isAvailable);
        tempClass.barType2 = (SteelBarType)items[7].selectedIndex;
        if (tempClass.barType2 == SteelBarType.UserDefine)
        {
            tempClass.fy2 = items[8].value.invertStrToDouble(ref isAvailable);
        }

        if (tempClass.isTwoType)
        {
            tempClass.d3 = items[9].value.invertStrToDouble(ref isAvailable);
            tempClass.n3 = items[10].value.invertStrToDouble(ref isAvailable);
            tempClass.barType3 = (SteelBarType)items[11].selectedIndex;
            if (tempClass.barType3 == SteelBarType.UserDefine)
            {
                tempClass.fy3 = items[12].value.invertStrToDouble(ref isAvailable);
            }
        }

        // A format error only warns; the calculation still runs on the values already parsed.
        if (!isAvailable)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }

        computeClass = tempClass;
        computeClass.calculation();

        // The label is cleared first so DOText types the result in over 1 second rather than
        // tweening from the old text.
        tempStr = computeClass.simpleResultOutput().invertListStrsToStr();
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
    //! Handle the drop-down box changes
    void dropdowns1Changed(int value)
    {
        // Index 4 is taken as the custom grade, the only one that needs a typed strength; the same
        // index is used for every grade dropdown here.
        if (value == 4)
        {
            // Custom settings-a rebar strength
            items[3].setAvtive(true);
        }
        else
        {
            items[3].setAvtive(false);
        }
    }

    //! Handle the drop-down box changes
    void dropdowns2Changed(int value)
    {
        // Index 1 means one new group, so the third group's four fields are hidden.
        if (value == 1)
        {
            // 3-volume settings-a rebar diameter, reinforcement and reinforcing strength custom
            for (int i = 9; i < 13; ++i)
            {
                items[i].setAvtive(false);
            }
        }
        else
        {
            // Reinforcing custom display settings
            for (int i = 9; i < 13; ++i)
            {
                items[i].setAvtive(true);
            }
            // Monitor the third rebar strength of the event is triggered
            dropdowns4Changed(items[11].selectedIndex);
        }
    }

    //! Handle the drop-down box changes
    void dropdowns3Changed(int value)
    {
        if (value == 4)
        {
            // 2 reinforcing custom display settings
            items[8].setAvtive(true);
        }
        else
        {
            items[8].setAvtive(false);
        }
    }

    //! Handle the drop-down box changes
    void dropdowns4Changed(int value)
    {
        if (value == 4)
        {
            // 3 reinforcing custom display settings
            items[12].setAvtive(true);
        }
        else
        {
            items[12].setAvtive(false);
        }
    }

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
        // Text that does not parse as an integer is ignored with no alert and the field keeps the
        // bad text; only parsed values outside 0 to 10 are reset.
        int value = 0;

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
            root.SetAttribute("FileName", "钢筋等强度代换");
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
            // Items are written in array order; loadFile maps child nodes back by index, so the
            // item order in the layout XML must not change between saving and loading.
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
        // calculation class defaults.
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

        // Child node i goes to item i; a file with more children than items throws an index error.
        for (int i = 0; i < count; ++i)
        {
            items[i].loadXmlNode(nodeList[i]);
        }

        dropdowns1Changed(items[2].selectedIndex);
        dropdowns2Changed(items[4].selectedIndex);
        dropdowns3Changed(items[7].selectedIndex);
        dropdowns4Changed(items[11].selectedIndex);

        new AlertContainer("文件已加载成功", false);
    }

    /// <summary>
    /// Algorithm to load the data from the last time
    /// </summary>
    void loadGameItemsInAlgorithm()
    {
        EqaulStrengthForRS originClass = new EqaulStrengthForRS();

        items[0].value = originClass.d1.ToString();
        items[1].value = originClass.n1.ToString();
        items[3].value = originClass.fy1.ToString();
        items[5].value = originClass.d2.ToString();
        items[6].value = originClass.n2.ToString();
        items[8].value = originClass.fy2.ToString();
        items[9].value = originClass.d3.ToString();
        items[10].value = originClass.n3.ToString();
        items[12].value = originClass.fy3.ToString();

        // Index 1 is passed to match the dropdowns' starting selection: strength fields hidden and
        // one new bar group.
        dropdowns1Changed(1);
        dropdowns2Changed(1);
        dropdowns3Changed(1);
        dropdowns4Changed(1);
    }
    #endregion
}
