using Common;
using UnityEngine;
using UnityEngine.UI;

public class PhotoBattleWinDialog : Dialog
{
   /// <summary>
   /// Only opens the dialog by name; it takes no context.
   /// </summary>
   public static void ShowDialog()
   {
      DialogUtil.ShowDialog(nameof(PhotoBattleWinDialog));
   }
}
