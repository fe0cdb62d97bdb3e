/*
 * Drives scene 15, whose view is built from the Xmls/15 layout. On start it logs an analytics
 * event and then builds the items. It can bookmark the scene and can also return to the main
 * scene. A bookmark is a single attribute-only SaveFile element holding no item values, and its
 * file name comes from the current time. Loading only shows a success alert when
 * SettingParas.fileName is non-empty.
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

public class GameManager15 : MonoBehaviour,IReturnCtrl,ISaveCtrl,IHelpCtrl
{
    //UI 界面元素 元素，界面元素，弹出界面
    private GameItem[] items;
    private PopContainerItem[] popItems;
    //计算结果文本
    private Text resultLb;
    /// <summary>
    /// Scene id "15". It names the layout path and the saved file prefix, and it is the node id
    /// handed back to the main scene.
    /// </summary>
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

    // Use this for initialization
    void Start()
    {
        //友盟统计
        Umeng.Analytics.Event("15");

        currentName = "15";

        // This runs before the layout is created, which works because loadFile only shows an alert
        // and does not touch items.
        loadFile(SettingParas.fileName);
        items = GameSceneFactory.createGameScene("Xmls/" + currentName);
    }   

    public void returnBtnClicked()
    {
        MainManager.nodeID = currentName;
        SceneManager.LoadScene("MainScene");
    }

    public void saveFile(string fileName)
    {
        //存储 type,items,item.Name,item.Value
        XmlDocument doc = new XmlDocument();

        // ToFileTime gives the current time as a tick count. The same string becomes the unique
        // part of the file name (15.<ticks>.xml) and the Date attribute.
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
            // With no name given, the bookmark is labelled with typeStr.
            Root.SetAttribute("FileName", typeStr);
        }
        Root.SetAttribute("Type", currentName);
        Root.SetAttribute("TypeStr", typeStr);
        Root.SetAttribute("SpriteStr", spriteStr);
        Root.SetAttribute("Date", date);
        // This is the only attribute here that the other managers do not write.
        Root.SetAttribute("Scene", "GameScene3");

        doc.AppendChild(Root);

        doc.Save(filePath);

        new AlertContainer("收藏成功\n可在收藏栏中快速进入", false);
    }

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
