using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Obrotro.PasswordManager.UI.PRE
{
    /// <summary>
    /// Checks a password against a policy's rules and generates passwords that keep them. The
    /// rules are added one by one (length, repetition, adjacent duplicates, character sets,
    /// exclusion list, user name substrings); ValidatePassword throws a
    /// PasswordRuleEngineLocalizedException carrying the text registered for the first broken
    /// rule's error code, and GeneratePassword returns a random password that passes
    /// ValidatePassword. Arguments that no password could ever meet throw
    /// PasswordRuleEngineFatalErrorException.
    /// </summary>
    internal class PasswordRuleEngine
    {
        #region Public Constants

        /// <summary>
        /// Position marker for the first character of a password (in the position lists of
        /// AddRuleCharacterSet).
        /// </summary>
        public const uint IndexBegin = 0;

        /// <summary>
        /// Position marker for the last character of a password.
        /// </summary>
        public const uint IndexEnd = uint.MaxValue;

        /// <summary>
        /// Fatal fault: a rule's arguments can be met by no password (minimum above maximum, a
        /// limit of 0, a missing argument, an unknown position marker) or no length rule was
        /// added before GeneratePassword.
        /// </summary>
        public const int FatalInvalidRule = 1;

        /// <summary>
        /// Fatal fault: AddRuleCharacterSet with a set id the engine does not know.
        /// </summary>
        public const int FatalUnknownCharacterSet = 2;

        /// <summary>
        /// Fatal fault: the same character set was added twice.
        /// </summary>
        public const int FatalDuplicateCharacterSet = 3;

        #endregion

        #region Private Constants

        // Character set ids, as the policy pages pass them.
        private const int SetNumeric = 2;
        private const int SetSpecial = 3;
        private const int SetLowercase = 5;
        private const int SetUppercase = 6;

        // Error codes of broken rules; the callers register a text for each.
        private const int ErrGenerator = 1001;
        private const int ErrInvalidLength = 1002;
        private const int ErrConsecutiveChars = 1003;
        private const int ErrMaximumRpt = 1004;
        private const int ErrNumericNotAllowed = 1005;
        private const int ErrNumericInvalidCount = 1006;
        private const int ErrScharsInvalidCount = 1007;
        private const int ErrSCharsNoBegin = 1008;
        private const int ErrScharsNoEnd = 1009;
        private const int ErrNumericNoBegin = 1010;
        private const int ErrNumericNoEnd = 1011;
        private const int ErrAlphaNotAllowed = 1012;
        private const int ErrAlphaUpperNotAllowed = 1013;
        private const int ErrAlphaLowerNotAllowed = 1014;
        private const int ErrInvalidChar = 1015;
        private const int ErrAlphaOnly = 1016;
        private const int ErrNumericOnly = 1017;
        private const int ErrAlphaNumericOnly = 1018;
        private const int ErrCharNotAllowed = 1019;
        private const int ErrExclusionList = 1020;
        private const int ErrSubstringExclusion = 1021;
        private const int ErrAlphaUpperInvalidCount = 1022;
        private const int ErrAlphaUpperNoBegin = 1023;
        private const int ErrAlphaUpperNoEnd = 1024;
        private const int ErrAlphaLowerInvalidCount = 1025;
        private const int ErrAlphaLowerNoBegin = 1026;
        private const int ErrAlphaLowerNoEnd = 1027;
        private const int ErrUnspecified = 1028;
        private const int ErrConsecutiveCharsNotAllowed = 1029;

        /// <summary>
        /// How many random passwords GeneratePassword tries before it gives up with ErrGenerator.
        /// </summary>
        private const int MaxGenerationAttempts = 500;

        #endregion

        #region Private Fields

        private Hashtable m_errorTexts = new Hashtable();
        private string m_unspecifiedErrorText = null;

        private bool m_hasLengthRule = false;
        private uint m_minLength = 0;
        private uint m_maxLength = 0;

        private bool m_hasRepetitionLimit = false;
        private uint m_repetitionLimit = 0;

        private bool m_hasAdjacentDuplicateLimit = false;
        private uint m_adjacentDuplicateLimit = 0;

        private ArrayList m_characterSets = new ArrayList();
        private ArrayList m_exclusionLists = new ArrayList();
        private ArrayList m_substringExclusions = new ArrayList();

        private RandomNumberGenerator m_random = RandomNumberGenerator.Create();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an engine with no rules: every password is accepted until rules are added.
        /// </summary>
        public PasswordRuleEngine()
        {
        }

        #endregion

        #region Error texts

        /// <summary>
        /// The text used for an error code that has no text of its own.
        /// </summary>
        public void AddUnspecifiedErrorText(string text)
        {
            m_unspecifiedErrorText = text;
        }

        /// <summary>
        /// The text carried by the exception thrown when the rule with this error code is broken.
        /// </summary>
        public void AddErrorText(int errorCode, string text)
        {
            m_errorTexts[errorCode] = text;
        }

        #endregion

        #region Rules

        /// <summary>
        /// The password has at least min and at most max characters.
        /// </summary>
        public void AddRuleMinMax(uint min, uint max)
        {
            if (max == 0 || min > max)
            {
                throw new PasswordRuleEngineFatalErrorException(FatalInvalidRule,
                    string.Format("Invalid length rule: minimum {0}, maximum {1}.", min, max));
            }
            m_hasLengthRule = true;
            m_minLength = min;
            m_maxLength = max;
        }

        /// <summary>
        /// No character occurs more than limit times in the password.
        /// </summary>
        public void AddRuleRepetitionLimit(uint limit)
        {
            if (limit == 0)
            {
                throw new PasswordRuleEngineFatalErrorException(FatalInvalidRule, "Invalid repetition limit: 0.");
            }
            m_hasRepetitionLimit = true;
            m_repetitionLimit = limit;
        }

        /// <summary>
        /// A character is directly followed by itself at most limit times: 0 allows no "aa",
        /// 1 allows "aa" but not "aaa", and so on.
        /// </summary>
        public void AddRuleAdjacentDuplicateLimit(uint limit)
        {
            m_hasAdjacentDuplicateLimit = true;
            m_adjacentDuplicateLimit = limit;
        }

        /// <summary>
        /// A character set of the password. When allowed is true, the password holds between min
        /// and max of its characters; when false, none of them. A character in none of the added
        /// sets is refused (once any set has been added). A set's characters may not stand at the
        /// positions of excludedPositions and must stand at those of requiredPositions (each
        /// entry IndexBegin or IndexEnd).
        /// </summary>
        /// <param name="setId">2 digits, 3 special characters, 5 lowercase, 6 uppercase letters</param>
        /// <param name="characters">the characters of the set</param>
        /// <param name="allowed">whether the set's characters may be used at all</param>
        /// <param name="min">the least number of the set's characters</param>
        /// <param name="max">the most number of the set's characters</param>
        /// <param name="excludedPositions">positions where the set's characters may not stand</param>
        /// <param name="requiredPositions">positions where one of the set's characters must stand</param>
        public void AddRuleCharacterSet(int setId, string characters, bool allowed, uint min, uint max,
            uint[] excludedPositions, uint[] requiredPositions)
        {
            if (setId != SetNumeric && setId != SetSpecial && setId != SetLowercase && setId != SetUppercase)
            {
                throw new PasswordRuleEngineFatalErrorException(FatalUnknownCharacterSet,
                    string.Format("Unknown character set {0}.", setId));
            }
            if (FindSetById(setId) != null)
            {
                throw new PasswordRuleEngineFatalErrorException(FatalDuplicateCharacterSet,
                    string.Format("Character set {0} was added twice.", setId));
            }
            if (characters == null || excludedPositions == null || requiredPositions == null || (allowed && min > max))
            {
                throw new PasswordRuleEngineFatalErrorException(FatalInvalidRule,
                    string.Format("Invalid rule for character set {0}.", setId));
            }
            CharacterSetRule rule = new CharacterSetRule();
            rule.SetId = setId;
            rule.Characters = characters;
            rule.Allowed = allowed;
            rule.Min = min;
            rule.Max = max;
            rule.NoBegin = HasPosition(excludedPositions, IndexBegin);
            rule.NoEnd = HasPosition(excludedPositions, IndexEnd);
            rule.MustBegin = HasPosition(requiredPositions, IndexBegin);
            rule.MustEnd = HasPosition(requiredPositions, IndexEnd);
            m_characterSets.Add(rule);
        }

        /// <summary>
        /// The password contains none of the patterns (empty patterns are ignored).
        /// </summary>
        /// <param name="patterns">the excluded substrings</param>
        /// <param name="caseSensitive">false: "Secret" also excludes "SECRET"</param>
        public void AddRuleExclusionList(string[] patterns, bool caseSensitive)
        {
            if (patterns == null)
            {
                throw new PasswordRuleEngineFatalErrorException(FatalInvalidRule, "No exclusion list.");
            }
            ExclusionRule rule = new ExclusionRule();
            rule.Patterns = (string[])patterns.Clone();
            rule.CaseSensitive = caseSensitive;
            m_exclusionLists.Add(rule);
        }

        /// <summary>
        /// The password contains no run of size characters of the user name; size uint.MaxValue
        /// (or one at least the name's length) excludes the whole name only.
        /// </summary>
        /// <param name="userName">the user name</param>
        /// <param name="size">the length of the excluded fragments of the name</param>
        /// <param name="caseSensitive">false: "Bob" also excludes "bOB"</param>
        public void AddRuleSubstringExclusion(string userName, uint size, bool caseSensitive)
        {
            if (userName == null || size == 0)
            {
                throw new PasswordRuleEngineFatalErrorException(FatalInvalidRule, "Invalid user name exclusion.");
            }
            ArrayList fragments = new ArrayList();
            if (size >= (uint)userName.Length)
            {
                fragments.Add(userName);
            }
            else
            {
                for (int i = 0; i + (int)size <= userName.Length; i++)
                {
                    fragments.Add(userName.Substring(i, (int)size));
                }
            }
            ExclusionRule rule = new ExclusionRule();
            rule.Patterns = (string[])fragments.ToArray(typeof(string));
            rule.CaseSensitive = caseSensitive;
            m_substringExclusions.Add(rule);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Returns when the password keeps every rule; otherwise throws a
        /// PasswordRuleEngineLocalizedException with the text of the first broken rule.
        /// </summary>
        public void ValidatePassword(string password)
        {
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }
            int length = password.Length;

            // Length
            if (m_hasLengthRule && (length < m_minLength || length > m_maxLength))
            {
                ThrowBrokenRule(ErrInvalidLength);
            }

            // Characters: each belongs to a set that is allowed and may stand where it stands
            Hashtable setCounts = new Hashtable();
            for (int i = 0; i < length; i++)
            {
                char c = password[i];
                if (Char.IsControl(c))
                {
                    ThrowBrokenRule(ErrInvalidChar);
                }
                if (m_characterSets.Count == 0)
                {
                    continue;
                }
                CharacterSetRule rule = FindSetOfChar(c);
                if (rule == null)
                {
                    ThrowBrokenRule(GetOutsideSetsError());
                }
                if (!rule.Allowed)
                {
                    ThrowBrokenRule(GetNotAllowedError(rule.SetId));
                }
                if (i == 0 && rule.NoBegin)
                {
                    ThrowBrokenRule(GetNoBeginError(rule.SetId));
                }
                if (i == length - 1 && rule.NoEnd)
                {
                    ThrowBrokenRule(GetNoEndError(rule.SetId));
                }
                setCounts[rule.SetId] = (setCounts.Contains(rule.SetId) ? (int)setCounts[rule.SetId] : 0) + 1;
            }

            // Sets that must stand first or last, and the count of each allowed set
            foreach (CharacterSetRule rule in m_characterSets)
            {
                if ((rule.MustBegin && (length == 0 || FindSetOfChar(password[0]) != rule)) ||
                    (rule.MustEnd && (length == 0 || FindSetOfChar(password[length - 1]) != rule)))
                {
                    ThrowBrokenRule(ErrUnspecified);
                }
                if (rule.Allowed)
                {
                    int count = setCounts.Contains(rule.SetId) ? (int)setCounts[rule.SetId] : 0;
                    if (count < rule.Min || count > rule.Max)
                    {
                        ThrowBrokenRule(GetCountError(rule.SetId));
                    }
                }
            }

            // Repetition of one character anywhere in the password
            if (m_hasRepetitionLimit)
            {
                Hashtable charCounts = new Hashtable();
                foreach (char c in password)
                {
                    int count = (charCounts.Contains(c) ? (int)charCounts[c] : 0) + 1;
                    if (count > m_repetitionLimit)
                    {
                        ThrowBrokenRule(ErrMaximumRpt);
                    }
                    charCounts[c] = count;
                }
            }

            // Adjacent duplicates
            if (m_hasAdjacentDuplicateLimit)
            {
                uint duplicates = 0;
                for (int i = 1; i < length; i++)
                {
                    duplicates = (password[i] == password[i - 1]) ? duplicates + 1 : 0;
                    if (duplicates > m_adjacentDuplicateLimit)
                    {
                        ThrowBrokenRule(m_adjacentDuplicateLimit == 0 ? ErrConsecutiveCharsNotAllowed : ErrConsecutiveChars);
                    }
                }
            }

            // Exclusion list and user name fragments
            foreach (ExclusionRule rule in m_exclusionLists)
            {
                if (rule.IsContainedIn(password))
                {
                    ThrowBrokenRule(ErrExclusionList);
                }
            }
            foreach (ExclusionRule rule in m_substringExclusions)
            {
                if (rule.IsContainedIn(password))
                {
                    ThrowBrokenRule(ErrSubstringExclusion);
                }
            }
        }

        #endregion

        #region Generation

        /// <summary>
        /// Returns a random password that keeps every rule. Throws a
        /// PasswordRuleEngineLocalizedException (ErrGenerator) when the rules leave no such
        /// password or none was found.
        /// </summary>
        public string GeneratePassword()
        {
            if (!m_hasLengthRule)
            {
                throw new PasswordRuleEngineFatalErrorException(FatalInvalidRule, "No length rule to generate a password.");
            }

            // The sets that can supply characters, with the most of each that the repetition
            // limit leaves.
            ArrayList sets = new ArrayList();
            ArrayList setMax = new ArrayList();
            long sumMin = 0;
            long sumMax = 0;
            foreach (CharacterSetRule rule in m_characterSets)
            {
                if (!rule.Allowed || rule.Characters.Length == 0)
                {
                    continue;
                }
                long capacity = m_hasRepetitionLimit ? (long)rule.Characters.Length * m_repetitionLimit : long.MaxValue;
                long max = Math.Min((long)rule.Max, capacity);
                if (rule.Min > max)
                {
                    ThrowBrokenRule(ErrGenerator);
                }
                sets.Add(rule);
                setMax.Add(max);
                sumMin += rule.Min;
                sumMax += max;
            }
            if (sets.Count == 0)
            {
                ThrowBrokenRule(ErrGenerator);
            }
            long lowest = Math.Max((long)m_minLength, Math.Max(sumMin, 1));
            long highest = Math.Min((long)m_maxLength, sumMax);
            if (lowest > highest)
            {
                ThrowBrokenRule(ErrGenerator);
            }

            for (int attempt = 0; attempt < MaxGenerationAttempts; attempt++)
            {
                string password = TryGenerate(sets, setMax, (int)lowest + NextInt((int)(highest - lowest) + 1));
                if (password == null)
                {
                    continue;
                }
                try
                {
                    ValidatePassword(password);
                    return password;
                }
                catch (PasswordRuleEngineLocalizedException)
                {
                    // an excluded word or name fragment came out: try again
                }
            }
            ThrowBrokenRule(ErrGenerator);
            return null;
        }

        /// <summary>
        /// One random try at a password of the given length: shares the length out among the
        /// sets within their bounds, places the sets where they may stand, then picks the
        /// characters within the repetition and adjacent duplicate limits. Returns null when a
        /// step finds no way on.
        /// </summary>
        private string TryGenerate(ArrayList sets, ArrayList setMax, int length)
        {
            // How many characters of each set
            int[] counts = new int[sets.Count];
            int remaining = length;
            for (int s = 0; s < sets.Count; s++)
            {
                counts[s] = (int)((CharacterSetRule)sets[s]).Min;
                remaining -= counts[s];
            }
            while (remaining > 0)
            {
                // Sets with room left, weighted by the size of their alphabet
                int totalWeight = 0;
                for (int s = 0; s < sets.Count; s++)
                {
                    if (counts[s] < (long)setMax[s])
                    {
                        totalWeight += ((CharacterSetRule)sets[s]).Characters.Length;
                    }
                }
                if (totalWeight == 0)
                {
                    return null;
                }
                int pick = NextInt(totalWeight);
                for (int s = 0; s < sets.Count; s++)
                {
                    if (counts[s] < (long)setMax[s])
                    {
                        pick -= ((CharacterSetRule)sets[s]).Characters.Length;
                        if (pick < 0)
                        {
                            counts[s]++;
                            break;
                        }
                    }
                }
                remaining--;
            }

            // Which set stands where: shuffle, then swap sets away from the positions they may
            // not take.
            CharacterSetRule[] places = new CharacterSetRule[length];
            int p = 0;
            for (int s = 0; s < sets.Count; s++)
            {
                for (int n = 0; n < counts[s]; n++)
                {
                    places[p++] = (CharacterSetRule)sets[s];
                }
            }
            for (int i = length - 1; i > 0; i--)
            {
                int j = NextInt(i + 1);
                CharacterSetRule swap = places[i];
                places[i] = places[j];
                places[j] = swap;
            }
            for (int i = 0; i < length; i++)
            {
                if (MayStand(places[i], i, length))
                {
                    continue;
                }
                int found = -1;
                int start = NextInt(length);
                for (int k = 0; k < length && found < 0; k++)
                {
                    int j = (start + k) % length;
                    if (MayStand(places[j], i, length) && MayStand(places[i], j, length))
                    {
                        found = j;
                    }
                }
                if (found < 0)
                {
                    return null;
                }
                CharacterSetRule swap = places[i];
                places[i] = places[found];
                places[found] = swap;
            }

            // The characters
            StringBuilder password = new StringBuilder(length);
            Hashtable charCounts = new Hashtable();
            uint duplicates = 0;
            for (int i = 0; i < length; i++)
            {
                string alphabet = places[i].Characters;
                ArrayList candidates = new ArrayList(alphabet.Length);
                foreach (char c in alphabet)
                {
                    int used = charCounts.Contains(c) ? (int)charCounts[c] : 0;
                    if (m_hasRepetitionLimit && used >= m_repetitionLimit)
                    {
                        continue;
                    }
                    if (m_hasAdjacentDuplicateLimit && i > 0 && password[i - 1] == c && duplicates >= m_adjacentDuplicateLimit)
                    {
                        continue;
                    }
                    if (FindSetOfChar(c) != places[i])
                    {
                        // the character counts for another set
                        continue;
                    }
                    candidates.Add(c);
                }
                if (candidates.Count == 0)
                {
                    return null;
                }
                char chosen = (char)candidates[NextInt(candidates.Count)];
                duplicates = (i > 0 && password[i - 1] == chosen) ? duplicates + 1 : 0;
                charCounts[chosen] = (charCounts.Contains(chosen) ? (int)charCounts[chosen] : 0) + 1;
                password.Append(chosen);
            }
            return password.ToString();
        }

        /// <summary>
        /// Whether a character of the set may stand at the position of a password of the given
        /// length.
        /// </summary>
        private bool MayStand(CharacterSetRule rule, int position, int length)
        {
            if (position == 0 && rule.NoBegin)
            {
                return false;
            }
            if (position == length - 1 && rule.NoEnd)
            {
                return false;
            }
            foreach (CharacterSetRule other in m_characterSets)
            {
                if (other != rule && ((position == 0 && other.MustBegin) || (position == length - 1 && other.MustEnd)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A uniform random number from 0 to bound - 1.
        /// </summary>
        private int NextInt(int bound)
        {
            if (bound <= 1)
            {
                return 0;
            }
            byte[] bytes = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)bound);
            uint value;
            do
            {
                m_random.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            }
            while (value >= limit);
            return (int)(value % (uint)bound);
        }

        #endregion

        #region Private helpers

        private static bool HasPosition(uint[] positions, uint marker)
        {
            foreach (uint position in positions)
            {
                if (position != IndexBegin && position != IndexEnd)
                {
                    throw new PasswordRuleEngineFatalErrorException(FatalInvalidRule,
                        string.Format("Unknown position {0}.", position));
                }
                if (position == marker)
                {
                    return true;
                }
            }
            return false;
        }

        private CharacterSetRule FindSetById(int setId)
        {
            foreach (CharacterSetRule rule in m_characterSets)
            {
                if (rule.SetId == setId)
                {
                    return rule;
                }
            }
            return null;
        }

        /// <summary>
        /// The first added set that holds the character, or null.
        /// </summary>
        private CharacterSetRule FindSetOfChar(char c)
        {
            foreach (CharacterSetRule rule in m_characterSets)
            {
                if (rule.Characters.IndexOf(c) >= 0)
                {
                    return rule;
                }
            }
            return null;
        }

        private bool IsAllowed(int setId)
        {
            CharacterSetRule rule = FindSetById(setId);
            return rule != null && rule.Allowed && rule.Characters.Length > 0;
        }

        /// <summary>
        /// The error for a character in none of the sets: when special characters are allowed,
        /// it is not one of them; otherwise the password may hold only letters and/or digits.
        /// </summary>
        private int GetOutsideSetsError()
        {
            if (IsAllowed(SetSpecial))
            {
                return ErrCharNotAllowed;
            }
            return GetOnlyLettersDigitsError();
        }

        private int GetOnlyLettersDigitsError()
        {
            bool letters = IsAllowed(SetLowercase) || IsAllowed(SetUppercase);
            bool digits = IsAllowed(SetNumeric);
            if (letters && digits)
            {
                return ErrAlphaNumericOnly;
            }
            if (letters)
            {
                return ErrAlphaOnly;
            }
            if (digits)
            {
                return ErrNumericOnly;
            }
            return ErrCharNotAllowed;
        }

        private int GetNotAllowedError(int setId)
        {
            switch (setId)
            {
                case SetNumeric:
                    return ErrNumericNotAllowed;
                case SetLowercase:
                    return IsAllowed(SetUppercase) ? ErrAlphaLowerNotAllowed : ErrAlphaNotAllowed;
                case SetUppercase:
                    return IsAllowed(SetLowercase) ? ErrAlphaUpperNotAllowed : ErrAlphaNotAllowed;
                default:
                    return GetOnlyLettersDigitsError();
            }
        }

        private static int GetCountError(int setId)
        {
            switch (setId)
            {
                case SetNumeric:
                    return ErrNumericInvalidCount;
                case SetSpecial:
                    return ErrScharsInvalidCount;
                case SetLowercase:
                    return ErrAlphaLowerInvalidCount;
                default:
                    return ErrAlphaUpperInvalidCount;
            }
        }

        private static int GetNoBeginError(int setId)
        {
            switch (setId)
            {
                case SetNumeric:
                    return ErrNumericNoBegin;
                case SetSpecial:
                    return ErrSCharsNoBegin;
                case SetLowercase:
                    return ErrAlphaLowerNoBegin;
                default:
                    return ErrAlphaUpperNoBegin;
            }
        }

        private static int GetNoEndError(int setId)
        {
            switch (setId)
            {
                case SetNumeric:
                    return ErrNumericNoEnd;
                case SetSpecial:
                    return ErrScharsNoEnd;
                case SetLowercase:
                    return ErrAlphaLowerNoEnd;
                default:
                    return ErrAlphaUpperNoEnd;
            }
        }

        /// <summary>
        /// Throws the localized exception of a broken rule: the text registered for its code,
        /// else the unspecified text, else the code itself.
        /// </summary>
        private void ThrowBrokenRule(int errorCode)
        {
            string text = (string)m_errorTexts[errorCode];
            if (text == null)
            {
                text = m_unspecifiedErrorText;
            }
            if (text == null)
            {
                text = errorCode.ToString(CultureInfo.InvariantCulture);
            }
            throw new PasswordRuleEngineLocalizedException(text);
        }

        #endregion

        #region Rule records

        /// <summary>
        /// One character set rule.
        /// </summary>
        private class CharacterSetRule
        {
            public int SetId;
            public string Characters;
            public bool Allowed;
            public uint Min;
            public uint Max;
            public bool NoBegin;
            public bool NoEnd;
            public bool MustBegin;
            public bool MustEnd;
        }

        /// <summary>
        /// Substrings that a password may not contain.
        /// </summary>
        private class ExclusionRule
        {
            public string[] Patterns;
            public bool CaseSensitive;

            public bool IsContainedIn(string password)
            {
                string text = CaseSensitive ? password : password.ToUpperInvariant();
                foreach (string pattern in Patterns)
                {
                    if (pattern.Length == 0)
                    {
                        continue;
                    }
                    string word = CaseSensitive ? pattern : pattern.ToUpperInvariant();
                    if (text.IndexOf(word, StringComparison.Ordinal) >= 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion
    }
}
