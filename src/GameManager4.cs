/*
 * Opens a scene for the XML named in GameManagerHelper.CurrentName. Start sends the name's first
 * character to analytics, hands SettingParas.fileName to loadFile, builds items via
 * GameSceneFactory and, when page numbers are on, writes the 16G101-1 caption with
 * GameManagerHelper.codePage. saveFile writes a timestamped bookmark XML that records currentName,
 * a fixed category string, typeStr or the given name, and spriteStr. returnBtnClicked stores the
 * name in MainManager.nodeID and loads MainScene.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InterfaceClass;
using System;


public class GameManager4 : MonoBehaviour, IReturnCtrl, ISaveCtrl, IHelpCtrl
{
    private GameItem[] items;
    private PopContainerItem[] popItems;
    private string currentName;
    private string m_typeStr;//收藏类型，用于首页显示
    private string m_spriteStr;//用于收藏中保留当前的文件图片路径

    public string typeStr
    {
        get { return m_typeStr; }
        set { m_typeStr = value; }
    }

    public string spriteStr
    {
        get { return m_spriteStr; }
        set { m_spriteStr = value; }
    }

    // Use this for initialization
    void Start()
    {
        currentName = GameManagerHelper.CurrentName;
        Umeng.Analytics.Event(currentName.Substring(0, 1));
        // loadFile is called before the factory builds the scene, so its alert is raised ahead of
        // the scene items.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);


        Text pageLb = GameObject.Find("Canvas/MainContainer/ScrollRect/Content/Label").GetComponent<Text>();
        if (SettingParas.isShowPageNumber)
        {
            // The text is replaced, not appended, so the label ends up as the title, an optional "
            // P" and page, and a colon.
            pageLb.text = "《标准图集 16G101-1》";
            if (GameManagerHelper.codePage != string.Empty)
            {
                pageLb.text += " P" + GameManagerHelper.codePage;
            }
            pageLb.text += "：";
        }

    }

    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        // Loading MainScene ends this scene, so nodeID must be assigned before this call.
        SceneManager.LoadScene("MainScene");
    }

    public void saveFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();

        string time = DateTime.Now.ToFileTime().ToString();
        string filePath = Application.persistentDataPath + "//" + currentName + "." + time + ".xml";

        XmlElement element = xmlDoc.CreateElement("SaveFile");
        if (fileName != string.Empty)
        {
            element.SetAttribute("FileName", fileName);
        }
        else
        {
            // An empty fileName stores typeStr as FileName instead, so typeStr should be set
            // before an unnamed save.
            element.SetAttribute("FileName", m_typeStr);
        }
        element.SetAttribute("Type", currentName);//字符串，代表Xml中对应的Type属性值
        element.SetAttribute("TypeStr", "梁标准构造");
        element.SetAttribute("SpriteStr", m_spriteStr);
        element.SetAttribute("Date", time);//表示日期
        element.SetAttribute("Scene", "GameScene3");
        element.SetAttribute("CurrentName", currentName);
        xmlDoc.AppendChild(element);

        xmlDoc.Save(filePath);

        new AlertContainer("收藏成功\n可在收藏栏中快速进入", false);
    }

    public void loadFile(string fileName)
    {
        if (fileName == string.Empty)
        {
            return;
        }

        new AlertContainer("文件已加载成功", false);
        return;
    }
}
