/*
 * Runs a three-input calculator backed by Algorithm.EndothelialSizeDiffenenceForRS, taking rows
 * 0–2 as a, d and R. Start builds the rows, then loadFile fills them, either from the shared
 * GameManagerHelper.node's "Angle" attribute or from a saved file, and only afterwards builds the
 * settings popup. calculateBtnClicked gates on the account, parses the rows, runs the calculation
 * and types the short result into the bottom label. clearBtnClicked fades the rows and the result.
 * Saves carry NodeIndex and one Item per row, restored by position.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Xml;
using DG.Tweening;
using UnityEngine.SceneManagement;
using InterfaceClass;

public class GameManager173 : MonoBehaviour,
IReturnCtrl,
IHelpCtrl,
ISetCtrl,
ISaveCtrl,
ICalculateCtrl,
IClearCtrl
{
    //私有变量
    private GameItem[] items;

    private PopContainerItem[] popItems;
    private Text resultLb;
    private string currentName;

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

    void Start()
    {
        Umeng.Analytics.Event("钢筋内皮尺寸差值");
        currentName = "173";
        var canvas = GameObject.Find("Canvas/MainContainer").transform; resultLb = canvas.Find("BottomContainer/Label1").GetComponent<Text>();


        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
        // Has to run after createGameScene, because it assigns into items by index.
        this.loadFile(SettingParas.fileName);
        popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
        popItems[0].setElement(SettingParas.isShowUnit);
        popItems[0].addListiner(settingsToggles1Changed);
        popItems[1].setElement(SettingParas.Decimal + string.Empty);
        popItems[1].addListiner(settingsInputEnded);
    }



    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }


    public void setInstructElements()
    {
    }

    /// <summary>
    /// Accounts that are not senior get the purchase window and nothing else. Each press creates a
    /// new calculation instance, so no result is kept between presses.
    /// </summary>
    public void calculateBtnClicked()
    {
        if (!SettingParas.isSeniorAccount)
        {
            GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
            return;
        }
        string resultStrs = string.Empty;
        Algorithm.EndothelialSizeDiffenenceForRS computeClass = new Algorithm.EndothelialSizeDiffenenceForRS();

        bool isAvailable = true;
        computeClass.a = StaticFunctions.invertStrToDouble(items[0].value, ref isAvailable);
        computeClass.d = StaticFunctions.invertStrToDouble(items[1].value, ref isAvailable);
        computeClass.R = StaticFunctions.invertStrToDouble(items[2].value, ref isAvailable);

        // Only a warning: the calculation continues with whatever values the parser returned for
        // the bad entries.
        if (!isAvailable)
        {
            new AlertContainer("有数据格式错误\n自动处理为正常值", true);
        }
        computeClass.calculation();
        resultStrs = StaticFunctions.invertListStrsToStr(computeClass.simpleResultOutput());

        resultLb.text = string.Empty;
        resultLb.DOText(resultStrs, 1);
    }


    /// <summary>
    /// The clearing work lives in the rows' fade animation and LabelCtrl's playFadeAnimation2.
    /// </summary>
    public void clearBtnClicked()
    {
        //清除条目中的值及单位
        foreach (var item in items)
        {
            item.playFadeAnimation();
        }
        //清除结果
        resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
    }


    #region ///Handlers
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
    /// Ignores non-numeric text; accepted values are 0 to 10, and a rejection restores popItems[1]
    /// to the current decimals.
    /// </summary>
    private void settingsInputEnded(string valueStr)
    {
        int value = 0;
        if (int.TryParse(valueStr, out value))
        {
            if (value >= 0 && value <= 10)
            {
                SettingParas.Decimal = value;
                new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数", false);
            }
            else
            {
                new AlertContainer("小数位限制在0~10", true);
                popItems[1].setElement(string.Empty + SettingParas.Decimal);
            }
        }
    }

    #endregion

    /// <summary>
    /// ToFileTime ticks make each save a separate file. With no fileName, the label is built from
    /// row 1's value, the d input.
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
            root.SetAttribute("FileName", "钢筋d=" + items[1].value);
        }
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", timeStrs);//存储日期标签

        //保存序列文件
        root.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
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
    /// fileName is appended directly to persistentDataPath, and the Items are applied to the rows
    /// in order, one per row.
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            this.loadGameItems(GameManagerHelper.node);
        }
        else
        {
            XmlDocument xmlDoc = new XmlDocument();

            string path = Application.persistentDataPath + fileName;

            xmlDoc.Load(path);

            XmlNodeList nodelist = xmlDoc.SelectSingleNode("SaveFile").ChildNodes;//包含所有Item节点
            int count = nodelist.Count;
            for (int i = 0; i < count; i++)
            {
                items[i].loadXmlNode(nodelist[i]);
            }

            //此处存在概率问题，导致同时打开同一文件会出现不能加载至文件，故统一在行为确认后删除此处的变量，以此为guard
            SettingParas.fileName = string.Empty;//保证fileName是上次加载的文件，而不是再次调用加载函数加载

            new AlertContainer("文件已加载成功", false);
        }

    }

    /// <summary>
    /// Sets only row 0 from the node's "Angle" attribute; if that attribute is missing, reading
    /// Value throws.
    /// </summary>
    private void loadGameItems(XmlNode node)
    {
        XmlAttributeCollection attributes = node.Attributes;
        items[0].value = attributes["Angle"].Value;

    }
}
