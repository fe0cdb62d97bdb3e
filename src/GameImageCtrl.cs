/*
 * Resizes this image with a two-finger pinch while the first touch's topmost hit is the image
 * itself. Each frame, Update compares the finger spacing with the previous frame to pick a fixed
 * step up or down. It scales that step by the zoom sensitivity setting. It then re-anchors the
 * rect from its parent's left and top edges so the point between the fingers holds its place.
 * Shrinking to the starting width or below snaps back to the starting size at the top-left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


/// <summary>
/// 控制Img的双指缩放大小
/// </summary>
public class GameImageCtrl : MonoBehaviour {
	RectTransform rectTransform;
	Camera eventCamera;
	/// <summary>
	/// 双指捏出来的大小
	/// </summary>
	float s = 0;
	Vector2 edgePos;
	float originWidth;
	float originHeight;
	/// <summary>
	/// 双指中点在本地坐标系的位置
	/// </summary>
	Vector2 focus;
	/// <summary>
	/// 上一帧触点之间的距离
	/// </summary>
	float lastDist;

	/// <summary>
	/// Image的宽度
	/// </summary>
	float width
	{
		get
		{
			return rectTransform.rect.width;
		}
	}

	/// <summary>
	/// Image的高度
	/// </summary>
	float height
	{
		get
		{
			return rectTransform.rect.height;
		}
	}

	void OnEnable()
	{
		rectTransform = GetComponent<RectTransform>();
		eventCamera = GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().eventCamera;

		// The floor width is the canvas width less 20, not the image's own width; the floor height
		// is the image height at enable time.
		originWidth = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width - 20;
		originHeight = height;
	}

	void Update()
	{

		if (!isPointerOverImage())
		{
			return;
		}

		float delt = 0;
		if (Input.touchCount > 1)
		{
			Touch t1 = Input.GetTouch(0);
			Touch t2 = Input.GetTouch(1);

			focus = (t1.position + t2.position) / 2;

			if (t1.phase == TouchPhase.Moved || t2.phase == TouchPhase.Moved)
			{
				float dist = Vector2.Distance(t1.position, t2.position);
				// Only the direction matters: any shrink in spacing gives -0.1, otherwise +0.1.
				// lastDist starts at 0, so the first move always counts as growth.
				if (dist < lastDist)
				{
					delt = -0.1f;
				}
				else
				{
					delt = 0.1f;
				}
				lastDist = dist;
			}
		}

		if (delt != 0)
		{
			float h = delt * InterfaceClass.SettingParas.zoomSensitivity;
			// s is the ratio of new to old width, e.g. width 200 and h 10 give s 1.05.
			s = (h + width) / width;
			if ((h + width) / originWidth <= 1)
			{
				edgePos = Vector2.zero;
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgePos.x, originWidth);
				rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, -edgePos.y, originHeight);
			}
			else
			{
				Vector2 localCursor;
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, focus, eventCamera, out localCursor))
				{
					// Scales the inset about the local focus point, e.g. edge 0, focus 100 and s
					// 1.05 give 0·1.05 + 100·(−0.05) = −5.
					edgePos.x = edgePos.x * s + localCursor.x * (1 - s);
					edgePos.y = edgePos.y * s + localCursor.y * (1 - s);
					rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, edgePos.x, width + h);
					rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, -edgePos.y, height + h);
				}
			}

		}
	}

	/// <summary>
	/// 判断触点是否位于该Image之上
	/// </summary>
	/// <returns></returns>
	private bool isPointerOverImage()
	{
		if (Input.touchCount == 0)
		{
			return false;
		}
		PointerEventData PtrEventData = new PointerEventData(EventSystem.current);
		PtrEventData.position = Input.GetTouch(0).position;

		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(PtrEventData, results);
		if (results.Count != 0)
		{
			// Only the topmost hit counts, so any UI element above the image blocks zooming.
			if (results[0].gameObject == gameObject)
			{
				return true;
			}
		}
		return false;
	}
}
