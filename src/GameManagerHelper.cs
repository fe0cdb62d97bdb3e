/*
 * Static fields on GameManagerHelper carry the user's selection into a game scene: the page
 * script's type name, the current name, the code page, the chosen XML node and its index. On Awake
 * the helper adds the component named by ScriptName. It keeps that component as its back-key
 * handler and as its pause auto-save handler if it implements those interfaces. GameManager110
 * shows a scene built from an XML layout with a caption naming the code reference. GameManager111
 * reads a bar's diameter and unit mass from the shared node, derives its section properties, and
 * computes weight, slenderness or shifted inertia on demand. Both save a favourite as a small XML
 * file and can return to the main scene.
 */
using System;
using System.Xml;

using UnityEngine;
using DG.Tweening;

/// <summary>
/// 为游戏界面添加管理脚本，处理返回键事件和自动保存事件
/// </summary>
public class GameManagerHelper : MonoBehaviour
{

    /// <summary>
    /// 脚本的名字
    /// </summary>
    public static string ScriptName = string.Empty;
    /// <summary>
    /// Copied by GameManager110 in Start, where it names the XML layout and the saved type.
    /// </summary>
    public static string CurrentName = string.Empty;
    /// <summary>
    /// 规范代号
    /// </summary>
    public static string codePage = string.Empty;
    /// <summary>
    /// GameManager111 reads its D and m attributes from this node, so it must be set before that
    /// scene starts.
    /// </summary>
    public static XmlNode node;
    /// <summary>
    /// Written into GameManager111's save file as NodeIndex.
    /// </summary>
    public static int NodeIndex;

    /// <summary>
    /// 自动保存界面
    /// </summary>
    InterfaceClass.IAutoSaveCtrl autoSaveCtrl;

    /// <summary>
    /// 按Android手机返回键时执行的函数
    /// </summary>
    InterfaceClass.IReturnCtrl returnCtrl;

    public static int helpSpIndex;

    void Awake()
    {
        // The page's manager is chosen at runtime by type name, so ScriptName must be set before
        // this scene loads. One component may serve as both handlers, as one of them, or as
        // neither.
        Component pageScript = gameObject.AddComponent(Type.GetType(ScriptName));
        autoSaveCtrl = pageScript as InterfaceClass.IAutoSaveCtrl;
        returnCtrl = pageScript as InterfaceClass.IReturnCtrl;
    }

    void Update()
    {
        // Escape is what Unity reports for the Android back key; without a return handler the key
        // is ignored.
        if (Input.GetKeyDown(KeyCode.Escape)
            && returnCtrl != null)
        {
            returnCtrl.returnBtnClicked();
        }
    }

    void OnApplicationPause(bool isPause)
    {
        // Saves only when the app is going into the background (isPause true), auto-save is
        // enabled and the page implements IAutoSaveCtrl. Neither GameManager110 nor GameManager111
        // lists that interface, so for them this does nothing.
        if (isPause && autoSaveCtrl != null && InterfaceClass.SettingParas.isAutoSave)
        {
            autoSaveCtrl.autoSaveFile();
        }
    }
}

/// <summary>
/// Page manager for scene "110": builds its layout from "Xmls/" plus the current name, shows the
/// code caption, and handles the back key and favourites.
/// </summary>
public class GameManager110 : MonoBehaviour,InterfaceClass.IReturnCtrl,
    InterfaceClass.ISaveCtrl,InterfaceClass.IHelpCtrl
{

    InterfaceClass.GameItem[] items;
    InterfaceClass.PopContainerItem[] popItems;

    UnityEngine.UI.Text resultLb;

    string currentName;

    /// <summary>
    /// Set from outside this class; saveFile falls back to it as the file name when none is given.
    /// </summary>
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

    void Start()
    {
        currentName = GameManagerHelper.CurrentName;

        Umeng.Analytics.Event("110");
        
		//创建场景
		loadFile(InterfaceClass.SettingParas.fileName);
        // loadFile runs first, so its alert appears before the scene items are created.
        items = InterfaceClass.GameSceneFactory.createGameScene("Xmls/" + currentName);

        //显示规范代号
        var tipsTxt = UnityEngine.GameObject.Find("Canvas/MainContainer/ScrollRect/Content/Label").GetComponent<UnityEngine.UI.Text>();
        // The caption appears only when page numbers are enabled; with codePage "45" it becomes
        // the standard's title, then " P45", then a colon.
        if (InterfaceClass.SettingParas.isShowPageNumber)
        {
            tipsTxt.text = "《混凝土结构设计规范 GB50010-2010》";
            if (GameManagerHelper.codePage != string.Empty)
            {
                tipsTxt.text = tipsTxt.text + " P" + GameManagerHelper.codePage;
            }
            tipsTxt.text = tipsTxt.text + "：";
        }

    }

    /// <summary>
    /// 点击返回按键时执行的函数
    /// </summary>
    public void returnBtnClicked()
    {
        // Hands the current name to MainManager before switching to the main scene.
        MainManager.nodeID = currentName;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// 收藏当前界面
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();

        // The file time in 100-ns ticks separates one save from another in the file name and is
        // also stored as Date.
        string dateStr = DateTime.Now.ToFileTime().ToString();

        // e.g. persistentDataPath + "//110.<ticks>.xml"; each save writes a new file.
        string filePath = UnityEngine.Application.persistentDataPath + "//" + currentName + "." + dateStr + ".xml";

        var elements = doc.CreateElement("SaveFile");
        if (fileName != string.Empty)
        {
            elements.SetAttribute("FileName", fileName);
        }
        else
        {
            elements.SetAttribute("FileName", m_typeStr);
        }
        elements.SetAttribute("Type", currentName);
        elements.SetAttribute("TypeStr", "一般标准构造");
        elements.SetAttribute("SpriteStr", m_spriteStr);
        elements.SetAttribute("Date", dateStr);
        // The fixed scene name and the current name are recorded in the file alongside the type.
        elements.SetAttribute("Scene", "GameScene3");
        elements.SetAttribute("CurrentName", currentName);
                
        doc.AppendChild(elements);

        doc.Save(filePath);

        new InterfaceClass.AlertContainer("收藏成功\n可在收藏栏中快速进入",false);

    }

	public void loadFile(string fileName)
	{
		// Only an empty name is rejected; otherwise it shows an alert and does not read the file
		// here.
		if (fileName == string.Empty)
		{
			return;
		}
		new InterfaceClass.AlertContainer("文件已加载成功",false);
	}

}

/// <summary>
/// Page manager for the round steel bar scene: takes the bar from the shared XML node, fills the
/// property fields, and runs the weight, slenderness or inertia-shift calculation chosen in the
/// dropdown.
/// </summary>
public class GameManager111 : MonoBehaviour,InterfaceClass.IReturnCtrl,
    InterfaceClass.IHelpCtrl, InterfaceClass.ISetCtrl,
    InterfaceClass.ISaveCtrl, InterfaceClass.ICalculateCtrl,
    InterfaceClass.IClearCtrl
{

    InterfaceClass.GameItem[] items;
    InterfaceClass.PopContainerItem[] popItems;

    UnityEngine.UI.Text resultLb;

    string currentName;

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

    /// <summary>
    /// Reads and writes the shared static node, so every value on this page comes from the node
    /// selected before the scene loaded.
    /// </summary>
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
    double A, Ix, Iy, ix, iy, Wx, Wy;

    void Start()
    {
        Umeng.Analytics.Event("钢筋");

        currentName = "111";

        var tf = GameObject.Find("Canvas/MainContainer").transform;
        resultLb = tf.Find("BottomContainer/Label1").GetComponent<UnityEngine.UI.Text>();

        // Set before the fields are filled, so the area label and conversions use this unit.
        Algorithm.UnitTools.SectionAreaUnit = Algorithm.LengthUnit.mm;

        loadFile(InterfaceClass.SettingParas.fileName);
        // Items must exist before loadGameItems fills them, and the node must already be set.
        items = InterfaceClass.GameSceneFactory.createGameScene("Xmls/" + currentName);
        loadGameItems(GameManagerHelper.node);
        items[15].addListiner(dropdowns1Changed);
        // Starts hidden, matching the layout that dropdowns1Changed sets for index 0.
        items[16].setAvtive(false);

        // Pop item 0 is the show-units toggle and item 1 is the decimal-places input, each seeded
        // from the current settings.
        popItems = InterfaceClass.PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(InterfaceClass.SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(InterfaceClass.SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);
    }

    /// <summary>
    /// 点击返回按键时执行的函数
    /// </summary>
    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// 当Dropdown发生改变时
    /// </summary>
    /// <param name="index"></param>
    void dropdowns1Changed(int index)
    {
        // Index 0 (weight) hides the axis selector, shows the count field and asks for length L in
        // m. Index 1 asks for computed length Lo in m with the axis selector. Any other index asks
        // for a shift distance c in cm.
        InterfaceClass.GameInput2 gameInput2 = items[17] as InterfaceClass.GameInput2;
        if (index == 0)
        {
            items[16].setAvtive(false);
            items[18].setAvtive(true);

            gameInput2.label1.text = "长度";
            gameInput2.titleLb.text = "L";
            gameInput2.label2.text = "m";
        }
        else if (index == 1)
        {
            items[16].setAvtive(true);
            items[18].setAvtive(false);

            gameInput2.label1.text = "计算长度";
            gameInput2.titleLb.text = "Lo";
            gameInput2.label2.text = "m";
        }
        else
        {
            items[16].setAvtive(true);
            items[18].setAvtive(false);

            gameInput2.label1.text = "平移距离";
            gameInput2.titleLb.text = "c";
            gameInput2.label2.text = "cm";
        }
    }

    public void setInstructElements() { }

    /// <summary>
    /// 点击计算按钮
    /// </summary>
    public void calculateBtnClicked()
    {
        // Accounts without senior status get a purchase window instead of a result.
        if (!InterfaceClass.SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string str = string.Empty;
        double inputValue = 0;
        // Unparsable input leaves inputValue and N at 0, giving a zero result rather than an error; a
        // missing or non-numeric m attribute throws.
        double.TryParse(items[17].value, out inputValue);
        switch (items[15].selectedIndex)
        {
            case 0:
                int N = 0;
                int.TryParse(items[18].value, out N);
                double m = double.Parse(attributrs["m"].Value);
                // Weight = length × mass per metre × count, e.g. 6 m × 0.617 kg/m × 10 = 37.02 kg,
                // shown again divided by 1000 in tonnes.
                double M = inputValue * m * N;
                double M1 = M / 1000;
                str = "钢筋重量为\n" + Algorithm.MathTools.RoundStr(M, true) + "kg\n=" + Algorithm.MathTools.RoundStr(M1, true) + "吨";
                break;
            case 1:
                // Axis index 0 selects the x values, any other index the y values; for a round bar
                // both are equal, so the result is the same.
                int i = items[16].selectedIndex + 1;
                if (i == 1)
                {
                    str = Algorithm.SectionCalculation.slendernessRatioCalculateStr(i, inputValue, ix);
                }
                else
                {
                    str = Algorithm.SectionCalculation.slendernessRatioCalculateStr(i, inputValue, iy);
                }
                break;
            case 2:
                int n = items[16].selectedIndex + 1;
                if (n == 1)
                {
                    str = Algorithm.SectionCalculation.momentOfInertiaMoveCalculateStr(n, Ix, A, inputValue);
                }
                else
                {
                    str = Algorithm.SectionCalculation.momentOfInertiaMoveCalculateStr(n, Iy, A, inputValue);
                }
                break;
            default:
                str = string.Empty;
                break;
        }
        // The label is emptied first so that DOText types the whole result in over one second.
        resultLb.text = string.Empty;
        resultLb.DOText(str, 1);
    }

    public void clearBtnClicked()
    {
        // Clearing works only through the LabelCtrl animations on the two input fields and the
        // result label.
        items[17].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        items[18].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }

    void settingsToggles1Changed(bool value)
    {
        InterfaceClass.SettingParas.isShowUnit = value;

        // The unit toggle applies to every item on the page, not only the property fields.
        foreach (InterfaceClass.GameItem item in items)
        {
            item.setUnitLbActive(value);
        }
        new InterfaceClass.AlertContainer("参数设置成功",false);
    }

    void settingsInputEnded(string valueStr)
    {
        int value1 = 0;
        // Non-numeric input is ignored. A number outside 0–10 shows an error and puts the previous
        // setting back into the field.
        if (int.TryParse(valueStr, out value1))
        {
            if (value1 >= 0 && value1 <= 10)
            {
                InterfaceClass.SettingParas.Decimal = value1;

                //properties
                propertyCalculate();
                new InterfaceClass.AlertContainer("参数设置成功\n显示结果为" + InterfaceClass.SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new InterfaceClass.AlertContainer("小数位限制在0~10",true);
                popItems[1].setElement(string.Empty + InterfaceClass.SettingParas.Decimal);
            }
        
        }
    }

    /// <summary>
    /// 收藏当前界面
    /// </summary>
    public void saveFile(string fileName)
    {
        XmlDocument doc = new XmlDocument();

        string dateStr = DateTime.Now.ToFileTime().ToString();

        string filePath = UnityEngine.Application.persistentDataPath + "//" + currentName + "." + dateStr + ".xml";

        var elements = doc.CreateElement("SaveFile");
        if (fileName != string.Empty)
        {
            elements.SetAttribute("FileName", fileName);
        }
        else
        {
            // The default name uses the raw D attribute, e.g. D "12" gives "钢筋d=12".
            elements.SetAttribute("FileName", "钢筋d=" + attributrs["D"].Value);
        }
        elements.SetAttribute("Type", currentName);
        elements.SetAttribute("TypeStr", m_typeStr);
        elements.SetAttribute("SpriteStr", m_spriteStr);
        elements.SetAttribute("Date", dateStr);
        // Stores the node's index rather than its data, so the favourite points back to the
        // selected bar.
        elements.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());

        doc.AppendChild(elements);

        doc.Save(filePath);

        new InterfaceClass.AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面",false);
    }

    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }
        new InterfaceClass.AlertContainer("文件已加载成功", false);
        // Clears the name so that later visits to this scene do not show the loaded alert again.
        InterfaceClass.SettingParas.fileName = string.Empty;
    }

    void loadGameItems(XmlNode node)
    {
        var atts = node.Attributes;
        items[5].setElementSpecialSize();
        double d = double.Parse(atts["D"].Value)/10;
        A = Math.PI * d * d / 4;
        Ix = Iy = Algorithm.SectionCalculation.roundSteelICalculate(d);
        ix = iy = Algorithm.SectionCalculation.getRadiusOfInertia(Ix, A);
        Wx = Wy = Ix*2/d;

        items[8].setElementSpecialSize();
        items[9].setElementSpecialSize();

        propertyCalculate();
    }

    void propertyCalculate()
    {
        // D is passed in its mm source unit, while A, I, i and W are passed in cm; each is
        // converted for display and rounded to the decimal setting.
        items[1].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength(double.Parse(attributrs["D"].Value), Algorithm.LengthUnit.mm), true);
        items[1].setUnitLbContent(Algorithm.UnitTools.SectionSizeUnitStr);

        items[3].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength2(A, Algorithm.LengthUnit.cm), true);
        items[3].setUnitLbContent(Algorithm.UnitTools.SectionAreaUnitStr + "²");

        items[5].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), Algorithm.MassUnit.kg), true);
        items[5].setUnitLbContent(Algorithm.UnitTools.MassUnitStr + "/m");

        items[8].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength4(Ix, Algorithm.LengthUnit.cm), true);
        items[9].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength4(Iy, Algorithm.LengthUnit.cm), true);
        items[8].setUnitLbContent(Algorithm.UnitTools.SectionPropertyUnitStr + "^4");
        items[9].setUnitLbContent(Algorithm.UnitTools.SectionPropertyUnitStr + "^4");

        items[10].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength_2(ix, Algorithm.LengthUnit.cm), true);
        items[11].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength_2(iy, Algorithm.LengthUnit.cm), true);
        items[10].setUnitLbContent(Algorithm.UnitTools.SectionPropertyUnitStr);
        items[11].setUnitLbContent(Algorithm.UnitTools.SectionPropertyUnitStr);

        items[12].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength3(Wx, Algorithm.LengthUnit.cm), true);
        items[13].value = Algorithm.MathTools.RoundStr(Algorithm.UnitTools.ConvertLength3(Wy, Algorithm.LengthUnit.cm), true);
        items[12].setUnitLbContent(Algorithm.UnitTools.SectionPropertyUnitStr + "³");
        items[13].setUnitLbContent(Algorithm.UnitTools.SectionPropertyUnitStr + "³");
    }
}
