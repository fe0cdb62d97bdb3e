/*
 * Runs a ReinforementAnchorageLength computation for scene 162. Start builds the items from the
 * Xmls/162 layout, then restores a saved file or fills in defaults, then wires three dropdowns and
 * the settings pop items. calculateBtnClicked is gated on SettingParas.isSeniorAccount: without
 * it, a purchase window opens and nothing is computed. Otherwise it copies the items into the
 * algorithm, runs it, and animates the short result. extendBtnClicked toggles the large result
 * view under the same gate, and mode decides whether the return button leaves the scene. Items are
 * saved and loaded by position in an XML file under the persistent data path.
 */
using Algorithm;
using DG.Tweening;
using InterfaceClass;
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager162 : MonoBehaviour,IReturnCtrl,IHelpCtrl,ISetCtrl,ISaveCtrl,ICalculateCtrl,IExtendCtrl
{
    //UI 界面元素 元素，界面元素，弹出界面
    private GameItem[] items;
    private PopContainerItem[] popItems;
    //计算结果文本
    private Text resultLb;
    private string currentName;

    /// <summary>
    /// 收藏是需要记录的主要属性
    /// </summary>
    //计算类型
    private string m_typeStr;
    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }
    //图片类型
    private string m_spriteStr;
    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    /// <summary>
    /// 界面展示状态
    /// </summary>
    private SceneMode m_mode;
    public SceneMode mode
    {
        get { return m_mode; }
        set { m_mode = value; }
    }

    /// <summary>
    /// Holds the last computed object. It is only assigned when the account check in
    /// calculateBtnClicked passes.
    /// </summary>
    private BasicClass computeClass;

    /// <summary>
    /// Reads and writes the static GameManagerHelper.node, so the value is shared through that
    /// helper rather than stored per instance.
    /// </summary>
    private XmlNode node
    {
        get { return GameManagerHelper.node; }
        set { GameManagerHelper.node = value; }
    }

    /// <summary>
    /// Attributes of the shared node. Reading this while node is null throws a
    /// NullReferenceException.
    /// </summary>
    private XmlAttributeCollection attributrs{get { return node.Attributes; }}

    // Use this for initialization
    void Start()
    {
        //友盟统计
        Umeng.Analytics.Event("锚固长度");
        currentName = "162";
        GameObject canvas = GameObject.Find("Canvas/MainContainer");
        resultLb = canvas.transform.Find("BottomContainer/Label1").GetComponent<Text>();

        // Items are used by position: 0 is d, 1 is the earthquake type, 2 is the bar type, 3 is
        // fy, 4 is the concrete type, 5 is ft, 6 is the coating, 7 is the position, 8 is the
        // spacing choice and 9 is c.
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        //设置元素单独得元素框显示
        //设置特殊元素输入框
        items[3].setElementSpecialSize();
        items[5].setElementSpecialSize();
        //有文档名呈现文档内容
        loadFile(SettingParas.fileName);

        // These listeners are attached after loadFile, so loadFile sets the visibility of
        // items[3], items[5] and items[9] itself by calling the handlers directly.
        items[2].addListiner(dropdowns2Changed);
        items[4].addListiner(dropdowns3Changed);
        items[8].addListiner(dropdowns6Changed);

        //设置弹出框
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // Pop item 0 is the unit toggle and pop item 1 is the decimal-places input. Both start
        // from the current SettingParas values.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal.ToString());
        popItems[1].addListiner(settingsInputEnded);
    }

    //功能函数
    public void returnBtnClicked()
    {
        // In the large result view this button first collapses back to the input view instead of
        // leaving the scene.
        if (mode == SceneMode.InputData)
        {
            MainManager.nodeID = currentName;
            SceneManager.LoadScene("MainScene");
        }
        else
        {
            extendBtnClicked();
        }
    }

    public void setInstructElements()
    {
        //无使用说明内容
    }

    public void calculateBtnClicked()
    {
        if (!SettingParas.isSeniorAccount)
        {
            // The purchase window comes from the PurchaseManager on the GameManager object.
            // Returning here leaves computeClass and resultLb as they were.
            GameObject gamemManager = GameObject.Find("GameManager");
            PurchaseManager purchaseManager = gamemManager.GetComponent<PurchaseManager>();
            purchaseManager.createCalculatePurchaseWindow();

            return;
        }

        //1.取值
        string resultStr = string.Empty;
        // A fresh instance is made on every click, so any field not assigned below keeps the
        // algorithm's default, for example c when the spacing choice is not index 0.
        ReinforementAnchorageLength reinforementAnchorageLength = new ReinforementAnchorageLength();
        //转换失败的数据统一当做无效数据处理
        bool isAvailable = true;

        //钢筋外径
        reinforementAnchorageLength.d = StaticFunctions.invertStrToDouble(items[0].value, ref isAvailable);
        //抗震等级
        reinforementAnchorageLength.earthquakeType = (EarthquakeType)items[1].selectedIndex;
        //钢筋类型
        reinforementAnchorageLength.barType = (SteelBarType)items[2].selectedIndex;
        //钢筋抗拉设计强度（N/mm2）
        if (reinforementAnchorageLength.barType == SteelBarType.UserDefine)
        {
            reinforementAnchorageLength.fy = StaticFunctions.invertStrToDouble(items[3].value, ref isAvailable);
        }
        //混凝土类型，需要进行转换
        if (items[4].selectedIndex == 14)
        {
            // Dropdown index 14 is mapped explicitly to UserDefine, while other indices are cast
            // straight to ConcreteType. The same index 14 makes dropdowns3Changed show items[5].
            reinforementAnchorageLength.concreteType = ConcreteType.UserDefine;
        }
        else
        {
            reinforementAnchorageLength.concreteType = (ConcreteType)items[4].selectedIndex;
        }
        //混凝土抗拉设计强度（N/mm2）
        if (reinforementAnchorageLength.concreteType == ConcreteType.UserDefine)
        {
            reinforementAnchorageLength.ft = StaticFunctions.invertStrToDouble(items[5].value, ref isAvailable);
        }
        //钢筋表面环氧树脂涂层
        if (items[6].selectedIndex == 0)
        {
            // Index 0 means true and every other index means false. The position dropdown below
            // follows the same rule.
            reinforementAnchorageLength.isEpoxyResin = true;
        }
        else
        {
            reinforementAnchorageLength.isEpoxyResin = false;
        }
        //钢筋在混凝土中的位置
        if (items[7].selectedIndex == 0)
        {
            reinforementAnchorageLength.isDeflected = true;
        }
        else
        {
            reinforementAnchorageLength.isDeflected = false;
        }
        //钢筋净距
        if (items[8].selectedIndex == 0)
        {
            // Index 0 is the only case that reads c from items[9]. dropdowns6Changed shows
            // items[9] for that same index.
            reinforementAnchorageLength.isCSmall = true;
            reinforementAnchorageLength.c = StaticFunctions.invertStrToDouble(items[9].value, ref isAvailable);
        }
        else
        {
            reinforementAnchorageLength.isCSmall = false;
        }

        //数据处理
        if (!isAvailable)
        {
            // Bad input does not stop the calculation, which continues with whatever values the
            // conversions returned.
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }
        //计算
        computeClass = reinforementAnchorageLength;
        // calculation must run before simpleResultOutput or resultOutput is read.
        computeClass.calculation();
        //显示结果
        resultStr = StaticFunctions.invertListStrsToStr(computeClass.simpleResultOutput());

        // Clearing the label first lets DOText type the new result in over one second instead of
        // morphing from the old text.
        resultLb.text = string.Empty;
        resultLb.DOText(resultStr, 1f);
    }

    public void extendBtnClicked()
    {
        GameObject canvas = GameObject.Find("Canvas/MainContainer");
        InputField inputField = canvas.transform.Find("ScrollRect2/Content/Input").GetComponent<InputField>();
        GameObject container1 = canvas.transform.Find("ScrollRect").gameObject;
        GameObject container2 = canvas.transform.Find("ScrollRect2").gameObject;
        GameObject calculateBtn = canvas.transform.Find("CalculateBtn").gameObject;
        Image image = canvas.transform.Find("BottomContainer/Button/Image").GetComponent<Image>();

        if (mode == SceneMode.InputData)
        { 
            // 未付费时同计算按钮，只弹出购买窗口
            if (!SettingParas.isSeniorAccount) { calculateBtnClicked(); return; }
            // The early return above keeps the view in InputData. Past that point,
            // calculateBtnClicked would skip assigning computeClass, and resultOutput would read
            // an old or unset object.
            mode = SceneMode.BigResultOutput;
            container1.SetActive(false);
            container2.SetActive(true);
            inputField.gameObject.SetActive(true);

            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/ShrinkBtnImage");
            // Recalculating before reading the full output makes computeClass match the current
            // inputs.
            calculateBtnClicked();
            //结果输出
            inputField.text = StaticFunctions.invertListStrsToStr(computeClass.resultOutput());
        }
        else
        {
            // Collapsing restores the input view and the extend icon, then recalculates to refresh
            // the short label. Without a senior account that recalculation only opens the purchase
            // window.
            mode = SceneMode.InputData;
            container1.SetActive(true);
            container2.SetActive(false);
            inputField.gameObject.SetActive(false);
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/ExtendBtnImage");
            calculateBtnClicked();
        }
    }

    private void dropdowns2Changed(int value)
    {
        // Index 4 shows the items[3] input and any other index hides it. calculateBtnClicked reads
        // items[3] only when the bar type is UserDefine.
        if (value == 4)
        {
            items[3].setAvtive(true);
        }
        else
        {
            items[3].setAvtive(false);
        }
    }

    private void dropdowns3Changed(int value)
    {
        // Index 14 shows the items[5] input and any other index hides it.
        if (value == 14)
        {
            items[5].setAvtive(true);
        }
        else
        {
            items[5].setAvtive(false);
        }
    }

    private void dropdowns6Changed(int value)
    {
        // Index 0 shows the items[9] spacing input, matching the only case in which
        // calculateBtnClicked reads c.
        if (value == 0)
        {
            items[9].setAvtive(true);
        }
        else
        {
            items[9].setAvtive(false);
        }
    }

    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        // Applies the unit-label visibility to every item at once.
        foreach (var i in items)
        {
            i.setUnitLbActive(value);
        }
       new AlertContainer("参数设置成功",false);
    }

    private void settingsInputEnded(string valueStr)
    {
        int value = 0;
        // Text that does not parse as an integer is ignored without any alert.
        if (int.TryParse(valueStr, out value))
        {
            // Accepts 0 to 10 inclusive. For example, 3 becomes the new decimal count, while 12 is
            // rejected and the input is reset to the stored value.
            if (value >= 0 && value <= 10)
            {                
                SettingParas.Decimal = value;
                new AlertContainer("参数设置成功",false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);

                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    public void saveFile(string fileName)
    {
        //存储 type,items,item.Name,item.Value
        XmlDocument doc = new XmlDocument();

        // The same tick string names the file (162.<ticks>.xml) and fills the Date attribute.
        string date = DateTime.Now.ToFileTime().ToString();

        string filePath = Application.persistentDataPath + "//" + currentName + "." + date + ".xml";
        //写入检索文件
        XmlElement Root = doc.CreateElement("SaveFile");
        //写入索引
        if (fileName != string.Empty)
        {
            Root.SetAttribute("FileName", fileName);
        }
        else
        {
            // Without a name, the bookmark is labelled from the diameter text. For example, a
            // value of 25 gives 钢筋d=25.
            Root.SetAttribute("FileName", "钢筋d=" + items[0].value);
        }
        Root.SetAttribute("Type", currentName);
        Root.SetAttribute("TypeStr", typeStr);
        Root.SetAttribute("SpriteStr", spriteStr);
        Root.SetAttribute("Date", date);
        doc.AppendChild(Root);

        //写入节点
        foreach (var i in items)
        {            
            // Writes one Item child per entry, in items order. loadFile restores them by the same
            // position, so the layout's item order must match between saving and loading.
            XmlElement xe1 = doc.CreateElement("Item");            
            Root.AppendChild(i.saveXmlElement(xe1));
        }
        doc.Save(filePath);       

        new AlertContainer("文件保存成功",false);
    }

    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            //初始化数据
            loadGameItemsInAlgorithm();                 
        }
        else
        {
            XmlDocument doc = new XmlDocument();
            // fileName is appended to the persistent data path with no separator, so it must
            // already begin with one.
            string filePath = Application.persistentDataPath + fileName;
            doc.Load(filePath);
            XmlNodeList nodes = doc.SelectSingleNode("SaveFile").ChildNodes;
            int length = nodes.Count;
            for (int i = 0; i < length; i++)
            {
                // Child i restores items[i].
                items[i].loadXmlNode(nodes[i]);
            }
            // Reapplies the visibility of all three optional inputs from the loaded selections,
            // because the listeners are not yet attached when Start calls this.
            dropdowns2Changed(items[2].selectedIndex);
            dropdowns3Changed(items[4].selectedIndex);
            dropdowns6Changed(items[8].selectedIndex);
            new AlertContainer("文件已加载成功", false);
        }
    }

    private void loadGameItemsInAlgorithm()
    {
        ReinforementAnchorageLength reinforementAnchorageLength = new ReinforementAnchorageLength();
        // Fills the four text inputs with the default values of a fresh algorithm instance.
        items[0].value = reinforementAnchorageLength.d.ToString();
        items[3].value = reinforementAnchorageLength.fy.ToString();
        items[5].value = reinforementAnchorageLength.ft.ToString();
        items[9].value = reinforementAnchorageLength.c.ToString();
        // Only visibility is set here. Index 1 is not 4, index 2 is not 14 and index 1 is not 0,
        // so items[3], items[5] and items[9] start hidden. The dropdown selections themselves are
        // not changed.
        dropdowns2Changed(1);
        dropdowns3Changed(2);
        dropdowns6Changed(1);
    }
}
