/*
 * Reads a circular section from the shared XML node held by GameManagerHelper, derives its area,
 * moments of inertia, radii of gyration and section moduli, and shows them in the GameItem array
 * that GameSceneFactory builds. Start must create items before loadGameItems runs, because that
 * method and propertyCalculate write into items[1] to items[15]. The dropdown items[17] selects
 * one of three calculations, and calculateBtnClicked combines its input with the values
 * loadGameItems stored in the fields. The settings popups write shared SettingParas values; a new
 * decimal count re-runs propertyCalculate so the shown values are rebuilt.
 */
using System;
using DG.Tweening;
using InterfaceClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml;
using Algorithm;

public class GameManager112 : MonoBehaviour, IReturnCtrl, IHelpCtrl, ISetCtrl, ISaveCtrl,      ICalculateCtrl ,IClearCtrl{


	//components..
	GameItem[] items;
	PopContainerItem[] popItems;
	Text resultLb;
	//controlle..
	String currentName;

	/// <summary>
	/// Reads and writes the static GameManagerHelper.node, so every manager shares the selected XML
	/// node; attributrs dereferences it and throws if no node was set.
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

	/// <summary>
	/// Set once in loadGameItems, with the diameter divided by 10 (D is passed as LengthUnit.mm
	/// below, so these are centimetre-based), then read by propertyCalculate and
	/// calculateBtnClicked.
	/// </summary>
	private double A;
	private double Ix;
	private double Iy;
	private double ix;
	private double iy;
	private double Wx;
	private double Wy;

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
		Umeng.Analytics.Event("热轧钢筋");
		currentName = "112";
		Transform tempTransform = GameObject.Find("Canvas/MainContainer").transform;
		resultLb = tempTransform.Find("BottomContainer/Label1").GetComponent<Text>();
		// Here loadFile only shows an alert and clears SettingParas.fileName when a name is set;
		// no item values are restored.
		loadFile(SettingParas.fileName);
		items = GameSceneFactory.createGameScene("Xmls/" + currentName);
		loadGameItems(GameManagerHelper.node);        
		// The listener fires only on later changes, so items[18] is hidden here to match the
		// layout dropdowns1Changed uses for index 0.
		items[17].addListiner(dropdowns1Changed);
		items[18].setAvtive(false);
		// popItems[0] is the unit toggle and popItems[1] the decimal-places input; each is seeded
		// from SettingParas before its listener is attached.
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

	/// <summary>
	/// Index 0 shows the count input items[20] and hides the axis selector items[18]; any other
	/// index reverses that. Every index other than 0 or 1 takes the last branch, e.g. index 2
	/// relabels items[19] as "c" in cm. items[19] must be a GameInput2, or tempInput2 is null and
	/// the label writes throw.
	/// </summary>
	private void dropdowns1Changed(int index)
	{
		GameInput2 tempInput2 = items[19] as GameInput2;
		if(index == 0)
		{
			items[18].setAvtive(false);
			items[20].setAvtive(true);
			tempInput2.label1.text = "长度";
			tempInput2.titleLb.text = "L";
			tempInput2.label2.text = "m";
		}
		else if(index == 1)
		{
			items[18].setAvtive(true);
			items[20].setAvtive(false);
			tempInput2.label1.text = "计算长度";
			tempInput2.titleLb.text = "Lo";
			tempInput2.label2.text = "m";
		}
		else
		{
			items[18].setAvtive(true);
			items[20].setAvtive(false);
			tempInput2.label1.text = "平移距离";
			tempInput2.titleLb.text = "c";
			tempInput2.label2.text = "cm";
		}
	}

	public void setInstructElements()
	{
		
	}

	public void calculateBtnClicked()
	{

		// Accounts without the senior flag get the purchase window and no result.
		if(!SettingParas.isSeniorAccount)
		{
			GameObject.Find("GameManager").GetComponent<PurchaseManager>().createCalculatePurchaseWindow();
			return;
		}
		String str = string.Empty;

		double inputValue = 0;
		// Text that does not parse leaves inputValue at 0.
		double.TryParse(items[19].value, out inputValue);

		switch (items[17].selectedIndex)
		{
		// Weight is length × m × count; e.g. 6 × 0.617 × 10 = 37.02, shown as kg, and 37.02 / 1000
		// = 0.03702 as the second figure.
		case 0:
			{
				int count = 0;
				int.TryParse(items[20].value,out count);
				double m = double.Parse(attributrs["m"].Value);
				double mWeight = inputValue * m * count;
				double mWeight2 = mWeight / 1000;
				str = "钢筋重量为\n"+ MathTools.RoundStr(mWeight, true) +"kg\n=" + MathTools.RoundStr(mWeight2, true) + "吨";
			}
			break;
		case 1:
			{
				// selectedIndex + 1 gives 1 for the x values (ix, Ix) and 2 for the y values; for
				// this section both pairs were set equal in loadGameItems.
				int xy = items[18].selectedIndex + 1;
				if(xy == 1)
				{
					str = SectionCalculation.slendernessRatioCalculateStr(xy, inputValue, ix);
				}
				else
				{
					str = SectionCalculation.slendernessRatioCalculateStr(xy, inputValue, iy);
				}
			}
			break;
		case 2:
			{
				int xy = items[18].selectedIndex + 1;
				if(xy == 1)
				{
					str = SectionCalculation.momentOfInertiaMoveCalculateStr(xy, Ix, A, inputValue);
				}
				else
				{
					str = SectionCalculation.momentOfInertiaMoveCalculateStr(xy, Iy, A, inputValue);
				}
			}
			break;
		}
		// Emptying the label first lets DOText type the new result in over one second.
		resultLb.text = string.Empty;
		resultLb.DOText(str, 1f);
	}

	/// <summary>
	/// Fades only the two inputs and the result label; the derived section values stay shown.
	/// </summary>
	public void clearBtnClicked()
	{
		items[19].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
		items[20].objTransform.GetComponentInChildren<LabelCtrl>().playFadeAnimation();
		resultLb.GetComponent<LabelCtrl>().playFadeAnimation2();
	}

	/// <summary>
	/// 切换单位
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	private void settingsToggles1Changed(bool value) 
	{
		SettingParas.isShowUnit = value;
		foreach(GameItem item in items)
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
		// Text that is not an integer is ignored without a message. 0 to 10 is stored and
		// propertyCalculate rebuilds the shown values; any other number, e.g. 12, shows an error
		// and puts the previous value back in the popup.
		int value = 0;
		if(int.TryParse(valueStr, out value))
		{
			if(value >= 0 && value <= 10)
			{
				SettingParas.Decimal = value;
				propertyCalculate();
				new AlertContainer("参数设置成功\n显示结果为" + SettingParas.Decimal + "位小数", false);
			}
			else
			{
				new AlertContainer("小数位限制在0~10", true);
				popItems[1].setElement(SettingParas.Decimal + string.Empty);
			}
		}
	}
	/// <summary>
	/// The path is currentName, a dot, the ToFileTime tick count and ".xml" under
	/// persistentDataPath. Only labels and the node index are stored, not item values; an empty
	/// name defaults to a prefix plus the D attribute.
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
			saveElement.SetAttribute("FileName", "钢筋d=" + attributrs["D"].Value );
		}
		saveElement.SetAttribute("Type", currentName);
		saveElement.SetAttribute("TypeStr", m_typeStr);
		saveElement.SetAttribute("SpriteStr", m_spriteStr);
		saveElement.SetAttribute("Date", loadTimeStr);
		saveElement.SetAttribute("NodeIndex", GameManagerHelper.NodeIndex.ToString());
		doc.AppendChild(saveElement);
		doc.Save(url);
		new AlertContainer("该截面已收藏成功\n可在收藏栏中快速进入该截面", false);
	}
	public void loadFile(string fileName)
	{
		if (fileName == String.Empty)
			return;
		new AlertContainer("文件已加载成功", false);
		SettingParas.fileName = string.Empty;
	}
	
	private void loadGameItems(XmlNode node)
	{
		XmlAttributeCollection attributes =  node.Attributes;
		items[7].setElementSpecialSize();
		// Example: D = 20 gives diameter 2, so A = π × 2 × 2 / 4 ≈ 3.1416, and Wx = Ix × 2 / 2 =
		// Ix.
		double diameter = double.Parse(attributes["D"].Value) / 10;

		A = Math.PI * diameter * diameter / 4;
		Ix = Iy = SectionCalculation.roundSteelICalculate(diameter);
		ix = iy = SectionCalculation.getRadiusOfInertia(Ix, A);
		Wx = Wy = Ix * 2 / diameter;

		items[10].setElementSpecialSize();
		items[11].setElementSpecialSize();
		propertyCalculate();
	}

	/// <summary>
	/// Parses the D, d, h and m attributes on every call, so a missing attribute throws here as
	/// well as in loadGameItems.
	/// </summary>
	private void propertyCalculate()
	{
		items[1].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["D"].Value), LengthUnit.mm), true);
		items[1].setUnitLbContent(UnitTools.SectionSizeUnitStr);
		items[2].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["d"].Value), LengthUnit.mm), true);
		items[2].setUnitLbContent(UnitTools.SectionSizeUnitStr);
		items[3].value = MathTools.RoundStr(UnitTools.ConvertLength(double.Parse(attributrs["h"].Value), LengthUnit.mm), true);
		items[3].setUnitLbContent(UnitTools.SectionSizeUnitStr);

		// Each value goes through the UnitTools converter matching its power of length (area, ^4,
		// radius, ³), and its unit label gets the same suffix.
		items[5].value = MathTools.RoundStr(UnitTools.ConvertLength2(A, LengthUnit.cm), true);
		items[5].setUnitLbContent(UnitTools.SectionAreaUnitStr + "²");
		items[7].value = MathTools.RoundStr(UnitTools.ConvertMass(double.Parse(attributrs["m"].Value), MassUnit.kg), true);
		items[7].setUnitLbContent(UnitTools.MassUnitStr + "/m");


		items[10].value = MathTools.RoundStr(UnitTools.ConvertLength4(Ix, LengthUnit.cm), true);
		items[11].value = MathTools.RoundStr(UnitTools.ConvertLength4(Iy, LengthUnit.cm), true);
		items[10].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");
		items[11].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "^4");

		items[12].value = MathTools.RoundStr(UnitTools.ConvertLength_2(ix, LengthUnit.cm), true);
		items[13].value = MathTools.RoundStr(UnitTools.ConvertLength_2(iy, LengthUnit.cm), true);
		items[12].setUnitLbContent(UnitTools.SectionPropertyUnitStr);
		items[13].setUnitLbContent(UnitTools.SectionPropertyUnitStr);

		items[14].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wx, LengthUnit.cm), true);
		items[15].value = MathTools.RoundStr(UnitTools.ConvertLength3(Wy, LengthUnit.cm), true);
		items[14].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
		items[15].setUnitLbContent(UnitTools.SectionPropertyUnitStr + "³");
	}

}
