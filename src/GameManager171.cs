/*
 * Runs a scene that has no inputs and no calculation. Start logs an analytics event, sets
 * currentName to "171", handles any pending load and builds the rows from "Xmls/171". Saving
 * writes a root element with only attributes, including Scene "GameScene3", and shows a favourites
 * message. Return records currentName in MainManager.nodeID and goes back to MainScene.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.SceneManagement;
using InterfaceClass;

public class GameManager171 : MonoBehaviour,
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
        Umeng.Analytics.Event("171");
        currentName = "171";
        this.loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
    }



    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// No Item children are written, so the saved file marks the page rather than storing values;
    /// an empty fileName falls back to m_typeStr.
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
        root.SetAttribute("TypeStr", m_typeStr);
        root.SetAttribute("SpriteStr", m_spriteStr);
        root.SetAttribute("Date", timeStrs);//存储日期标签
        root.SetAttribute("Scene", "GameScene3");
        xmlDoc.AppendChild(root);
        xmlDoc.Save(path);
        new AlertContainer("收藏成功\n可在收藏栏中快速进入", false);

    }

    /// <summary>
    /// An empty name returns at once; otherwise the only effect is the success alert, since nothing
    /// is read from disk.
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
