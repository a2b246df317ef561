using System;

namespace TaldaRio
{
	/// <summary>
	/// Provider interface for providers types specialized for testing purpose.
	/// </summary>
	public interface ILogCatProvider
	{
		/// <summary>
		/// Get the <see cref="Type"/> for the category enum.
		/// </summary>
		/// <returns>Type of the category enum.</returns>
		Type GetCategories();

		/// <summary>
		/// Determines whether the from the given enum type category values is its default enabled or not.
		/// </summary>
		bool IsDefaultEnabled(System.Enum category);
	}

	/// <summary>
	/// Enum for all logging categories used by the integration.
	/// </summary>
	public enum CommonLogCategories
	{
		/// <summary>
		/// The values are implicit from 0 in declaration order. The blank-line groups mean nothing
		/// to the compiler, so inserting a member renumbers every later one.
		/// </summary>
		Core,								//< Core Logger
		CoreGameplay,						//< Gameplay core operations
		GlobalProperties,					//< Global properties
		TrackDestroys,						//< GameObject destroying
		Scene,								//< Scene utilities (Changing scenes etc.)

		Campaigns,							//< Talsavik campaign system

		AssetBundles,						//< AssetBundle system
		GameController,						//< GameController system
		GameClient,							//< Game Client (network) system
		GameObjectPool,						//< Gameobject pooling system

		Store,								//< Store content system
		StoreSKUs,							//< SKU's for purchase
		StoreReceipt,						//< Payment receipts

		DownloadController,					//< Resource downloader

		Connection,							//< Connection Management
		Auth,								//< Auth / Login Messages
		/// <summary>
		/// AuthSecret is its own category, apart from Auth, so the default for plaintext auth
		/// output comes from its own IsDefaultEnabled check.
		/// </summary>
		AuthSecret,							//< Auth Plaintext
		AccountKitAuth,						//< Facebook Account Kit Login
		GooglePlayAuth,						//< Google+ Login
		TalsavikAuth,						//< Talsavik Login
		Credentials,						//< User Credentials
		Facebook,							//< Facebook Calls
		FacebookAuth,						//< Facebook User Calls
		FacebookDeepLink,					//< Facebook Deeplink
		PersistentSingleton,				//< Persistent Singleton

		Locales,							//< Locale key & values
		LocalesStartup,						//< Locale load order
		LocaleEditor,						//< Locale Editor

		UI,									//< UI Interaction
		IO,									//< References to IO(Excel)

		HTTP,								//< HTTP Calls
		/// <summary>
		/// HTTPVerbose and WebViewVerbose are separate members from HTTP and WebView, and each has
		/// its own IsDefaultEnabled value.
		/// </summary>
		HTTPVerbose,						//< HTTP Calls Verbose

		RemoteLog,							//< Logging to the backend

		Shouter,							//< Sound system

		SmartFox,							//< Smartfox calls
		SmartFoxEventLog,					//< Smartfox events

		Tracking,							//< Tracking calls

		Advertising,						//< Advertising Calls

		IntegrationTesting,					//< General Integration Testing

		Integrations,						//< All integration logs

		Popups,								//< Popup reference calls
		PopupsStackable,					//< Generic stackable popup calls

		Chat,								//< Chat calls

		EventManager,						//< Central Event Manager Calls
		/// <summary>
		/// The member is spelled GloablEventManager, and every reference must use that spelling.
		/// </summary>
		GloablEventManager,					//< Global Event Manager Calls

		Friends,							//< Friends calls

		AudioManager,						//< Central Audio Manager Calls

		Traveler,							//< Path Tracking Calls

		Admin,								//< Backend Admininstration Calls

		WebView,							//< WebView Calls
		WebViewVerbose,						//< WebView Calls Verbose

		Settings,							//< Settings Calls
		UserSettings						//< User Settings Calls
	}
}
