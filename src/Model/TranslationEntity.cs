/*
 * Looks up translated text by id. It recursively expands "$$id$$" references and removes "/-"
 * markers, then fills "##" placeholders either with a number or with named values from a
 * dictionary. Both placeholder overloads call GetText(id) first, so nested references are already
 * resolved before substitution.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ELVABEX.MVCS.Model
{
	public class TranslationEntity : Entity
	{
		#region Const

		public const string TypeName = "translation";

		const string ReplaceSeparator = "$$";

		#endregion

		#region Con / Destructors

		/// <summary>
		/// The Id is fixed to "translation" whatever the dictionary holds.
		/// </summary>
		public TranslationEntity(IDictionary<string, object> dict) : base(TypeName, dict) { Id = TypeName; }
		
		#endregion

		#region Public

		/// <summary>
		/// An unknown id comes back unchanged as the text. For example, if "a" is "Hi $$b$$" and
		/// "b" is "you", GetText("a") gives "Hi you".
		/// </summary>
		public string GetText(string id)
		{
			if (!ContainsKey(id))
				return id;
			
			string text = this[id].ToString();
			text = ResolveNestedIds(text);
			
			return text.Replace("/-", string.Empty);
		}

		string ResolveNestedIds(string txt)
		{
			MatchCollection matchCollection = Regex.Matches(txt, "\\$\\$(.*?)\\$\\$");
			foreach (var match in matchCollection)
			{
				string wholeMatch = match.ToString().Trim();
				// Strips the two-character "$$" from each end to get the inner id.
				string actualMatch = wholeMatch.Substring(2, wholeMatch.Length - 4);
				txt = txt.Replace(wholeMatch, GetText(actualMatch));
			}
			return txt;
		}

		/// <summary>
		/// Keeps the text before the first "##" and drops the text up to the next "##". It inserts
		/// the value there and appends the rest unchanged. For example, "Won ##n## games" with 3
		/// gives "Won 3 games". With only one "##", just the text before it remains.
		/// </summary>
		public string GetText(string id, int value)
		{
			string txt = GetText(id);
			string rstText = string.Empty;
			bool useFirstPart = false;

			for (int i = 0; i < txt.Length; i++)
			{
				if (txt.Length > (i + 1) && txt[i] == '#' && txt[i + 1] == '#')
				{
					i++;
					if (useFirstPart)
					{
						rstText += value + txt.Substring(i + 1);
						break;
					}
					useFirstPart = true;
				}
				else
				{
					if (!useFirstPart)
						rstText += txt[i];
				}
			}

			return rstText;
		}

		/// <summary>
		/// Each "##name##" is replaced by d["name"]; a missing key inserts the bare name. Values
		/// containing "$$" get their nested ids resolved. For example, "Hi ##user##" with user=Ann
		/// gives "Hi Ann". An unclosed placeholder is appended at the end without its "##".
		/// </summary>
		public string GetText(string id, Dictionary<string, object> d)
		{
			string txt = GetText(id);
			string rstText = string.Empty;
			bool useFirstPart = false;
			string wildcard = string.Empty;

			for (int i = 0; i < txt.Length; i++)
			{
				if (txt.Length > (i + 1) && txt[i] == '#' && txt[i + 1] == '#')
				{
					i++;
					if (useFirstPart)
					{
						useFirstPart = false;

						if (d.ContainsKey(wildcard))
						{
							var wildcardValue = d[wildcard].ToString();
							if (wildcardValue.Contains(ReplaceSeparator))
								wildcardValue = ResolveNestedIds(wildcardValue);
							rstText += wildcardValue;
						}
						else
							rstText += wildcard;

						wildcard = string.Empty;
					}
					else
					{
						useFirstPart = true;
					}
				}
				else
				{
					if (useFirstPart)
					{
						wildcard += txt[i];
					}
					else
					{
						rstText += txt[i];
					}
				}
			}

			return rstText + wildcard;
		}

		#endregion

	}
}
