/*
 * Lists the two modes a native dialog can use.
 */
namespace NativeDialogModes
{
	public enum eModes 
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
