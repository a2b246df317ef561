using UnityEngine;

/**
 * @brief A enumeration constants for the orientation a webview is loaded with.
 */
public enum UniWebViewOrientation {
	/**
	 * @brief Portrait orientation.
	 */
	Portrait,

	/**
	 * @brief Landscape orientation.
	 */
	LandScape
}
