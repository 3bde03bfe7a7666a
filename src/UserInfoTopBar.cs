/*
 * Top bar of the profile page that shows the player's name and handles back and logout, both of
 * which end by calling the inherited jumpCallBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoTopBar : BaseFeedTopBar {

    [SerializeField]
    private Button backBtn;
    [SerializeField]
    private Text userName;

	// Use this for initialization
	protected override void Start () {
		base.Start ();
		backBtn.onClick.AddListener (OnBackClick);
	}

	protected override void LoadUserInfo() 
    {
        base.LoadUserInfo();
        userName.text = userInfo.Name;
	}

    void OnDestroy()
    {
        backBtn.onClick.RemoveAllListeners();
    }

	public void OnBackClick(){
		if (jumpCallBack != null) {
			jumpCallBack ();
		}
    }

	/// <summary>
	/// Shows a loading dialog and starts the logout. One second later it hides the dialog and calls
	/// jumpCallBack.
	/// </summary>
	public void OnLogoutClick(){
		LoadingDialog.StartLoading ();
		LoginHelper.Logout (gameObject);
		Timer.Schedule (1f, () => {
			LoadingDialog.EndLoading (false);
			if (jumpCallBack != null) {
				jumpCallBack ();
			}
		}, this);
		// The logout event is reported right away, not after the one-second wait.
		PlatformUtils.ReportEvent ("online", "logout", string.Empty);
	}
}
