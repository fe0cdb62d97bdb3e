/*
 * Works out a cover thickness from dropdown choices and shows the formula text with its result.
 * items[0] selects the row of a fixed table and items[1] one of two columns; items[2] is a numeric
 * input, and items[3] and items[4] add adjustments. Unlike the other managers, it saves and
 * restores every item: saveFile appends one Item element per GameItem, and loadFile feeds the
 * SaveFile children back to items in the same order. When no file is named, loadFile instead
 * presets items[0] from the node's Env attribute. Start creates items before calling loadFile,
 * because both paths write into items.
 */
using System;
using DG.Tweening;
using InterfaceClass;
using Algorithm;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml;

public class GameManager14 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl, ICalculateCtrl, IClearCtrl {

	//components..
	GameItem[] items;
	PopContainerItem[] popItems;
	Text resultLb;
	//controlle..
	String currentName;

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
		Umeng.Analytics.Event("保护层厚度");
		currentName = "14";
		Transform tempTransform = GameObject.Find("Canvas/MainContainer").transform;
		resultLb = tempTransform.Find("BottomContainer/Label1").GetComponent<Text>();
		items = GameSceneFactory.createGameScene("Xmls/" + currentName);
		// Needs items to exist, since both the file path and the node path fill them.
		loadFile(SettingParas.fileName);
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
		String str = string.Empty;
		// Indexes 5 and 6 of items[0] return only this message, with no number.
		if( items[0].selectedIndex == 5 || items[0].selectedIndex == 6)
		{
			str = "四五类环境，保护层厚度应符合有关标准的规定";
		}
		else
		{
			double cover = 0;
			double tableCover =  0;
			// The row comes from items[0] (0 to 4) and the column from whether items[1] is at
			// index 0. Example: row 2 with items[1] at index 1 gives 35.
			switch (items[0].selectedIndex)
			{
			case 0:
				{
					if (items[1].selectedIndex == 0)
					{
						tableCover = 15;
					}
					else
					{
						tableCover = 20;
					}
				}
				break;
			case 1:
				{
					if (items[1].selectedIndex == 0)
					{
						tableCover = 20;
					}
					else
					{
						tableCover = 25;
					}
				}
				break;
			case 2:
				{
					if (items[1].selectedIndex == 0)
					{
						tableCover = 25;
					}
					else
					{
						tableCover = 35;
					}
				}
				break;
			case 3:
				{
					if (items[1].selectedIndex == 0)
					{
						tableCover = 30;
					}
					else
					{
						tableCover = 40;
					}
				}
				break;
			case 4:
				{
					if (items[1].selectedIndex == 0)
					{
						tableCover = 40;
					}
					else
					{
						tableCover = 50;
					}
				}
				break;
			}
			// cover holds the number; str builds the formula text that precedes it.
			cover = tableCover;
			str = tableCover + string.Empty;
			double d = 0;
			double.TryParse(items[2].value, out d);
			// items[4] options 0–2 (C25 and below) add 5 mm to the table value.
			if (items[4].selectedIndex <= 2)
			{
				str += "+5";
				cover += 5;
			}
			// A bar diameter larger than the table value (with its 5 mm) wins. Input that does not
			// parse counts as 0.
			if (cover < d)
			{
				cover = d;
			}
			// Example: tableCover 20 with items[4] at or below 2 gives 25; at items[3] index 3 in
			// row 0, 1.4 × 20 = 28 > 25, so the text reads "20+5×1.4" and the result 28mm. The
			// factor uses tableCover without the added 5. In other rows the text is replaced by a
			// message, but the number is still appended below.
			if (items[3].selectedIndex == 3)
			{
				if (items[0].selectedIndex == 0)
				{
					if (cover < 1.4 * tableCover)
					{
						str += "×1.4";
						cover = (1.4 * tableCover);
					}
				}
				else
				{
					str = "二、三类环境设计年限100年的结构应采取措施";
				}
			}	
			// When the diameter raised cover, the formula text still shows only the table terms,
			// e.g. "20+5" followed by "=32mm".
			str = str + "\n=" + MathTools.RoundStr(cover, false) + "mm";
		}
		resultLb.text = string.Empty;
		resultLb.DOText(str, 1f);
	}

	public void clearBtnClicked()
	{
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
	/// <summary>
	/// An empty name defaults to a fixed label. Item elements are appended in the order of items,
	/// which loadFile depends on when restoring.
	/// </summary>
	public void saveFile(string fileName)
	{
		XmlDocument doc = new XmlDocument();//uuid
		String loadTimeStr = System.DateTime.Now.ToFileTime().ToString();
		String url =   Application.persistentDataPath + "//" + currentName + "." + loadTimeStr + ".xml";
		XmlElement saveElement = doc.CreateElement("SaveFile");
		if (fileName != string.Empty)
		{
			saveElement.SetAttribute("FileName", fileName );
		}
		else
		{
			saveElement.SetAttribute("FileName", "保护层厚度" );
		}
		saveElement.SetAttribute("Type", currentName);
		saveElement.SetAttribute("TypeStr", m_typeStr);
		saveElement.SetAttribute("SpriteStr", m_spriteStr);
		saveElement.SetAttribute("Date", loadTimeStr);
		saveElement.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
		doc.AppendChild(saveElement);
		foreach(var item in items)
		{
			XmlElement itemElement = doc.CreateElement("Item");
			saveElement.AppendChild(item.saveXmlElement(itemElement));
		}
		doc.Save(url);
		new AlertContainer("文件保存成功", false);
	}
	/// <summary>
	/// With no file named, only items[0] is preset from the node. Otherwise fileName is appended to
	/// persistentDataPath with no separator, so it must bring its own. The XmlResolver is set to
	/// null so external resources are not resolved. Each SaveFile child goes to the item at the
	/// same index; more children than items throws, and fewer leaves the rest unchanged.
	/// </summary>
	public void loadFile(string fileName)
	{
		if (fileName == String.Empty)
		{
			loadGameItems(GameManagerHelper.node);
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		String loadFromURL = Application.persistentDataPath + fileName;
		doc.Load(loadFromURL);
		XmlNodeList nodes = doc.SelectSingleNode("SaveFile").ChildNodes;
		int count = nodes.Count;
		for(int i = 0; i < count; i++)
		{
			items[i].loadXmlNode(nodes[i]);
		}
		SettingParas.fileName = string.Empty;
		new AlertContainer("文件已加载成功", false);
	}
	
	/// <summary>
	/// Sets both the index and the shown text; an Env value outside these five leaves items[0] as
	/// the factory made it, and indexes 5 and 6 are never preset here.
	/// </summary>
	private void loadGameItems(XmlNode node)
	{
		XmlAttributeCollection attributes =  node.Attributes;
		switch(attributes["Env"].Value)
		{
		case "一":
			items[0].selectedIndex = 0;
			items[0].value = "一";
			break;
		case "二a":
			items[0].selectedIndex = 1;
			items[0].value = "二a";
			break;
		case "二b":
			items[0].selectedIndex = 2;
			items[0].value = "二b";
			break;
		case "三a":
			items[0].selectedIndex = 3;
			items[0].value = "三a";
			break;
		case "三b":
			items[0].selectedIndex = 4;
			items[0].value = "三b";
			break;
		}
	}
}
