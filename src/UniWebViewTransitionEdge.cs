using UnityEngine;

/**
 * @brief A enumeration constants for animation edge when show/hide webview.
 */
public enum UniWebViewTransitionEdge {
	/**
	 * @brief No transition edge.
	 */
	None,

	/**
	 * @brief WebView should perform slide up / slide down animation.
	 */
	Top,

	/**
	 * @brief WebView should perform slide left to right / right to left animation.
	 */
	Left,

	/**
	 * @brief WebView should perform slide down to up / up to down animation.
	 */
	Bottom,

	/**
	 * @brief WebView should perform slide right to left / left to right animation.
	 */
	Right
}
