/*
 * Fades a Text, or an InputField's text, to transparent with a DOTween fade. The completion
 * callback then clears the text and restores full alpha, so the next text appears fully visible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 清空输入框或结果标签，先淡出再清空，最后恢复透明度
/// </summary>
public class LabelCtrl : MonoBehaviour
{
    public float fadeTime = 0.5f;

    /// <summary>
    /// 淡出并清空同一物体上的输入框
    /// </summary>
    public void playFadeAnimation()
    {
        // Expects an InputField on the same object.
        InputField input = GetComponent<InputField>();
        fade(input.textComponent, () => input.text = string.Empty);
    }

    /// <summary>
    /// 淡出并清空同一物体上的文本
    /// </summary>
    public void playFadeAnimation2()
    {
        Text label = GetComponent<Text>();
        fade(label, () => label.text = string.Empty);
    }

    void fade(Graphic graphic, TweenCallback clear)
    {
        graphic.DOFade(0, fadeTime).OnComplete(() =>
        {
            clear();
            Color color = graphic.color;
            color.a = 1;
            graphic.color = color;
        });
    }
}
