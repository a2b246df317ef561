namespace TaldaRio.AccountKit
{
	/// <summary>
	/// Enum representing supported facebook account kit login methods.
	/// </summary>
	public enum LoginType
	{
		/// <summary>
		/// The values are implicit: Phone is 0 and Email is 1. An unset LoginType therefore holds
		/// Phone, and reordering the members changes the numbers.
		/// </summary>
		Phone,						//< login with phone check
		Email						//< login with email
	}

	/// <summary>
	/// Interface for login request callback objects.
	/// </summary>
	public interface LoginCallback
	{
		/// <summary>
		/// Method called when login was successfull.
		/// </summary>
		/// <param name="authCode">A string containing the authcode needed to check login on the server side.</param>
		void onLogin(string authCode);

		/// <summary>
		/// Method called when login was not successful.
		/// </summary>
		/// <param name="error">A parsable JSON containing the error message.</param>
		void onLoginError(string error);

		/// <summary>
		/// Method called when user cancelled the login.
		/// </summary>
		void onLoginCancelled();
	}


	/// <summary>
	/// The native (IOs / Android) implementation of the account kit instance
	/// </summary>
	public interface NativeBridge
	{
		/// <summary>
		/// Initialize the native account kit instance
		/// </summary>
		/// 
		/// <param name="callback">Callback about the initialize state.</param>
		void Init(System.Action<bool> callback);

		/// <summary>
		/// Start login with the given login type.
		/// </summary>
		/// <param name="loginType">The type of login.</param>
		/// <param name="initialValue">The initial value of the login type / value.</param>
		/// <param name="callback">Callback with login status.</param>
		void Login(LoginType loginType, string initialValue, LoginCallback callback);
	}
}
