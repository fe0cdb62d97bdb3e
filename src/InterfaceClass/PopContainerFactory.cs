/*
 * Builds the settings pop-up rows from the PopItems section of a scene Xml, one PopContainerItem
 * per Item under the hidden PopContainer's content. Each row has a Label1 text plus either a
 * Toggle, when Type is Toggle, or an InputField for any other Type. The setElement and addListiner
 * overloads reach only the control that row created.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace InterfaceClass
{
    /// <summary>
    /// 根据Xml的PopItems生成设置弹出框的元素
    /// </summary>
    public static class PopContainerFactory
    {
        /// <summary>
        /// 每个Item生成一个元素，放在Canvas/PopContainer/Content下，命名为Pop+序号
        /// </summary>
        public static PopContainerItem[] createPopItems(string path)
        {
            XmlNodeList nodes = path.getXmlInResources().SelectNodes("Scene/PopItems/Item");

            //弹出框平时隐藏，只能从Canvas往下找
            Transform content = GameObject.Find("Canvas").transform.Find("PopContainer/Content");
            PopContainerItem[] popItems = new PopContainerItem[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                popItems[i] = new PopContainerItem(StaticFunctions.createChild(content, "Pop" + i), nodes[i]);
            }
            return popItems;
        }
    }

    /// <summary>
    /// 设置弹出框中的一项：Label1加一个Toggle或一个Input
    /// </summary>
    public class PopContainerItem
    {
        public GameObject obj;
        public Text label1;
        public Toggle toggle;
        public InputField input;

        public PopContainerItem(GameObject obj, XmlNode node)
        {
            this.obj = obj;
            label1 = StaticFunctions.createChild<Text>(obj.transform, "Label1");
            label1.text = node.Attributes["Label1"].Value;
            // Exactly one of toggle and input is set. The bool overloads need a toggle row and the
            // string overloads need an input row, or they reach a null field.
            if (node.Attributes["Type"].Value == "Toggle")
            {
                toggle = StaticFunctions.createChild<Toggle>(obj.transform, "Toggle");
            }
            else
            {
                input = StaticFunctions.createChild<InputField>(obj.transform, "Input");
            }
        }

        public void setElement(bool isOn)
        {
            toggle.isOn = isOn;
        }

        public void setElement(string text)
        {
            input.text = text;
        }

        public void addListiner(UnityAction<bool> action)
        {
            toggle.onValueChanged.AddListener(action);
        }

        public void addListiner(UnityAction<string> action)
        {
            // onEndEdit fires when editing finishes, so the action receives the final text once
            // rather than on every keystroke.
            input.onEndEdit.AddListener(action);
        }
    }
}
