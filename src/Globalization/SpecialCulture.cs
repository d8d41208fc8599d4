namespace Telbetra.Framework.ApplicationServices.Globalization
{
	using System;
	using System.IO;
	using System.Text;
	using System.Windows;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	using System.Resources;

	using Telbetra.Framework;
	using Telbetra.Framework.ApplicationServices.Resources;

	using Telbetra.Framework.Interop.Globalization;

	/// <summary>
	/// Represents a slightly changed version of the <see cref="CultureInfo"/> class.<br/>
	/// Provides a special link between a certain language and a certain region instead of a purely language based link.<br/>
	/// </summary>
	[Serializable]
	public class SpecialCulture : CultureInfo, IEquatable<SpecialCulture>
	{
		private string m_NeutralName = string.Empty;

		private string m_RegionName = string.Empty;
		private string m_LanguageName = string.Empty;

		private static string s_ResourceFile = string.Empty;
		/// <summary>
		/// Accepts either a bare two-letter language, such as "de", or a three-letter region, a
		/// hyphen and a two-letter language, such as "DEU-de", case-insensitively. The region comes
		/// first, unlike the usual CultureInfo name order.
		/// </summary>
		private static Regex s_Pattern = new Regex(@"^(?i:(?([A-Z]{3}-)(?<region>[A-Z]{3})-(?<language>[a-z]{2})|(?<language>[a-z]{2})))$");
		/// <summary>
		/// Maps a language to the culture name stored as NeutralName when the plain two-letter code
		/// is not the one wanted. All three lookups ignore case, so "DEU-de" and "deu-DE" find the
		/// same entry.
		/// </summary>
		private static Dictionary<string, string> s_NeutralNames = new Dictionary<string, string>(30, StringComparer.OrdinalIgnoreCase);
		private static Dictionary<string, LanguageInfo> s_RegionalCultures = new Dictionary<string, LanguageInfo>(30, StringComparer.OrdinalIgnoreCase);
		private static Dictionary<string, LanguageInfo> s_NeutralCultures = new Dictionary<string, LanguageInfo>(30, StringComparer.OrdinalIgnoreCase);

		private static LanguageInfo[] s_LanguageInfos = null;
		/// <summary>
		/// Gets whole language infos.
		/// </summary>
		/// <value>The language infos.</value>
		private static LanguageInfo[] LanguageInfos
		{
			get
			{
				// Loaded once, on first use. This getter has no locking, so two threads starting
				// at the same time may both read the resource file.
				if (s_LanguageInfos == null)
				{
					s_LanguageInfos = LanguageInfo.GetLanguages(ResourceFile);
				}

				return s_LanguageInfos;
			}
		}

		private static SpecialCulture s_DefaultCulture = null;
		/// <summary>
		/// Gets the language of the application.
		/// </summary>
		/// <value>The language.</value>
		public static SpecialCulture DefaultCulture
		{
			get { return s_DefaultCulture; }
		}

		static SpecialCulture()
		{
			// These entries must exist before s_DefaultCulture is built below, because Initialize
			// reads NeutralNames. For example, "bs" gets the NeutralName "bs-Latn-BA".
			NeutralNames["bs"] = "bs-Latn-BA";
			NeutralNames["zh"] = "zh-Hans";

			CultureInfo german = CultureInfo.GetCultureInfo("de");
			// This builds the default culture from the framework's own "de" culture and does not
			// read the resource file, so the type can start before that file is found.
			s_DefaultCulture = new SpecialCulture(german.LCID, german.TwoLetterISOLanguageName, "DEU");
		}

		private static string ResourceFile
		{
			get
			{
				// The path is worked out once. It depends on StartInfo.Instance.Language, so a
				// later change of language does not pick a different file.
				if (string.IsNullOrEmpty(s_ResourceFile))
				{
					s_ResourceFile = Path.Combine(Paths.GetDirectory(ApplicationDirectory.Startup), Telbetra.Framework.ApplicationServices.Resources.ResourceFile.Find(StartInfo.Instance.Language, "*", true));
				}

				return s_ResourceFile;
			}
		}

		private static Regex Pattern
		{
			get { return s_Pattern; }
		}

		private static Dictionary<string, string> NeutralNames
		{
			get { return s_NeutralNames; }
		}

		private static Dictionary<string, LanguageInfo> RegionalCultures
		{
			get
			{
				// An empty map is treated as not yet filled. If the resource file lists no
				// regions, the map is rebuilt on every access. A thread that comes while another
				// fills it waits for the whole map.
				lock (s_RegionalCultures)
				if (s_RegionalCultures.Count == 0)
				{
					foreach (LanguageInfo language in LanguageInfos)
					{
						foreach (string region in language.GetRegions())
						{
							// The key is "REGION-language", the same form that Pattern accepts. If
							// a region appears under more than one language, the last language
							// read wins.
							s_RegionalCultures[GetCultureName(region, language.Language)] = language;
						}
					}
				}

				return s_RegionalCultures;
			}
		}

		private static Dictionary<string, LanguageInfo> NeutralCultures
		{
			get
			{
				lock (s_NeutralCultures)
				if (s_NeutralCultures.Count == 0)
				{
					foreach (LanguageInfo language in LanguageInfos)
					{
						// Keyed by the bare language code. If a code appears twice, the last entry
						// read wins.
						s_NeutralCultures[language.Language] = language;
					}
				}

				return s_NeutralCultures;
			}
		}

		private static int Comparison(SpecialCulture x, SpecialCulture y)
		{
			// Null sorts before any culture. Non-null cultures are ordered by their ToString name,
			// ignoring case.
			if (x == null && y == null)
			{
				return 0;
			}
			if (x == null)
			{
				return -1;
			}
			if (y == null)
			{
				return 1;
			}

			return string.Compare(x.ToString(), y.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Gets an array which contains all supported <see cref="SpecialCulture"/>s.
		/// </summary>
		/// <returns>The culture array.</returns>
		public static SpecialCulture[] GetSpecialCultures()
		{
			return GetSpecialCultures(SpecialCultureTypes.AllCultures);
		}

		/// <summary>
		/// Gets the special cultures.
		/// </summary>
		/// <param name="types">The <see cref="SpecialCultureTypes"/></param>
		/// <returns></returns>
		public static SpecialCulture[] GetSpecialCultures(SpecialCultureTypes types)
		{
			List<SpecialCulture> specialCultures = new List<SpecialCulture>();

			List<SpecialCulture> neutralCultures = new List<SpecialCulture>();
			List<SpecialCulture> regionalCultures = new List<SpecialCulture>();

			// Any value other than the three cases handled here returns an empty array.
			switch (types)
			{
				case SpecialCultureTypes.RegionalCultures:
					{
						foreach (LanguageInfo language in LanguageInfos)
						{
							foreach (string region in language.GetRegions())
							{
								regionalCultures.Add(new SpecialCulture(language.LCID, language.Language, region));
							}
						}
						// Each group is sorted on its own. With AllCultures, every neutral culture
						// comes before every regional one.
						regionalCultures.Sort(Comparison);

						specialCultures.AddRange(regionalCultures);
					}
					break;

				case SpecialCultureTypes.NeutralCultures:
					{
						foreach (LanguageInfo language in LanguageInfos)
						{
							neutralCultures.Add(new SpecialCulture(language.Language));
						}
						neutralCultures.Sort(Comparison);

						specialCultures.AddRange(neutralCultures);
					}
					break;

				case SpecialCultureTypes.AllCultures:
					{
						foreach (LanguageInfo language in LanguageInfos)
						{
							neutralCultures.Add(new SpecialCulture(language.Language));

							foreach (string region in language.GetRegions())
							{
								regionalCultures.Add(new SpecialCulture(language.LCID, language.Language, region));
							}
						}
						neutralCultures.Sort(Comparison);
						regionalCultures.Sort(Comparison);

						specialCultures.AddRange(neutralCultures);
						specialCultures.AddRange(regionalCultures);
					}
					break;
			}

			return specialCultures.ToArray();
		}

		/// <summary>
		/// Converts the string representation of a culture name to its
		/// <see cref="SpecialCulture"/> equivalent. A return value indicates whether the
		/// operation succeeded.
		/// </summary>
		/// <param name="value">A string that contains a culture name to convert.</param>
		/// <param name="result">
		/// When this method returns, contains the <see cref="SpecialCulture"/> equivalent to
		/// the culture name contained in <paramref name="value"/> if the conversion succeeded,
		/// or null if the conversion failed. The conversion will not succeed if the
		/// <paramref name="value"/> parameter is null, or does not represent a valid, supported
		/// culture, or if <paramref name="value"/> is an empty string. This parameter is passed
		/// uninitialized.
		/// </param>
		/// <returns>
		/// true if the <paramref name="value"/> parameter was converted successfully; otherwise,
		/// false.
		/// </returns>
		public static bool TryParse(string value, out SpecialCulture result)
		{
			result = null;

			bool done = false;
			if (value != null)
			{
				Match match = Pattern.Match(value);
				// The match only checks the shape of the name. Support is then decided by the
				// lookups below, and the neutral lookup is tried first.
				if (match.Success)
				{
					LanguageInfo language = null;
					if (NeutralCultures.ContainsKey(value))
					{
						language = NeutralCultures[value];

						result = new SpecialCulture(language.LCID, language.Language);
						done = true;
					}
					else if (RegionalCultures.ContainsKey(value))
					{
						language = RegionalCultures[value];

						// The region is taken exactly as the caller typed it, so its letter case
						// may differ from the resource file.
						result = new SpecialCulture(language.LCID, language.Language, match.Groups["region"].Value);
						done = true;
					}
				}
			}

			return done;
		}

		/// <summary>
		/// Converts the string representation of a culture name to its <see cref="SpecialCulture"/> equivalent.
		/// </summary>
		/// <param name="value">A <see cref="CultureInfo.Name"/>, such as 'en-US'.</param>
		/// <returns>
		/// Returns a <see cref="SpecialCulture"/>.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="ArgumentException">
		/// <paramref name="value"/> does not represent a valid supported culture.
		/// </exception>
		/// <exception cref="FormatException">
		/// <paramref name="value"/> is not a valid name in the format "&lt;languagecode2&gt;" or "&lt;regioncode3&gt;-&lt;languagecode2&gt;".
		/// </exception>
		public static SpecialCulture Parse(string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			SpecialCulture result = null;

			Match match = Pattern.Match(value);
			if ((match.Success == false))
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "The value '{0}' doesn't represent a valid special culture.", value));
			}

			// Both lookups run before the exception below, so an unsupported but well-formed name
			// raises ArgumentException, while a badly formed one raises FormatException.
			bool isNeutral = NeutralCultures.ContainsKey(value);
			bool isRegional = RegionalCultures.ContainsKey(value);

			if (isNeutral == false && isRegional == false)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The special culture '{0}' is not supported.", value));
			}

			LanguageInfo language = null;
			if (isNeutral)
			{
				language = NeutralCultures[value];

				result = new SpecialCulture(language.LCID, language.Language);
			}
			else if (isRegional)
			{
				language = RegionalCultures[value];

				result = new SpecialCulture(language.LCID, language.Language, match.Groups["region"].Value);
			}

			return result;
		}

		/// <summary>
		/// Gets a specific <see cref="SpecialCulture"/> for a <see cref="CultureInfo"/>.
		/// </summary>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		public static SpecialCulture GetSpecialCulture(CultureInfo culture)
		{
			return GetSpecialCulture(culture, false);
		}

		/// <summary>
		/// Gets a specific <see cref="SpecialCulture"/> for a <see cref="CultureInfo"/>.
		/// </summary>
		/// <param name="culture">The culture.</param>
		/// <param name="regional"/>
		/// <returns></returns>
		public static SpecialCulture GetSpecialCulture(CultureInfo culture, bool regional)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			return GetSpecialCulture(culture.LCID, regional);
		}

		/// <summary>
		/// Gets a specific <see cref="SpecialCulture"/> for a <see cref="CultureInfo.LCID"/>.
		/// </summary>
		/// <param name="localeId">The locale id.</param>
		/// <returns></returns>
		public static SpecialCulture GetSpecialCulture(int localeId)
		{
			return GetSpecialCulture(localeId, false);
		}

		/// <summary>
		/// Gets a specific <see cref="SpecialCulture"/> for a <see cref="CultureInfo.LCID"/>.
		/// </summary>
		/// <param name="localeId">The locale id.</param>
		/// <param name="regional"/>
		/// <returns></returns>
		public static SpecialCulture GetSpecialCulture(int localeId, bool regional)
		{
			SpecialCulture culture = null;

			// search
			if (regional)
			{
				foreach (KeyValuePair<string, LanguageInfo> kvp in RegionalCultures)
				{
					if (kvp.Value.LCID == localeId)
					{
						// Matches the first regional entry with this LCID and always uses that
						// language's first listed region. That may not be the region whose key was
						// found. Dictionary order is not guaranteed.
						culture = new SpecialCulture(localeId, kvp.Value.Language, kvp.Value.GetRegions()[0]);
						break;
					}
				}
			}
			else
			{
				foreach (KeyValuePair<string, LanguageInfo> kvp in NeutralCultures)
				{
					if (kvp.Value.LCID == localeId)
					{
						culture = new SpecialCulture(localeId, kvp.Value.Language);
						break;
					}
				}
			}

			if (culture == null)
			{
				// Thrown when no supported culture carries this LCID, for either the regional or
				// the neutral search.
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The special culture '{0}' is not supported.", localeId.ToString(CultureInfo.InvariantCulture)));
			}

			return culture;
		}

		/// <summary>
		/// Wrapper method for <see cref="Parse(string)"/>.
		/// </summary>
		/// <param name="name">A <see cref="CultureInfo.Name"/>, such as 'en-US'.</param>
		/// <returns></returns>
		public static SpecialCulture GetSpecialCulture(string name)
		{
			return Parse(name);
		}

		/// <summary>
		/// Gets a specific <see cref="SpecialCulture"/>.
		/// </summary>
		/// <param name="regionName">Name of the region.</param>
		/// <param name="languageName">Name of the language.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentException">The <see cref="SpecialCulture"/> was not supported.</exception>
		public static SpecialCulture GetSpecialCulture(string regionName, string languageName)
		{
			SpecialCulture culture = null;

			string name = GetCultureName(regionName, languageName);

			LanguageInfo language = null;
			// The regional lookup comes first. With an empty region, the name is just the
			// language, so only the neutral lookup can match.
			if (RegionalCultures.TryGetValue(name, out language))
			{
				// The name parts are kept as passed in, not as stored in the resource data.
				culture = new SpecialCulture(language.LCID, languageName, regionName);
			}
			else if (NeutralCultures.TryGetValue(name, out language))
			{
				culture = new SpecialCulture(language.LCID, languageName);
			}

			if (culture == null)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The special culture '{0}' is not supported.", name));
			}

			return culture;
		}

		/// <summary>
		/// Determines whether the specified <see cref="CultureInfo.LCID"/> value is supported.
		/// </summary>
		/// <param name="localeId">The locale id.</param>
		/// <returns>
		/// 	<c>true</c> if the specified name is supported; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsSpecialCulture(int localeId)
		{
			bool supported = false;

			// Only the LCID is compared, so it matches the first language with that ID.
			foreach (LanguageInfo language in LanguageInfos)
			{
				if (language.LCID == localeId)
				{
					supported = true;
					break;
				}
			}

			return supported;
		}

		/// <summary>
		/// Determines whether the specified name is supported.
		/// </summary>
		/// <param name="name">A <see cref="CultureInfo.Name"/>, such as 'en-US'.</param>
		/// <returns>
		/// 	<c>true</c> if the specified name is supported; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsSpecialCulture(string name)
		{
			// search
			return (NeutralCultures.ContainsKey(name) || RegionalCultures.ContainsKey(name));
		}

		/// <summary>
		/// Determines whether the specified region name and language name is supported.
		/// </summary>
		/// <param name="regionName">Name of the region.</param>
		/// <param name="languageName">Name of the language.</param>
		/// <returns>
		/// 	<c>true</c> if the specified region name and language name is supported; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsSpecialCulture(string regionName, string languageName)
		{
			return IsSpecialCulture(GetCultureName(regionName, languageName));
		}

		/// <summary>
		/// Determines whether the specified <see cref="CultureInfo"/> is supported.
		/// </summary>
		/// <param name="culture">The <see cref="CultureInfo"/>.</param>
		/// <returns>
		/// 	<c>true</c> if the <see cref="CultureInfo"/> is supported; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="culture"/> is null.</exception>
		public static bool IsSpecialCulture(CultureInfo culture)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			return IsSpecialCulture(culture.LCID);
		}

		/// <summary>
		/// Gets the supported regions for a <see cref="CultureInfo.LCID"/>.
		/// </summary>
		/// <param name="localeId">The locale id.</param>
		/// <returns>Returns an array of supported regions.</returns>
		public static string[] GetSupportedRegions(int localeId)
		{
			List<string> regions = new List<string>();

			// search
			foreach (LanguageInfo language in LanguageInfos)
			{
				if (language.LCID == localeId)
				{
					regions.AddRange(language.GetRegions());
					// Only the first language with this LCID is used. Another entry with the same
					// LCID adds no regions.
					break;
				}
			}

			return regions.ToArray();
		}

		/// <summary>
		/// Gets the supported regions of a <see cref="CultureInfo.Name"/>.
		/// </summary>
		/// <param name="name">A <see cref="CultureInfo.Name"/>, such as 'en-US'.</param>
		/// <returns>Returns an array of supported regions.</returns>
		public static string[] GetSupportedRegions(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			string[] regions = new string[0];

			LanguageInfo language = null;
			// A regional name, such as "DEU-de", returns every region of its language, not just
			// the one named.
			if (NeutralCultures.TryGetValue(name, out language) == false)
			{
				RegionalCultures.TryGetValue(name, out language);
			}

			if (language != null)
			{
				regions = GetSupportedRegions(language.LCID);
			}

			return regions;
		}

		/// <summary>
		/// Gets the supported regions of a <see cref="CultureInfo"/>.
		/// </summary>
		/// <param name="culture">The <see cref="CultureInfo"/>.</param>
		/// <returns>Returns an array of supported regions.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="culture"/> is null.</exception>
		public static string[] GetSupportedRegions(CultureInfo culture)
		{
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			return GetSupportedRegions(culture.LCID);
		}

		private static string GetCultureName(string regionName, string languageName)
		{
			if (regionName == null)
			{
				throw new ArgumentNullException("regionName");
			}
			if (languageName == null)
			{
				throw new ArgumentNullException("languageName");
			}

			// Region and language must not be null. An empty region gives just the language, so
			// ("", "de") yields "de" and ("DEU", "de") yields "DEU-de".
			StringBuilder name = new StringBuilder(regionName.Length + languageName.Length + 1);
			if (string.IsNullOrEmpty(regionName) == false)
			{
				name.Append(regionName);
				name.Append("-");
			}
			name.Append(languageName);

			return name.ToString();
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(SpecialCulture left, SpecialCulture right)
		{
			bool equal = false;

			// Equal when both refer to the same object, which includes both null. Otherwise this
			// falls back to CultureInfo equality, so two instances that differ only in RegionName
			// compare equal.
			if ((object)left != (object)right)
			{
				if ((object)left != null)
				{
					equal = left.Equals(right);
				}
			}
			else
			{
				equal = true;
			}

			return equal;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator !=(SpecialCulture left, SpecialCulture right)
		{
			return !(left == right);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SpecialCulture"/> class which represents a neutral culture.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		public SpecialCulture(string languageName)
			: this(languageName, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SpecialCulture"/> class.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="regionName">Name of the region.</param>
		public SpecialCulture(string languageName, string regionName)
			: base(languageName)
		{
			Initialize(languageName, regionName);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SpecialCulture"/> class which represents a neutral culture.
		/// </summary>
		/// <param name="localeID">The locale ID.</param>
		/// <param name="languageName">Name of the language.</param>
		public SpecialCulture(int localeID, string languageName)
			: this(localeID, languageName, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SpecialCulture"/> class.
		/// </summary>
		/// <param name="localeID">The locale ID.</param>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="regionName">Name of the region.</param>
		public SpecialCulture(int localeID, string languageName, string regionName)
			: base(localeID, false)
		{
			Initialize(languageName, regionName);
		}

		private void Initialize(string languageName, string regionName)
		{
			this.RegionName = regionName;
			this.LanguageName = languageName;

			string neutralCultureName = string.Empty;
			// The language name must not be null, since a dictionary lookup with a null key
			// throws. Languages without a mapping keep their plain code as NeutralName.
			if (NeutralNames.TryGetValue(languageName, out neutralCultureName))
			{
				NeutralName = neutralCultureName;
			}
			else
			{
				NeutralName = languageName;
			}
		}

		/// <summary>
		/// Gets the name of the neutral culture.
		/// </summary>
		/// <value>The name of the neutral culture.</value>
		public string NeutralName
		{
			get { return m_NeutralName; }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_NeutralName = value;
			}
		}

		/// <summary>
		/// Gets the name of the region.
		/// </summary>
		/// <value>The name of the region.</value>
		public string RegionName
		{
			get { return m_RegionName; }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_RegionName = value;
			}
		}

		/// <summary>
		/// Gets the name of the language.
		/// </summary>
		/// <value>The name of the language.</value>
		public string LanguageName
		{
			get { return m_LanguageName; }
			private set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				m_LanguageName = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="SpecialCulture"/> is a regional culture.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is regional; otherwise, <c>false</c>.
		/// </value>
		public bool IsRegional
		{
			// Neutral cultures hold an empty region name, never null, because the setter rejects
			// null.
			get { return string.IsNullOrEmpty(RegionName) == false; }
		}

		#region IEquatable<SpecialCulture> Members

		/// <summary>
		/// Returns a hash code for the current object.
		/// </summary>
		/// <returns>
		/// The hash code for the current object.
		/// </returns>
		public override int GetHashCode()
		{
			// Uses the base CultureInfo hash, which matches the base equality used by Equals.
			return base.GetHashCode();
		}

		/// <summary>
		/// Indicates whether this instance and a specified object are equal.
		/// </summary>
		/// <param name="value">Another object to compare to.</param>
		/// <returns>
		/// 	<see langword="true"/> if <paramref name="value"/> and this instance are the same type and represent the same value; otherwise, <see langword="false"/>.
		/// </returns>
		public override bool Equals(object value)
		{
			return base.Equals(value);
		}

		/// <summary>
		/// Returns a value indicating whether the current instance is equal to another key.
		/// </summary>
		/// <param name="other">An instance to compare with the current instance.</param>
		/// <returns>
		/// <see langword="true"/> if the other parameter is equal to the current instance; otherwise, <see langword="false"/>.
		/// </returns>
		public bool Equals(SpecialCulture other)
		{
			return base.Equals(other);
		}

		#endregion

		/// <summary>
		/// Returns the culture name of this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"></see> containing the region and language name.
		/// </returns>
		public override string ToString()
		{
			// This gives "REGION-language", such as "DEU-de", not CultureInfo.Name. Pattern and
			// the lookup keys expect this form.
			return GetCultureName(RegionName, LanguageName);
		}
	}
}
