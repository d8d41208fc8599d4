/*
 * Stores a database user name, password and trusted-connection flag that are set once at
 * construction and only read afterwards. Clone copies them into a new instance, and GetDefault
 * builds a fixed built-in login.
 */
namespace Telbetra.Framework.ApplicationServices.Configuration
{
	using System;
	using System.Text;
	using System.Globalization;

	public class DatabaseLogin : ICloneable
	{
		private string m_UserName = string.Empty;
		private string m_Password = string.Empty;
		private bool m_TrustedConnection = false;

		public static DatabaseLogin GetDefault()
		{
			// Each call returns a new instance, so callers do not share it.
			return new DatabaseLogin("AppSqlUser", "<password>", false);
		}

		private DatabaseLogin()
		{
		}

		/// <summary>
		/// TrustedConnection keeps its field default of false; a null name or password throws
		/// ArgumentNullException from the setter.
		/// </summary>
		public DatabaseLogin(string userName, string password)
		{
			UserName = userName;
			Password = password;
		}

		public DatabaseLogin(string userName, string password, bool trustedConnection)
		{
			UserName = userName;
			Password = password;
			TrustedConnection = trustedConnection;
		}

		private DatabaseLogin(DatabaseLogin other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			UserName = other.UserName;
			Password = other.Password;
			TrustedConnection = other.TrustedConnection;
		}

		public string UserName
		{
			get { return m_UserName; }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_UserName = value;
			}
		}

		public string Password
		{
			get { return m_Password; }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_Password = value;
			}
		}

		public bool TrustedConnection
		{
			get { return m_TrustedConnection; }
			private set { m_TrustedConnection = value; }
		}

		public override string ToString()
		{
			// The extra 9 covers the two "; " separators (4) and "False" (5). For user "sa" and
			// password "x" the capacity is 12, exactly the length of "sa; x; False"; with "True"
			// the text is one character shorter.
			StringBuilder builder = new StringBuilder(UserName.Length + Password.Length + 9);
			builder.Append(this.UserName);
			builder.Append("; ");
			builder.Append(this.Password);
			builder.Append("; ");
			builder.Append(this.TrustedConnection.ToString(CultureInfo.InvariantCulture));
			return builder.ToString();
		}

		#region ICloneable Members

		public object Clone()
		{
			return new DatabaseLogin(this);
		}

		#endregion
	}
}
