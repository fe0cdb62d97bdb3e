/*
 * Runs a calculator scene whose inputs feed an Algorithm.ReinforementJointLapLength instance.
 * Start builds the input rows and the settings popup from the "Xmls/163" description and fills the
 * rows, either from a saved file or from the defaults of a fresh calculation instance. It then
 * wires three dropdowns that show or hide the rows they govern. calculateBtnClicked reads the rows
 * by fixed index, runs the calculation, animates the short result into the bottom label and keeps
 * the instance so extendBtnClicked can print the full output. The mode field decides whether the
 * return button leaves the scene or only collapses the extended view. Saving writes one Item per
 * row in array order, and loading reads them back in that same order.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Xml;
using DG.Tweening;
using UnityEngine.SceneManagement;
using InterfaceClass;

public class GameManager163 : MonoBehaviour,
IReturnCtrl,
IHelpCtrl,
ISetCtrl,
ISaveCtrl,
ICalculateCtrl,
IExtendCtrl
{
    //私有变量
    private GameItem[] items;

    private PopContainerItem[] popItems;
    private Text resultLb;
    private string currentName;

    /// <summary>
    /// Reads and writes the static GameManagerHelper.node, so the value is shared with any other
    /// code using that helper rather than held per instance.
    /// </summary>
    private XmlNode node
    {
        get { return GameManagerHelper.node; }
        set { GameManagerHelper.node = value; }
    }

    private XmlAttributeCollection attributrs
    {
        get { return this.node.Attributes; }
    }

    //内容
    private string m_typeStr;

    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }

    private string m_spriteStr;

    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    /// <summary>
    /// Starts at InputData, so the first return press leaves the scene; extendBtnClicked flips it
    /// between InputData and BigResultOutput.
    /// </summary>
    SceneMode m_mode = SceneMode.InputData;

    public SceneMode mode
    {
        get { return m_mode; }
        set { m_mode = value; }
    }

   

    /// <summary>
    /// Rows must exist before loadFile, which writes into items by index. Listeners are attached
    /// only after loadFile, so loadFile sets row visibility itself. Popup items are built last and
    /// show the current global settings.
    /// </summary>
    void Start()
    {
        Umeng.Analytics.Event("绑扎搭接长度");
        currentName = "163";
        var canvas = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = canvas.Find("BottomContainer/Label1").GetComponent<Text>();

        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        //仅显示一条
        items[1].setElementsWhenSpecial("ζ<size=60>l</size>");
        items[4].setElementSpecialSize();
        items[6].setElementSpecialSize();
        // SettingParas.fileName decides the source: empty loads the calculation defaults, anything
        // else loads a saved file.
        this.loadFile(SettingParas.fileName);

        //添加监听事件
        items[3].addListiner(dropdowns2Changed);
        items[5].addListiner(dropdowns3Changed);
        items[9].addListiner(dropdowns6Changed);

        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        // popItems[0] is the unit-label toggle and popItems[1] is the decimal-places field;
        // settingsInputEnded relies on that index.
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);
    }



    /// <summary>
    /// In the extended result view, this collapses back to input mode instead of leaving, because
    /// extendBtnClicked switches mode back to InputData. Otherwise it records currentName in
    /// MainManager.nodeID before loading MainScene.
    /// </summary>
    public void returnBtnClicked()
    {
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
    }

    /// <summary>
    /// Accounts that are not senior get the purchase window and return early. Nothing is computed,
    /// and computeClass keeps whatever it held before.
    /// </summary>
    public void calculateBtnClicked()
    {
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }

        string resultStrs = string.Empty;
        Algorithm.ReinforementJointLapLength computeClass = new Algorithm.ReinforementJointLapLength();
        // isAvailable用于判断界面中的数据输入是否存在数值输入错误的情况，例如非法数据
        bool isAvailable = true;
        // Every parse shares isAvailable, so a single bad entry leaves it false for the whole
        // calculation.
        computeClass.d = StaticFunctions.invertStrToDouble(items[0].value, ref isAvailable);
        computeClass.percentageArea = StaticFunctions.invertStrToDouble(items[1].value, ref isAvailable);

        // Dropdown indices are cast straight to the enums, so the option order in the dropdowns
        // must match the enum declaration order.
        computeClass.earthquakeType = (Algorithm.EarthquakeType)items[2].selectedIndex;
        computeClass.barType = (Algorithm.SteelBarType)items[3].selectedIndex;
        // fy is read only for the user-defined bar type; otherwise the instance keeps its own
        // default fy.
        if (computeClass.barType == Algorithm.SteelBarType.UserDefine)
        {
            computeClass.fy = StaticFunctions.invertStrToDouble(items[4].value, ref isAvailable);
        }
        // Option 14 maps to UserDefine explicitly, whatever UserDefine's numeric value is. Options
        // 0–13 are cast, so option 3 becomes (ConcreteType)3.
        if (items[5].selectedIndex == 14)
        {
            computeClass.concreteType = Algorithm.ConcreteType.UserDefine;
        }
        else
        {
            computeClass.concreteType = (Algorithm.ConcreteType)items[5].selectedIndex;
        }
        if (computeClass.concreteType == Algorithm.ConcreteType.UserDefine)
        {
            computeClass.ft = StaticFunctions.invertStrToDouble(items[6].value, ref isAvailable);
        }
        // For rows 7, 8 and 9, option 0 means true and every other option means false.
        if (items[7].selectedIndex == 0)
        {
            computeClass.isEpoxyResin = true;
        }
        else
        {
            computeClass.isEpoxyResin = false;
        }

        if (items[8].selectedIndex == 0)
        {
            computeClass.isDeflected = true;
        }
        else
        {
            computeClass.isDeflected = false;
        }

        // c is read from row 10 only when option 0 is chosen, the same case in which
        // dropdowns6Changed shows row 10.
        if (items[9].selectedIndex == 0)
        {
            computeClass.isCSmall = true;
            computeClass.c = StaticFunctions.invertStrToDouble(items[10].value, ref isAvailable);
        }
        else
        {
            computeClass.isCSmall = false;
        }




        // The alert is only a warning; the calculation still runs on whatever values
        // invertStrToDouble returned for the bad entries.
        if (!isAvailable)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }
        // Stored in the field so extendBtnClicked can call resultOutput on this same computed
        // instance.
        this.computeClass = computeClass;
        this.computeClass.calculation();
        resultStrs = StaticFunctions.invertListStrsToStr(this.computeClass.simpleResultOutput());

        //处理动画效果


        resultLb.text = string.Empty;
        // The label is cleared first so DOText types the result in from empty over one second.
        resultLb.DOText(resultStrs, 1);
    }
    /// <summary>
    /// Null until a senior account has run calculateBtnClicked at least once.
    /// </summary>
    private Algorithm.BasicClass computeClass;




    /// <summary>
    /// Toggles between the input list (ScrollRect) and the full result view (ScrollRect2 with its
    /// input field), swapping the button sprite and mode to match. Accounts that are not senior
    /// return before mode changes, so the view stays as it was.
    /// </summary>
    public void extendBtnClicked()
    {
        var canvas = GameObject.Find("Canvas/MainContainer").transform;
        var inputField = canvas.Find("ScrollRect2/Content/Input").GetComponent<InputField>();
        var scrollRect = canvas.Find("ScrollRect").gameObject;
        var scrollRect2 = canvas.Find("ScrollRect2").gameObject;
        var cB = canvas.Find("CalculateBtn").gameObject;
        var image = canvas.Find("BottomContainer/Button/Image").GetComponent<Image>();

        if (mode == SceneMode.InputData)
        {
            // 未付费时同计算按钮，只弹出购买窗口
            if (!SettingParas.isSeniorAccount) { calculateBtnClicked(); return; }
            mode = SceneMode.BigResultOutput;
            scrollRect.SetActive(false);
            scrollRect2.SetActive(true);
            inputField.gameObject.SetActive(true);
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/ShrinkBtnImage");
            // Must run before resultOutput is read, since it fills computeClass.
            calculateBtnClicked();
            inputField.text = StaticFunctions.invertListStrsToStr(computeClass.resultOutput());
        }
        else
        {
            mode = SceneMode.InputData;
            scrollRect.SetActive(true);
            scrollRect2.SetActive(false);
            inputField.gameObject.SetActive(false);
            image.sprite = StaticFunctions.getSpriteInResources("Pics/UIPics/ExtendBtnImage");
            // Recalculates on collapse so the short result label matches the current inputs.
            calculateBtnClicked();
        }

    }


    #region ///Handlers
    /// <summary>
    /// Option 4 of row 3 shows row 4 and every other option hides it.
    /// </summary>
    private void dropdowns2Changed(int value)
    {
        if (value == 4)
        {
            items[4].setAvtive(true);
        }
        else
        {
            items[4].setAvtive(false);
        }
    }
    /// <summary>
    /// Option 14 of row 5 shows row 6, the same index that calculateBtnClicked treats as
    /// user-defined concrete.
    /// </summary>
    private void dropdowns3Changed(int value)
    {
        if (value == 14)
        {
            items[6].setAvtive(true);
        }
        else
        {
            items[6].setAvtive(false);
        }
    }
    /// <summary>
    /// Option 0 of row 9 shows row 10, matching the case in which calculateBtnClicked reads c.
    /// </summary>
    private void dropdowns6Changed(int value)
    {
        if (value == 0)
        {
            items[10].setAvtive(true);
        }
        else
        {
            items[10].setAvtive(false);
        }
    }

    /// <summary>
    /// Stores the choice globally and applies it to every row's unit label at once.
    /// </summary>
    private void settingsToggles1Changed(bool value)
    {
        SettingParas.isShowUnit = value;
        foreach (var item in items)
        {
            item.setUnitLbActive(value);
        }
        new AlertContainer("参数设置成功", false);
    }

    /// <summary>
    /// Text that is not an integer is ignored silently. "3" is accepted and stored, while "12" is
    /// rejected and the field is reset to the current value.
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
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
                // Restores the shown value after a rejected entry, using the decimals item at
                // index 1.
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    #endregion

    /// <summary>
    /// The name uses ToFileTime ticks, so each save creates a new file at persistentDataPath +
    /// "//163." + ticks + ".xml". An empty fileName falls back to a label built from row 0's value.
    /// Rows are written in array order, which loadFile depends on.
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        //设置文件路径
        string timeStrs = System.DateTime.Now.ToFileTime().ToString();
        string path = Application.persistentDataPath +
             "//" + currentName + "." + timeStrs + ".xml";

        //创建根节点
        XmlElement root = xmlDoc.CreateElement("SaveFile");
        if (fileName != string.Empty)
        {
            root.SetAttribute("FileName", fileName);
        }
        else
        {
            root.SetAttribute("FileName", "钢筋d=" + items[0].value);
        }
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", timeStrs);//存储日期标签
        xmlDoc.AppendChild(root);
        foreach (var item in items)
        {
            XmlElement itemElement = xmlDoc.CreateElement("Item");
            root.AppendChild(item.saveXmlElement(itemElement));
        }

        xmlDoc.Save(path);
        new AlertContainer("文件保存成功", false);

    }

    /// <summary>
    /// A non-empty fileName is appended to persistentDataPath with no separator added. Item nodes
    /// are assigned to rows by position, so a file with more Items than rows would index past the
    /// array.
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            //读取算法内置数据
            this.loadGameItemsInAlgorithm();
        }
        else
        {
            //读取外部数据
            XmlDocument xmlDoc = new XmlDocument();

            string path = Application.persistentDataPath + fileName;

            xmlDoc.Load(path);

            XmlNodeList nodelist = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;//包含所有Item节点
            int count = nodelist.Count;
            for (int i = 0; i < count; i++)
            {
                items[i].loadXmlNode(nodelist[i]);
            }
            //特殊处理
            dropdowns2Changed(items[3].selectedIndex);
            dropdowns3Changed(items[5].selectedIndex);
            dropdowns6Changed(items[9].selectedIndex);

            new AlertContainer("文件已加载成功", false);
        }

    }



    /// <summary>
    /// Copies the defaults of a fresh calculation instance into the text rows; the dropdown rows
    /// are not touched. The fixed arguments 1, 2 and 1 fail the checks for 4, 14 and 0, so rows 4,
    /// 6 and 10 all start hidden.
    /// </summary>
    private void loadGameItemsInAlgorithm()
    {

        Algorithm.ReinforementJointLapLength computeClass = new Algorithm.ReinforementJointLapLength();

        items[0].value = computeClass.d.ToString();
        items[1].value = computeClass.percentageArea.ToString();

        items[4].value = computeClass.fy.ToString();
        items[6].value = computeClass.ft.ToString();
        items[10].value = computeClass.c.ToString();

        dropdowns2Changed(1);
        dropdowns3Changed(2);
        dropdowns6Changed(1);
    }
}
