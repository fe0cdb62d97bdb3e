/*
 * Extension helpers shared by the interface code: they load sprites and Xml from Resources, parse
 * numbers, join output lines and create named child objects under a parent.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace InterfaceClass
{
    /// <summary>
    /// 公用的扩展方法
    /// </summary>
    public static class StaticFunctions
    {
        /// <summary>
        /// 从Resources中读取图片，没有时返回null
        /// </summary>
        public static Sprite getSpriteInResources(this string path)
        {
            return Resources.Load<Sprite>(path);
        }

        /// <summary>
        /// 读取Resources中的Xml文件
        /// </summary>
        public static XmlDocument getXmlInResources(this string path)
        {
            XmlDocument doc = new XmlDocument();
            // Resources.Load returns null for a missing asset, so a wrong path throws here instead
            // of returning an empty document.
            doc.LoadXml(Resources.Load<TextAsset>(path).text);
            return doc;
        }

        /// <summary>
        /// 字符串转为double，转换失败时isAvailable置为false并返回0
        /// </summary>
        public static double invertStrToDouble(this string str, ref bool isAvailable)
        {
            double value;
            if (double.TryParse(str, out value))
            {
                return value;
            }
            // The flag is only ever cleared, never set to true, so callers start it as true and
            // can convert several fields in a row. For example, "3.5" returns 3.5, while "abc"
            // returns 0 and clears the flag.
            isAvailable = false;
            return 0;
        }

        /// <summary>
        /// 多行字符串合并为一个字符串，以换行分隔
        /// </summary>
        public static string invertListStrsToStr(this List<string> strs)
        {
            return string.Join("\n", strs);
        }

        /// <summary>
        /// 在parent下新建名为name的子物体
        /// </summary>
        public static GameObject createChild(Transform parent, string name)
        {
            GameObject obj = new GameObject(name);
            obj.transform.SetParent(parent);
            return obj;
        }

        /// <summary>
        /// 在parent下新建名为name的子物体，并添加组件T
        /// </summary>
        public static T createChild<T>(Transform parent, string name) where T : Component
        {
            return createChild(parent, name).AddComponent<T>();
        }
    }
}
