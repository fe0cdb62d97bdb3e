/*
 * Holds two groups of helper types. SearchedItemsList keeps SearchedItem results ranked by degree
 * with a size cap. The MainSceneItem family turns XML nodes into main-menu tiles: the node
 * constructor asks MainManager for a tile by Type, animates it in with DOTween, fills its label
 * and binds its button to the virtual loadNext. Each subclass picks a picture from Pic or a
 * MainManager default, may show a VIP label for non-senior accounts, and in loadNext either asks
 * MainManager to open a list or node, or sets GameManagerHelper statics and loads a scene.
 */
using System.Xml;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Events;

namespace InterfaceClass
{
    /// <summary>
    /// 搜索结果列表
    /// </summary>
    public class SearchedItemsList
    {
        /// <summary>
        /// The addSearchedNode methods keep this list in descending degree order; add appends
        /// without ordering or capping.
        /// </summary>
        public List<SearchedItem> searchedItems;

        //搜索结果最大个数
        public static int maxResultsCount = 10;
        /// <summary>
        /// Cap used by addSearchedNode2, while addSearchedNode uses maxResultsCount.
        /// </summary>
        public static int maxResultsCount2 = 20;

        public SearchedItemsList()
        {
            searchedItems = new List<SearchedItem>();
        }

        public int count
        {
            get { return searchedItems.Count; }
        }

        /// <summary>
        /// 清空所有搜索结果
        /// </summary>
        public void clear()
        {
            searchedItems.Clear();
        }

        public void add(SearchedItem currentItem)
        {
            searchedItems.Add(currentItem);
        }

        /// <summary>
        /// 添加搜索结果，并排序
        /// </summary>
        /// <param name="currentItem"></param>
        public void addSearchedNode(SearchedItem currentItem)
        {
            // The new item is inserted before the first entry with a strictly lower degree, so
            // ties go after earlier equal items: degrees [9,5,3] plus 5 become [9,5,5,3]. If no
            // lower entry exists it is appended only while there is room, so a full list drops an
            // item that ranks last. An empty list skips the loop and appends.
            for (int i = 0; i < count; i++)
            {
                if (searchedItems[i].degree < currentItem.degree)
                {
                    searchedItems.Insert(i, currentItem);
                    if (count > maxResultsCount)
                    {
                        // After an insert into a full list the count is one over the cap, and
                        // removing the last entry drops the lowest degree.
                        searchedItems.RemoveAt(count - 1);
                    }
                    return;
                }
            }
            if (count < maxResultsCount)
            {
                searchedItems.Add(currentItem);
            }
        }

        /// <summary>
        /// 添加搜索结果，并排序
        /// </summary>
        /// <param name="currentItem"></param>
        public void addSearchedNode2(SearchedItem currentItem)
        {
            // Same ranking as addSearchedNode, but it keeps up to maxResultsCount2 results.
            for (int i = 0; i < count; i++)
            {
                if (searchedItems[i].degree < currentItem.degree)
                {
                    searchedItems.Insert(i, currentItem);
                    if (count > maxResultsCount2)
                    {
                        searchedItems.RemoveAt(count - 1);
                    }
                    return;
                }
            }
            if (count < maxResultsCount2)
            {
                searchedItems.Add(currentItem);
            }
        }
    }

    /// <summary>
    /// Pairs an XML node with its score; a higher degree ranks earlier in SearchedItemsList.
    /// </summary>
    public class SearchedItem
    {
        public XmlNode node;
        public int degree;

        public SearchedItem(XmlNode node, int degree)
        {
            this.node = node;
            this.degree = degree;
        }
    }

    /// <summary>
    /// 首页模块的接口类
    /// </summary>
    public class MainSceneItem
    {
        public string ID;//与节点中的ID一致，用来标志主界面元素的唯一标准
        public GameObject obj;
        public XmlNode node;
        public Image showImage;
        public Text label1;
        public Button btn;

        /// <summary>
        /// This constructor leaves obj, node and ID unset, so setLabel1WhenSpecial and vipLb, which
        /// read them, only work on items built by the node constructor.
        /// </summary>
        public MainSceneItem(GameObject obj)
        {
            ///MainManager中的第一个方块会调用这个构造方法，不用生成object
            this.btn = obj.GetComponent<Button>();
            this.showImage = obj.transform.Find("Image").GetComponent<Image>();
            this.label1 = obj.transform.Find("Label1").GetComponent<Text>();
        }

        public MainSceneItem(XmlNode node, float delayTime)
        {
            this.node = node;
            // ID is read from the second attribute by position, so attribute order in the XML
            // matters.
            this.ID = node.Attributes[1].Value;

            // The Type attribute chooses the tile that MainManager creates; obj must exist before
            // the child lookups below.
            this.obj = MainManager.mainManager.addNewItem(node.Attributes["Type"].Value);
            btn = obj.GetComponent<Button>();
            this.showImage = obj.transform.Find("Image").GetComponent<Image>();
            this.label1 = obj.transform.Find("Label1").GetComponent<Text>();

            ///第一句话设置初始的旋转变化效果，其中的三个参数分别是结束时旋转变化的大小
            ///变化的时间，以及变化的方式
            this.obj.transform.DORotate(new Vector3(180f, 0f, 0f), SettingParas.duration, RotateMode.Fast)
                .SetRelative().SetDelay(delayTime).From();

            ///将label1与node中的label1关联
            this.setLabel1WhenSpecial();
            ///给生成之后的新节点上绑定能够跳转新页面的事件
            this.btn.onClick.AddListener(this.loadNext);

        }

        /// <summary>
        /// The lookup runs on every access, and the tile must have a child named "VIPLb".
        /// </summary>
        public Text vipLb { get { return obj.transform.Find("VIPLb").GetComponent<Text>(); } }

        /// <summary>
        /// The base version does nothing, so a tile only reacts to clicks through a subclass
        /// override.
        /// </summary>
        public virtual void loadNext()
        {

        }

        /// <summary>
        /// 把label1与node中的label1关联,p[0]用正常字体size,p[1]用大字体显示,p[2]用正常字体显示,如此类推
        /// </summary>
        public void setLabel1WhenSpecial()
        {
            // Example: "A$B$C" gives "A<size=40>B</size>C"; odd-indexed parts are wrapped in the
            // size tag. Text without '$' is used as is.
            string[] p = node.Attributes["Label1"].Value.Split('$');

            label1.text = p[0];
            for (int i = 1; i < p.Length; i++)
            {
                if (i % 2 == 1)
                {
                    label1.text += "<size=40>" + p[i] + "</size>";
                }
                else
                {
                    label1.text += p[i];
                }
            }
        }
    }

    /// <summary>
    /// Label2 text is read from the fourth attribute by position.
    /// </summary>
    public class MainSceneItemA : MainSceneItem
    {
        public Text label2;

        public MainSceneItemA(XmlNode node, float delayTime)
            : base(node, delayTime)
        {
            label2 = obj.transform.Find("Label2").GetComponent<Text>();
            label2.text = node.Attributes[3].Value;
            showImage.sprite = MainManager.mainManager.itemAImage;

        }

        public override void loadNext()
        {
            // Passes this tile's own node to MainManager.loadNext.
            MainManager.mainManager.loadNext(node);
        }

    }

    /// <summary>
    /// 装配式预制构件
    /// </summary>
    public class MainSceneItemB : MainSceneItem
    {
        public Text label2;
        public string scriptName;
        public string sceneName;

        public MainSceneItemB(XmlNode node, float delayTime) :
            base(node, delayTime)
        {
            label2 = obj.transform.Find("Label2").GetComponent<Text>();
            label2.text = node.Attributes[3].Value;
            // Script is required; Scene is optional and defaults to "GameScene".
            scriptName = node.Attributes["Script"].Value;
            if (node.Attributes["Scene"] != null)
            {
                sceneName = node.Attributes["Scene"].Value;
            }
            else
            {
                sceneName = "GameScene";
            }
            showImage.sprite = MainManager.mainManager.itemBImage;

        }

        public override void loadNext()
        {
            // Clearing fileName makes loadFile in the GameManager scenes take its early return;
            // Script "3" gives the ScriptName "GameManager3".
            SettingParas.fileName = string.Empty;
            GameManagerHelper.ScriptName = "GameManager" + scriptName;

            SceneManager.LoadScene(sceneName);

        }
    }

    /// <summary>
    /// 设计构造
    /// </summary>
    public class MainSceneItemC : MainSceneItem
    {
        public Text label2;
        public string scriptName;

        public MainSceneItemC(XmlNode node, float delayTime) :
            base(node, delayTime)
        {
            label2 = obj.transform.Find("Label2").GetComponent<Text>();
            // Unlike MainSceneItemA and MainSceneItemB, Label2 is read here by attribute name
            // rather than position.
            label2.text = node.Attributes["Label2"].Value;
            scriptName = node.Attributes["Script"].Value;
            showImage.sprite = MainManager.mainManager.itemBImage;
            // The VIP label is shown only when the attribute is exactly "True" and the account is
            // not senior.
            if (node.Attributes["VIP"] != null && node.Attributes["VIP"].Value == "True")
            {
                if (!SettingParas.isSeniorAccount)
                {
                    this.vipLb.gameObject.SetActive(true);
                }
            }

        }

        public override void loadNext()
        {
            SettingParas.fileName = string.Empty;
            GameManagerHelper.ScriptName = "GameManager" + scriptName;

            // This class always loads "GameScene", whatever the node says.
            SceneManager.LoadScene("GameScene");

        }

    }

    public class MainSceneItemE : MainSceneItem
    {
        public Text label2;
        public string scriptName;
        public string xmlName;

        public MainSceneItemE(XmlNode node, float delayTime) :
            base(node, delayTime)
        {
            label2 = obj.transform.Find("Label2").GetComponent<Text>();
            label2.text = node.Attributes["Label2"].Value;
            // This tile always uses the "Table" picture.
            Sprite newSprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + "Table");
            this.showImage.sprite = newSprite;

            // Xml and Script are optional; xmlName stays null and scriptName becomes empty when
            // they are missing.
            if (node.Attributes["Xml"] != null)
            {
                xmlName = node.Attributes["Xml"].Value;

            }
            if (node.Attributes["Script"] != null)
            {
                scriptName = node.Attributes["Script"].Value;
            }
            else
            {
                this.scriptName = string.Empty;
            }

        }

        public override void loadNext()
        {
            // ResultItem.ScriptName is set before the list loads, so the list sees this tile's
            // script name.
            ResultItem.ScriptName = this.scriptName;
            MainManager.mainManager.loadSmallItemsList(this.xmlName);
        }
    }

    /// <summary>
    /// MainSceneItemA类型的小窗口
    /// </summary>
    public class MainSceneSmallItemA : MainSceneItem
    {
        public string scriptName;
        public string xmlName;

        public MainSceneSmallItemA(XmlNode node, float delayTime) :
            base(node, delayTime)
        {

            // Without a Pic attribute the tile uses MainManager's itemCImage; otherwise it loads
            // "Pics/UIPics/" plus the Pic value.
            if (node.Attributes["Pic"] == null)
            {
                showImage.sprite = MainManager.mainManager.itemCImage;
            }
            else
            {
                Sprite newSprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["Pic"].Value);
                showImage.sprite = newSprite;

            }

            if (node.Attributes["Xml"] != null)
            {
                xmlName = node.Attributes["Xml"].Value;
            }
            if (node.Attributes["Script"] != null)
            {
                scriptName = node.Attributes["Script"].Value;
            }
            else
            {
                this.scriptName = string.Empty;
            }


        }

        public override void loadNext()
        {
            ResultItem.ScriptName = this.scriptName;
            MainManager.mainManager.loadSmallItemsList(this.xmlName);
        }
    }


    /// <summary>
    /// MainSceneItemB的小窗口
    /// </summary>
    public class MainSceneSmallItemB : MainSceneItem
    {

        public string scriptName;

        public override void loadNext()
        {
            SettingParas.fileName = string.Empty;

            GameManagerHelper.ScriptName = "GameManager" + this.scriptName;

            SceneManager.LoadScene("GameScene");

        }

        public MainSceneSmallItemB(XmlNode node, float delayTime) :
            base(node, delayTime)
        {
            if (node.Attributes["Pic"] == null)
            {
                showImage.sprite = MainManager.mainManager.itemBImage;
            }
            else
            {
                Sprite newSprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["Pic"].Value);
                showImage.sprite = newSprite;
            }



            // Script is required here, because Value is read directly from the indexer result.
            this.scriptName = node.Attributes["Script"].Value;
            if (node.Attributes["VIP"] != null && node.Attributes["VIP"].Value == "True")
            {
                if (!SettingParas.isSeniorAccount)
                {

                    this.vipLb.gameObject.SetActive(true);

                }
            }

        }
    }

    public class MainSceneSmallItemC : MainSceneItem
    {

        public MainSceneSmallItemC(XmlNode node, float delayTime) :
            base(node, delayTime)
        {
            if (node.Attributes["VIP"] != null && node.Attributes["VIP"].Value == "True")
            {
                if (!SettingParas.isSeniorAccount)
                {

                    this.vipLb.gameObject.SetActive(true);
                }
            }


            if (node.Attributes["Pic"] == null)
            {
                showImage.sprite = MainManager.mainManager.itemAImage;
            }
            else
            {
                Sprite newSprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["Pic"].Value);
                showImage.sprite = newSprite;
            }
        }

        public override void loadNext()
        {
            // Opens the node when the VIP label is hidden or the account is senior; otherwise
            // shows a purchase prompt whose button calls PurchaseManager on the object named
            // "GameManager".
            if (!this.vipLb.gameObject.activeInHierarchy || SettingParas.isSeniorAccount)
            {
                MainManager.mainManager.loadNext(node);
            }
            else
            {
                AlertWindow aw = new AlertWindow(true);
                aw.setElement("该模块为高级功能\n请花点小钱支持一下我们吧~\n一次购买即可永久解锁所有功能", "购买");
                aw.setLabelBigSize();
                aw.addListener1(() =>
                {
                    GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
                });
            }



        }
    }


    /// <summary>
    /// MainSceneItemE的小窗口
    /// </summary>
    public class MainSceneSmallItemD : MainSceneItem
    {

        public string scriptName;
        public string xmlName;
        public string codePage;

        public MainSceneSmallItemD(XmlNode node, float delayTime) :
            base(node, delayTime)
        {



            if (node.Attributes["Pic"] == null)
            {
                showImage.sprite = MainManager.mainManager.itemBImage;
            }
            else
            {
                Sprite newSprite = StaticFunctions.getSpriteInResources("Pics/UIPics/" + node.Attributes["Pic"].Value);
                showImage.sprite = newSprite;
            }
            this.scriptName = node.Attributes["Script"].Value;
            if (node.Attributes["Xml"] != null)
            {
                xmlName = node.Attributes["Xml"].Value;
            }
            // Page is optional, and codePage keeps its default when the attribute is absent.
            if (node.Attributes["Page"] != null)
            {
                codePage = node.Attributes["Page"].Value;
            }
            if (node.Attributes["VIP"] != null && node.Attributes["VIP"].Value == "True")
            {
                if (!SettingParas.isSeniorAccount)
                {
                    this.vipLb.gameObject.SetActive(true);
                }
            }

        }

        public override void loadNext()
        {
            if (!this.vipLb.gameObject.activeInHierarchy || SettingParas.isSeniorAccount)
            {
                SettingParas.fileName = string.Empty;
                GameManagerHelper.ScriptName = "GameManager" + scriptName;
                // The GameManager scripts read these statics in Start, so xmlName must be
                // non-empty for their analytics call, and codePage fills their page caption.
                GameManagerHelper.CurrentName = xmlName;
                GameManagerHelper.codePage = codePage;
                SceneManager.LoadScene("GameScene3");
            }
            else
            {
                AlertWindow aw = new AlertWindow(true);
                aw.setElement("该模块为高级功能\n请花点小钱支持一下我们吧~\n一次购买即可永久解锁所有功能", "购买");
                aw.setLabelBigSize();
                aw.addListener1(() =>
                {
                    GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
                });
            }


        }
    }
}
