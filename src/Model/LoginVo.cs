/*
 * Login request built on RequestVo with the name login and an empty second argument; credentials,
 * token and the keep-logged-in flag are set afterwards.
 */
namespace ELVABEX.MVCS.Model
{
	public class LoginVo : RequestVo
	{
		#region Constructor

		public LoginVo() : base("login", string.Empty)
		{
		}

		#endregion

		#region Properties

		public bool KeepLoggedIn { get; set; }

		public string Password { get; set; }

		public string Token { get; set; }

		public string Username { get; set; }

		#endregion
	}
}
