/*
 * Starts coin or item purchases through PlatformUtils behind a loading dialog and remembers the
 * screen position passed in. The private result handlers close the dialog and broadcast through
 * EventDispatcher: success sends "payment_successed" with the SKU, while failure and cheating both
 * log their message and send "payment_failed".
 */
using UnityEngine;
using static Reg;

public class PaymentController : MonoSingleton<PaymentController>
{
    private Vector3 fromPosition;

    public void PurchaseCoins(string sku, Vector3 fromPosition)
    {
        LoadingDialog.StartLoading();
        this.fromPosition = fromPosition;
        PlatformUtils.PurchaseCoins(sku);
    }
    public void PurchaseItem(string sku, Vector3 fromPosition)
    {
        LoadingDialog.StartLoading();
        this.fromPosition = fromPosition;
        PlatformUtils.PurchaseItem(sku);
    }

    private void PaymentSuccess(string sku)
    {
        LoadingDialog.EndLoading(false);
        EventDispatcher.DispatchEventWith("payment_successed", sku);
    }

    private void PaymentFailure(string msg)
    {
        AndroidAdBridge.Instance.logMsg("PaymentFailure msg:" + msg);
        LoadingDialog.EndLoading(false);
        EventDispatcher.DispatchEvent("payment_failed");
    }

    private void PaymentCheating(string msg)
    {
        AndroidAdBridge.Instance.logMsg("PaymentCheating msg:" + msg);
        LoadingDialog.EndLoading(false);
        EventDispatcher.DispatchEvent("payment_failed");
    }
}
