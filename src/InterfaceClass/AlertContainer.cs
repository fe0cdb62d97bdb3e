/*
 * Builds two pop-ups under the active object named Canvas: a message label that removes itself,
 * and a window with an action button and an optional cancel button. Both create their child
 * objects at construction through StaticFunctions.createChild. Each removes its root object with
 * Object.Destroy, the message after a delay and the window when a button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace InterfaceClass
{
    /// <summary>
    /// 提示框，显示在Canvas上，2秒后消失；警告用红色
    /// </summary>
    public class AlertContainer
    {
        public GameObject obj;
        public Text label1;

        public AlertContainer(string text, bool isWarning)
        {
            obj = StaticFunctions.createChild(GameObject.Find("Canvas").transform, "AlertContainer");
            label1 = StaticFunctions.createChild<Text>(obj.transform, "Label1");
            label1.text = text;
            label1.color = isWarning ? Color.red : Color.white;
            // The 2-second delayed Destroy removes the whole container, label included, with no
            // further call needed.
            Object.Destroy(obj, 2f);
        }
    }

    /// <summary>
    /// 弹出窗口：Label1文字，Button1执行操作后关闭；isCloseBtn为true时有关闭用的Button2
    /// </summary>
    public class AlertWindow
    {
        public GameObject obj;
        public Text label1;
        public Button button1;
        public Text button1Lb;

        public AlertWindow(bool isCloseBtn)
        {
            obj = StaticFunctions.createChild(GameObject.Find("Canvas").transform, "AlertWindow");
            label1 = StaticFunctions.createChild<Text>(obj.transform, "Label1");
            button1 = StaticFunctions.createChild<Button>(obj.transform, "Button1");
            button1Lb = StaticFunctions.createChild<Text>(button1.transform, "Label");
            if (isCloseBtn)
            {
                Button button2 = StaticFunctions.createChild<Button>(obj.transform, "Button2");
                StaticFunctions.createChild<Text>(button2.transform, "Label").text = "取消";
                button2.onClick.AddListener(close);
            }
        }

        public void setElement(string text, string button1Text)
        {
            label1.text = text;
            button1Lb.text = button1Text;
        }

        public void setLabelBigSize()
        {
            label1.fontSize = 50;
        }

        /// <summary>
        /// 点击Button1时先执行action，再关闭窗口
        /// </summary>
        public void addListener1(UnityAction action)
        {
            button1.onClick.AddListener(action);
            // Listeners run in the order they were added, so action runs before close destroys the
            // window. Calling this again stacks another action on the same button.
            button1.onClick.AddListener(close);
        }

        void close()
        {
            Object.Destroy(obj);
        }
    }
}
