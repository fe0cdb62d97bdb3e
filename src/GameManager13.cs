/*
 * Displays one concrete grade taken from the shared XML node: loadGameItems copies the attributes
 * name, fck, ftk, fc, ft, Ec and Ecf into items[0] to items[6] as unparsed strings. Start builds
 * the items, fills them, and then gives items[1] to items[6] labels whose trailing letters are
 * smaller through the rich-text size tag. The calculate button prints a fixed message and clear
 * fades all items. The settings popups update the shared SettingParas values, and saveFile stores
 * a record under persistentDataPath that points back to the entry rather than keeping its values.
 */
using System;
using DG.Tweening;
using InterfaceClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml;

public class GameManager13 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl,IClearCtrl {

	//components..
	GameItem[] items;
	PopContainerItem[] popItems;
	Text resultLb;
	//controlle..
	String currentName;

	/// <summary>
	/// A wrapper over the static GameManagerHelper.node, which the selecting scene sets before this
	/// one starts.
	/// </summary>
	private XmlNode node
	{
		get { return GameManagerHelper.node;}
		set{ GameManagerHelper.node = value;}
	}

	private XmlAttributeCollection attributrs
	{
		get{ return node.Attributes;}
	}
	private string m_typeStr;
	private string m_spriteStr;

	public string typeStr {
		get { return m_typeStr; }
		set { m_typeStr = value; }
	}

	public string spriteStr {
		get { return m_spriteStr; }
		set { m_spriteStr = value; }
	}

	// Use this for initialization
	void Start (){
		Umeng.Analytics.Event("混凝土强度等级");
		currentName = "13";
		Transform tempTransform = GameObject.Find("Canvas/MainContainer").transform;
		resultLb = tempTransform.Find("BottomContainer/Label1").GetComponent<Text>();
		// Runs before items is created, which works only because this loadFile touches no items;
		// SettingParas.fileName is not cleared here.
		loadFile(SettingParas.fileName);
		items = GameSceneFactory.createGameScene("Xmls/" + currentName);
		// Needs items from the previous line, because it fills items[0] to items[6].
		loadGameItems(GameManagerHelper.node);        
		items[1].setElementSpecialSize();
		// Each label is resized before its text is set; size=60 shrinks the letters that follow
		// the first.
		items[1].setElementsWhenSpecial("f<size=60>ck</size>");
		items[2].setElementSpecialSize();
		items[2].setElementsWhenSpecial("f<size=60>tk</size>");
		items[3].setElementSpecialSize();
		items[3].setElementsWhenSpecial("f<size=60>c</size>");
		items[4].setElementSpecialSize();
		items[4].setElementsWhenSpecial("f<size=60>t</size>");
		items[5].setElementSpecialSize();
		items[5].setElementsWhenSpecial("E<size=60>c</size>");
		items[6].setElementSpecialSize();
		items[6].setElementsWhenSpecial("E<size=60>cf</size>");
		popItems = PopContainerFactory.createPopItems("Xmls/" + currentName);
		popItems[0].setElement(SettingParas.isShowUnit);
		popItems[0].addListiner(settingsToggles1Changed);
		popItems[1].setElement(SettingParas.Decimal + string.Empty);
		popItems[1].addListiner(settingsInputEnded);
	}

	public void returnBtnClicked()
	{
		MainManager.nodeID = currentName;
		SceneManager.LoadScene("MainScene");
	}

	public void setInstructElements()
	{
		
	}

	public void calculateBtnClicked()
	{
		// No values are involved; the label always receives this message.
		String str = "无计算内容";
		resultLb.text = string.Empty;
		resultLb.DOText(str, 1f);
	}

	public void clearBtnClicked()
	{
		// All items fade, because each one displays a node attribute.
		foreach (GameItem item in items)
		{
			item.playFadeAnimation();
		}
		resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
	}

	/// <summary>
	/// 切换单位
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	private void settingsToggles1Changed(bool value) 
	{
		SettingParas.isShowUnit = value;
		foreach (GameItem item in items)
		{
			item.setUnitLbActive(value);
		}
		new AlertContainer("参数设置成功", false);
	}
	/// <summary>
	/// 设置小数位
	/// </summary>
	/// <param name="valueStr">Value string.</param>
	private void settingsInputEnded(String valueStr) 
	{
		int value = 0;
		// Integers from 0 to 10 are saved to SettingParas.Decimal without redrawing, because the
		// items hold raw strings. Other integers raise an error alert and reset the popup to the
		// stored value; non-numeric text does nothing.
		if(int.TryParse(valueStr, out value))
		{
			if(value >= 0 && value <= 10)
			{
				SettingParas.Decimal = value;
				new AlertContainer("参数设置成功", false);
			}
			else
			{
				new AlertContainer("小数位限制在0~10", true);
				popItems[1].setElement(SettingParas.Decimal + string.Empty);
			}
		}
	}
	public void saveFile(string fileName)
	{
		XmlDocument doc = new XmlDocument();//uuid
		String loadTimeStr = System.DateTime.Now.ToFileTime().ToString();
		// The file name joins currentName and the current FileTime ticks, so each save creates a
		// new file.
		String url =   Application.persistentDataPath + "//" + currentName + "." + loadTimeStr + ".xml";
		XmlElement saveElement = doc.CreateElement("SaveFile");
		if (fileName != string.Empty)
		{
			saveElement.SetAttribute("FileName", fileName );
		}
		else
		{
			// With no name given, the entry name shown in items[0] is used.
			saveElement.SetAttribute("FileName",  items[0].value  );
		}
		saveElement.SetAttribute("Type", currentName);
		saveElement.SetAttribute("TypeStr", m_typeStr);
		saveElement.SetAttribute("SpriteStr", m_spriteStr);
		saveElement.SetAttribute("Date", loadTimeStr);
		saveElement.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
		doc.AppendChild(saveElement);
		doc.Save(url);
		new AlertContainer("收藏成功\n可在收藏栏中快速进入", false);
	}
	/// <summary>
	/// Only a non-empty name produces the alert; item values come from loadGameItems.
	/// </summary>
	public void loadFile(string fileName)
	{
		if (fileName == String.Empty)
			return;
		new AlertContainer("文件已加载成功", false);
	}
	
	/// <summary>
	/// A missing attribute yields null from the collection, and reading its Value throws, so all
	/// seven must be present.
	/// </summary>
	private void loadGameItems(XmlNode node)
	{
		XmlAttributeCollection attributes =  node.Attributes;
		items[0].value = attributes["name"].Value;
		items[1].value = attributes["fck"].Value;
		items[2].value = attributes["ftk"].Value;
		items[3].value = attributes["fc"].Value;
		items[4].value = attributes["ft"].Value;
		items[5].value = attributes["Ec"].Value;
		items[6].value = attributes["Ecf"].Value;
	}
	
}
