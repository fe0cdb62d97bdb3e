/*
 * Runs a reference-page scene whose identity comes from GameManagerHelper.CurrentName rather than
 * a fixed string. Start logs the first two characters of that name as an analytics event, handles
 * any pending load, builds the rows and, when page numbers are enabled, writes a heading with an
 * optional page suffix into the content label. Saving stores only root attributes, with
 * CurrentName and Scene "GameScene3" recorded, and return goes back to MainScene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Xml;
using UnityEngine.SceneManagement;
using InterfaceClass;

public class GameManager18 : MonoBehaviour,
IReturnCtrl,
ISaveCtrl,
IHelpCtrl
{
    //私有变量
    private GameItem[] items;

    private PopContainerItem[] popItems;
    private UnityEngine.UI.Text resultLb;
    private string currentName;

    //获取componentData，XML节点内容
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
        currentName = GameManagerHelper.CurrentName;
        // Substring(0,2) requires currentName to be at least two characters long, otherwise it
        // throws.
        Umeng.Analytics.Event(currentName.Substring(0,2));
        this.loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);

        //处理页面导航
        Text label = GameObject.Find("Canvas/MainContainer/ScrollRect/Content/Label").GetComponent<Text>();
        if (SettingParas.isShowPageNumber)
        {
            //显示页码
            label.text = "《标准图集 16G101-1》";
            // The page suffix is added only when codePage is non-empty. For example, codePage "12"
            // gives the heading followed by " P12：".
            if (GameManagerHelper.codePage != string.Empty)
            {
                label.text += " P" + GameManagerHelper.codePage;
            }
            label.text += "：";
        }

    }



    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// No Item children are written, only attributes. TypeStr is a fixed string, and CurrentName is
    /// stored alongside Type.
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
            root.SetAttribute("FileName", m_typeStr);
        }
        root.SetAttribute("Type", currentName);
        root.SetAttribute("TypeStr", "一般标准构造");
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", timeStrs);//存储日期标签
        root.SetAttribute("Scene", "GameScene3");
        root.SetAttribute("CurrentName", currentName);
        xmlDoc.AppendChild(root);
        xmlDoc.Save(path);
        new AlertContainer("收藏成功\n可在收藏栏中快速进入", false);

    }

    /// <summary>
    /// Empty names return at once; otherwise it only shows the success alert.
    /// </summary>
    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }
        else
        {
            new AlertContainer("文件已加载成功", false);
        }

    }



}
