namespace NativeDialogModes {
	/// <summary>
	/// Native dialog mode options.
	/// </summary>
    public enum eModes {
        /// <summary>
        /// Adding or reordering members shifts the integers of any stored mode.
        /// </summary>
        WEBVIEW_DIALOG_MODE,
        FAST_APP_SWITCH_SHARE_DIALOG
    };
}
