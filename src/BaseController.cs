/*
 * Esc, which is also Android's back key, first closes an open dialog; otherwise subclasses handle
 * it through HandleBackEvent.
 */
using UnityEngine;

public class BaseController : MonoBehaviour
{
	protected virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackPressed();
		}
	}

	private void OnBackPressed()
	{
		if (Dialog.TryCloseDialog())
		{
			return;
		}

		if (HandleBackEvent())
		{
			return;
		}
	}

	protected virtual bool HandleBackEvent()
	{
		return false;
	}
}
