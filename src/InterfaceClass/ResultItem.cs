/*
 * Adds one clickable row per table Item to the main list. On click, it hands the row's node and
 * index to GameManagerHelper and then loads GameScene.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace InterfaceClass
{
    /// <summary>
    /// 表格中的一行，点击后打开GameManager+ScriptName的计算界面
    /// </summary>
    public class ResultItem
    {
        /// <summary>
        /// 由表格方块设置，为计算脚本名的后缀
        /// </summary>
        public static string ScriptName = string.Empty;

        public GameObject obj;
        public XmlNode node;
        public int index;

        public ResultItem(XmlNode node, int index)
        {
            this.node = node;
            this.index = index;
            obj = MainManager.mainManager.addNewItem("Row");
            obj.name = "Row" + index;
            obj.transform.Find("Label1").GetComponent<Text>().text = node.Attributes["name"].Value;
            obj.GetComponent<Button>().onClick.AddListener(loadNext);
        }

        public void loadNext()
        {
            GameManagerHelper.node = node;
            GameManagerHelper.NodeIndex = index;
            // ScriptName is read at click time, so the value it holds when the row is clicked
            // decides the script, not the value it held at construction.
            GameManagerHelper.ScriptName = "GameManager" + ScriptName;
            SettingParas.fileName = string.Empty;
            SceneManager.LoadScene("GameScene");
        }
    }
}
