/*
 * Offers the paid unlock through an AlertWindow whose purchase button calls OnPurchaseClicked. If
 * the billing call fails, it shows a red alert and leaves the account flag unchanged.
 */
using UnityEngine;
using InterfaceClass;

/// <summary>
/// 购买高级功能：只有商店回答已付款时才设置isSeniorAccount
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    public string productID = "senior_account";

    /// <summary>
    /// 计算为高级功能，弹出购买窗口
    /// </summary>
    public void createCalculatePurchaseWindow()
    {
        AlertWindow aw = new AlertWindow(true);
        aw.setElement("计算为高级功能\n请花点小钱支持一下我们吧~\n一次购买即可永久解锁所有功能", "购买");
        aw.setLabelBigSize();
        // addListener1 orders the listeners so the purchase runs before the window closes.
        aw.addListener1(OnPurchaseClicked);
    }

    public void OnPurchaseClicked()
    {
        if (Store.BillingService.purchase(productID))
        {
            SettingParas.isSeniorAccount = true;
            new AlertContainer("购买成功\n已解锁所有功能", false);
        }
        else
        {
            new AlertContainer("购买未完成\n功能仍未解锁", true);
        }
    }
}
