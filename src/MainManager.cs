/*
 * Drives the main menu list. It keeps one static instance for other classes, builds tiles from the
 * MainScene Xml, and switches the list between menu levels, table rows, search results and saved
 * favourites. Every list change first removes all tiles except the fixed favourites tile, then
 * adds new ones under the same content. Start must run before the other list methods, because doc
 * and content are set there. Opening a favourite fills GameManagerHelper and SettingParas from the
 * save file before loading a scene.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InterfaceClass;

/// <summary>
/// 首页管理：生成方块、返回、收藏列表和搜索
/// </summary>
public class MainManager : MonoBehaviour
{
    public static MainManager mainManager;
    /// <summary>
    /// 从计算界面返回时，显示包含该ID节点的列表
    /// </summary>
    public static string nodeID = string.Empty;

    public Sprite itemAImage;
    public Sprite itemBImage;
    public Sprite itemCImage;

    XmlDocument doc;
    Transform content;
    MainSceneItem firstItem;

    void Awake()
    {
        // Set in Awake so that ResultItem can call addNewItem through mainManager.
        mainManager = this;
        itemAImage = "Pics/UIPics/ItemA".getSpriteInResources();
        itemBImage = "Pics/UIPics/ItemB".getSpriteInResources();
        itemCImage = "Pics/UIPics/ItemC".getSpriteInResources();
    }

    void Start()
    {
        doc = "Xmls/MainScene".getXmlInResources();
        content = GameObject.Find("Canvas/MainContainer/ScrollRect/Content").transform;
        //第一个方块为收藏
        firstItem = new MainSceneItem(content.Find("FirstItem").gameObject);
        firstItem.btn.onClick.AddListener(loadFavourites);

        XmlNode node = findNode(nodeID);
        // When nodeID names a menu node, the list that contains it is shown, so returning from a
        // calculation lands on the same level; otherwise the top level is shown.
        loadNext(node == null ? doc.DocumentElement : node.ParentNode);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            returnBtnClicked();
        }
    }

    /// <summary>
    /// 菜单中ID为id的节点，没有时为null
    /// </summary>
    XmlNode findNode(string id)
    {
        foreach (XmlElement node in doc.GetElementsByTagName("Item"))
        {
            // Searches Item elements at any depth and returns the first match in document order.
            if (node.GetAttribute("ID") == id)
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>
    /// 在列表中添加一个方块，type为节点的类型
    /// </summary>
    public GameObject addNewItem(string type)
    {
        GameObject obj = StaticFunctions.createChild(content, type);
        obj.AddComponent<Button>();
        StaticFunctions.createChild<Image>(obj.transform, "Image");
        StaticFunctions.createChild<Text>(obj.transform, "Label1");
        StaticFunctions.createChild<Text>(obj.transform, "Label2");
        Text vipLb = StaticFunctions.createChild<Text>(obj.transform, "VIPLb");
        vipLb.text = "VIP";
        vipLb.gameObject.SetActive(false);
        return obj;
    }

    /// <summary>
    /// 清除除收藏外的所有方块
    /// </summary>
    void clearItems()
    {
        // Walks the children backwards. Destroy takes effect at the end of the frame, so the old
        // tiles still exist while new ones are added in the same call.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            if (content.GetChild(i) != firstItem.btn.transform)
            {
                Destroy(content.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// 按节点类型生成方块，以ID命名
    /// </summary>
    void createItem(XmlNode node, float delayTime)
    {
        MainSceneItem item;
        switch (node.Attributes["Type"].Value)
        {
            case "A": item = new MainSceneItemA(node, delayTime); break;
            case "B": item = new MainSceneItemB(node, delayTime); break;
            case "C": item = new MainSceneItemC(node, delayTime); break;
            case "E": item = new MainSceneItemE(node, delayTime); break;
            case "SmallA": item = new MainSceneSmallItemA(node, delayTime); break;
            case "SmallB": item = new MainSceneSmallItemB(node, delayTime); break;
            case "SmallC": item = new MainSceneSmallItemC(node, delayTime); break;
            // Any Type not listed, a typo included, gets the SmallD tile.
            default: item = new MainSceneSmallItemD(node, delayTime); break;
        }
        item.obj.name = item.ID;
    }

    /// <summary>
    /// 显示node的子节点
    /// </summary>
    public void loadNext(XmlNode node)
    {
        clearItems();
        float delayTime = 0;
        foreach (XmlNode child in node.SelectNodes("Item"))
        {
            createItem(child, delayTime);
            // Staggers the tile delays by 0.1 s, so the third child gets 0.2.
            delayTime += 0.1f;
        }
    }

    /// <summary>
    /// 显示Xmls/xmlName表格的每一行
    /// </summary>
    public void loadSmallItemsList(string xmlName)
    {
        clearItems();
        XmlNodeList rows = ("Xmls/" + xmlName).getXmlInResources().DocumentElement.SelectNodes("Item");
        for (int i = 0; i < rows.Count; i++)
        {
            new ResultItem(rows[i], i);
        }
    }

    /// <summary>
    /// 返回首页
    /// </summary>
    public void returnBtnClicked()
    {
        nodeID = string.Empty;
        loadNext(doc.DocumentElement);
    }

    /// <summary>
    /// 搜索：节点的Label1、Label2中含有key的字符越多越靠前
    /// </summary>
    public void search(string key)
    {
        if (key == string.Empty)
        {
            returnBtnClicked();
            return;
        }
        SearchedItemsList searchedItemsList = new SearchedItemsList();
        foreach (XmlElement node in doc.GetElementsByTagName("Item"))
        {
            string labels = node.GetAttribute("Label1") + node.GetAttribute("Label2");
            int degree = 0;
            // Counts each character of key that occurs anywhere in the labels, repeats included.
            // Key "abc" against "cab x" scores 3, and "aa" against "a" scores 2.
            foreach (char c in key)
            {
                if (labels.IndexOf(c) >= 0)
                {
                    degree++;
                }
            }
            // Nodes with no matching character are left out, and matches come from every menu
            // level.
            if (degree > 0)
            {
                searchedItemsList.addSearchedNode(new SearchedItem(node, degree));
            }
        }
        clearItems();
        for (int i = 0; i < searchedItemsList.count; i++)
        {
            createItem(searchedItemsList.searchedItems[i].node, i * 0.1f);
        }
    }

    /// <summary>
    /// 收藏列表：persistentDataPath中每个SaveFile文件一个方块
    /// </summary>
    void loadFavourites()
    {
        clearItems();
        // Reads every xml file in persistentDataPath. Array.Sort orders the paths as strings, and
        // XmlDocument.Load throws on a file that is not well-formed.
        string[] files = Directory.GetFiles(Application.persistentDataPath, "*.xml");
        System.Array.Sort(files);
        int index = 0;
        foreach (string file in files)
        {
            XmlDocument save = new XmlDocument();
            save.Load(file);
            XmlElement root = save.DocumentElement;
            if (root.Name != "SaveFile")
            {
                continue;
            }
            GameObject obj = addNewItem("Fav");
            // index counts only the files shown, so the names stay consecutive when non-SaveFile
            // files are skipped.
            obj.name = "Fav" + index++;
            obj.transform.Find("Label1").GetComponent<Text>().text = root.GetAttribute("FileName");
            obj.transform.Find("Label2").GetComponent<Text>().text = root.GetAttribute("TypeStr");
            // fileName is a new local for each file, so each lambda opens its own save.
            string fileName = Path.GetFileName(file);
            obj.GetComponent<Button>().onClick.AddListener(() => loadFavourite(fileName, root));
        }
    }

    /// <summary>
    /// 打开收藏：由菜单中ID为Type的节点得到脚本名和页码，表格页面由NodeIndex得到行
    /// </summary>
    void loadFavourite(string fileName, XmlElement root)
    {
        // Type must be the ID of a menu Item; otherwise findNode returns null and the attribute
        // reads below throw.
        XmlElement node = (XmlElement)findNode(root.GetAttribute("Type"));
        SettingParas.fileName = "/" + fileName;
        GameManagerHelper.ScriptName = "GameManager" + node.GetAttribute("Script");
        GameManagerHelper.codePage = node.GetAttribute("Page");
        if (root.HasAttribute("CurrentName"))
        {
            GameManagerHelper.CurrentName = root.GetAttribute("CurrentName");
        }
        if (root.HasAttribute("NodeIndex"))
        {
            GameManagerHelper.NodeIndex = int.Parse(root.GetAttribute("NodeIndex"));
            // Reads the table named by the node's Xml attribute and uses the same row list that
            // loadSmallItemsList shows, so the stored NodeIndex matches ResultItem's index.
            GameManagerHelper.node = ("Xmls/" + node.GetAttribute("Xml")).getXmlInResources().DocumentElement.SelectNodes("Item")[GameManagerHelper.NodeIndex];
        }
        // A Scene attribute in the save overrides the default GameScene.
        SceneManager.LoadScene(root.HasAttribute("Scene") ? root.GetAttribute("Scene") : "GameScene");
    }
}
