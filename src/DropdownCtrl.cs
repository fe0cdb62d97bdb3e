/*
 * After a pointer release on the dropdown, waits briefly and then writes one help string into the
 * extra label of each generated option row.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 下拉菜单获取帮助文字
/// </summary>
public class DropdownCtrl : MonoBehaviour,IPointerUpHandler
{

    //查询帮助字符
    public string[] optionsHelpsStr;
    
    public void OnPointerUp(PointerEventData eventData)
    {
        // The delay gives the dropdown time to build its option list; if the list is not found
        // yet, nothing is written.
        Invoke("loadHelpStrs", 0.1f);
    }

    private void loadHelpStrs()
    {
        Transform dropListT = transform.Find("Dropdown List/Viewport/Content");
        if (dropListT==null)
        {
            return;
        }
        for (int i = 0; i < optionsHelpsStr.Length; i++)
        {
            // Child 0 is skipped, so string i goes to child i+1.
            dropListT.GetChild(i + 1).Find("Label1").GetComponent<Text>().text = optionsHelpsStr[i];
        }
    }
}
