// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: the one place
// where Oracle statement text becomes what PostgreSQL runs. PostgreSQL runs everything it can
// parse as written, with the seed's equivalents of Oracle's catalogue (DUAL, DECODE, NVL,
// V$PARAMETER, USER_TAB_COLUMNS and the rest). Only these are changed:
// - bind variables :name become parameters;
// - a bare GET_OWNER or SYSDATE (Oracle calls a function named without parentheses) becomes
//   a call;
// - ALTER SYSTEM SET, AUDIT/NOAUDIT ... ON, GRANT and REVOKE become calls of the seed's
//   functions, which change the stand-in's tables (parameters, audit options, privileges);
// - a PL/SQL block or PL/SQL source (package, procedure, function, trigger, type) is refused
//   with ORA-06550: the stand-in runs no PL/SQL;
// - a ';' outside a literal is refused with ORA-00911, as Oracle refuses it in SQL.
// Nothing is answered here without running it against PostgreSQL.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.OracleClient
{
    internal static class OracleSqlTranslator
    {
        internal sealed class Statement
        {
            public readonly string Sql;
            public readonly List<NpgsqlParameter> Parameters;
            public readonly bool IsRewritten;

            public Statement(string sql, List<NpgsqlParameter> parameters, bool isRewritten)
            {
                Sql = sql;
                Parameters = parameters;
                IsRewritten = isRewritten;
            }
        }

        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        private const string Identifier = @"[a-z][\w$#]*";
        private const string ObjectName = Identifier + @"(?:\s*\.\s*" + Identifier + ")?";
        private const string IdentifierList = Identifier + @"(?:\s*,\s*" + Identifier + ")*";

        private static readonly string[] NiladicFunctions = { "GET_OWNER", "SYSDATE" };

        private static readonly Regex PlSql = new Regex(
            @"^\s*(?:begin|declare|create\s+(?:or\s+replace\s+)?(?:(?:editionable|noneditionable)\s+)?(?:package|procedure|function|trigger|type|library|java))\b", Options);

        private static readonly Regex AlterSystem = new Regex(
            @"^\s*alter\s+system\s+set\s+(?<name>" + Identifier + @")\s*=\s*(?<value>.+?)" +
            @"(?:\s+(?:scope\s*=\s*(?:spfile|memory|both)|sid\s*=\s*'[^']*'|comment\s*=\s*'[^']*'|deferred))*\s*$", Options);

        private static readonly Regex Audit = new Regex(
            @"^\s*(?<no>no)?audit\s+(?<options>" + IdentifierList + @")\s+on\s+(?<object>" + ObjectName + ")" +
            @"(?:\s+by\s+(?<by>access|session))?(?:\s+(?<whenever>whenever)\s+(?<not>not\s+)?successful)?\s*$", Options);

        private static readonly Regex ObjectGrant = new Regex(
            @"^\s*(?<verb>grant|revoke)\s+(?<privileges>[a-z][a-z ,]*?)\s+on\s+(?<object>" + ObjectName + @")\s+(?:to|from)\s+" +
            @"(?<grantees>" + IdentifierList + @")(?<option>\s+with\s+grant\s+option)?\s*$", Options);

        private static readonly Regex SystemGrant = new Regex(
            @"^\s*(?<verb>grant|revoke)\s+(?<privileges>[a-z][a-z ,]*?)\s+(?:to|from)\s+" +
            @"(?<grantees>" + IdentifierList + @")(?<option>\s+with\s+admin\s+option)?\s*$", Options);

        private static readonly Regex Bind = new Regex(@"(?<![:\w$#]):(?<name>[a-z_][\w$#]*|\d+)", Options);

        public static Statement Translate(string commandText, OracleParameterCollection parameters)
        {
            if (commandText == null || commandText.Trim().Length == 0)
            {
                throw new InvalidOperationException("ExecuteReader: CommandText property has not been initialized");
            }

            // The same text with literals and comments blanked out, so that the patterns below
            // see only the statement's own words; positions match the original.
            string masked = Mask(commandText);

            if (PlSql.IsMatch(masked))
            {
                throw new OracleException(6550, "line 1, column 1:\nPLS-00000: the stand-in for the Oracle server runs no PL/SQL");
            }
            if (masked.IndexOf(';') >= 0)
            {
                throw new OracleException(911, "invalid character");
            }

            Statement statement = TranslateAlterSystem(commandText, masked)
                                  ?? TranslateAudit(masked)
                                  ?? TranslateGrant(masked);
            if (statement != null)
            {
                return statement;
            }

            return TranslateQuery(commandText, masked, parameters);
        }

        private static Statement TranslateAlterSystem(string text, string masked)
        {
            Match match = AlterSystem.Match(masked);
            if (!match.Success)
            {
                return null;
            }

            // Each item of the value: a quoted one as written, an unquoted one in upper case
            // ("db, extended" is kept as "DB, EXTENDED").
            Group value = match.Groups["value"];
            List<string> items = new List<string>();
            int start = value.Index;
            for (int i = value.Index; i <= value.Index + value.Length; i++)
            {
                if (i == value.Index + value.Length || masked[i] == ',')
                {
                    string item = text.Substring(start, i - start).Trim();
                    if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    {
                        item = item.Substring(1, item.Length - 2).Replace("''", "'");
                    }
                    else
                    {
                        item = item.ToUpperInvariant();
                    }
                    items.Add(item);
                    start = i + 1;
                }
            }

            return Call("standin.alter_system",
                        Text(match.Groups["name"].Value.ToLowerInvariant()),
                        Text(string.Join(", ", items.ToArray())));
        }

        private static Statement TranslateAudit(string masked)
        {
            Match match = Audit.Match(masked);
            if (!match.Success)
            {
                return null;
            }

            bool isAudit = !match.Groups["no"].Success;
            string side = isAudit ? (match.Groups["by"].Value.ToUpperInvariant() == "ACCESS" ? "A" : "S") : "-";
            bool whenever = match.Groups["whenever"].Success;
            bool whenNot = match.Groups["not"].Success;
            string success = !whenever || !whenNot ? side : null;
            string failure = !whenever || whenNot ? side : null;

            return Call("standin.audit_object",
                        TextArray(SplitList(match.Groups["options"].Value)),
                        Text(RemoveSpaces(match.Groups["object"].Value)),
                        Text(success),
                        Text(failure));
        }

        private static Statement TranslateGrant(string masked)
        {
            Match match = ObjectGrant.Match(masked);
            bool isObjectGrant = match.Success;
            if (!isObjectGrant)
            {
                match = SystemGrant.Match(masked);
                if (!match.Success)
                {
                    return null;
                }
            }

            bool isGrant = match.Groups["verb"].Value.ToLowerInvariant() == "grant";
            if (!isGrant && match.Groups["option"].Success)
            {
                return null;
            }
            string[] privileges = SplitList(match.Groups["privileges"].Value);
            string[] grantees = SplitList(match.Groups["grantees"].Value);
            NpgsqlParameter option = new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Boolean, Value = match.Groups["option"].Success };

            if (isObjectGrant)
            {
                return Call("standin.object_privilege",
                            new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Boolean, Value = isGrant },
                            TextArray(privileges),
                            Text(RemoveSpaces(match.Groups["object"].Value)),
                            TextArray(grantees),
                            option);
            }
            return Call("standin.system_privilege",
                        new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Boolean, Value = isGrant },
                        TextArray(privileges),
                        TextArray(grantees),
                        option);
        }

        /// <summary>
        /// Any other statement runs as written, with its binds as parameters and a bare
        /// GET_OWNER or SYSDATE made a call.
        /// </summary>
        private static Statement TranslateQuery(string text, string masked, OracleParameterCollection parameters)
        {
            // Edits at positions of the original text: (position, length replaced, new text).
            List<KeyValuePair<int, KeyValuePair<int, string>>> edits = new List<KeyValuePair<int, KeyValuePair<int, string>>>();

            foreach (string function in NiladicFunctions)
            {
                Regex bare = new Regex(@"(?<![\w$#.""])(?<!\bas\s+)" + function + @"(?![\w$#""])(?!\s*\()", Options);
                foreach (Match match in bare.Matches(masked))
                {
                    edits.Add(Edit(match.Index + match.Length, 0, "()"));
                }
            }

            List<NpgsqlParameter> npgsqlParameters = new List<NpgsqlParameter>();
            Dictionary<string, string> placeholders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in Bind.Matches(masked))
            {
                string name = match.Groups["name"].Value;
                string placeholder;
                if (!placeholders.TryGetValue(name, out placeholder))
                {
                    int index = parameters.IndexOf(name);
                    if (index < 0)
                    {
                        throw new OracleException(1008, "not all variables bound");
                    }
                    placeholder = "p" + npgsqlParameters.Count;
                    placeholders.Add(name, placeholder);
                    npgsqlParameters.Add(ToNpgsqlParameter(placeholder, parameters[index]));
                }
                edits.Add(Edit(match.Index, match.Length, "@" + placeholder));
            }

            foreach (OracleParameter parameter in parameters)
            {
                if (!placeholders.ContainsKey(parameter.BindName))
                {
                    throw new OracleException(1036, "illegal variable name/number");
                }
            }

            edits.Sort((a, b) => b.Key.CompareTo(a.Key));
            StringBuilder sql = new StringBuilder(text);
            foreach (KeyValuePair<int, KeyValuePair<int, string>> edit in edits)
            {
                sql.Remove(edit.Key, edit.Value.Key);
                sql.Insert(edit.Key, edit.Value.Value);
            }

            return new Statement(sql.ToString(), npgsqlParameters, false);
        }

        private static KeyValuePair<int, KeyValuePair<int, string>> Edit(int position, int length, string replacement)
        {
            return new KeyValuePair<int, KeyValuePair<int, string>>(position, new KeyValuePair<int, string>(length, replacement));
        }

        private static NpgsqlParameter ToNpgsqlParameter(string name, OracleParameter parameter)
        {
            NpgsqlParameter npgsqlParameter = new NpgsqlParameter();
            npgsqlParameter.ParameterName = name;
            npgsqlParameter.Value = parameter.Value ?? DBNull.Value;
            if (parameter.OracleTypeSet)
            {
                npgsqlParameter.NpgsqlDbType = ToNpgsqlDbType(parameter.OracleType);
            }
            else if (npgsqlParameter.Value == DBNull.Value)
            {
                npgsqlParameter.NpgsqlDbType = NpgsqlDbType.Unknown;
            }
            return npgsqlParameter;
        }

        private static NpgsqlDbType ToNpgsqlDbType(OracleType oracleType)
        {
            switch (oracleType)
            {
                case OracleType.Char:
                case OracleType.NChar:
                case OracleType.VarChar:
                case OracleType.NVarChar:
                    return NpgsqlDbType.Varchar;
                case OracleType.LongVarChar:
                case OracleType.Clob:
                    return NpgsqlDbType.Text;
                case OracleType.Number:
                    return NpgsqlDbType.Numeric;
                case OracleType.Int16:
                    return NpgsqlDbType.Smallint;
                case OracleType.Int32:
                    return NpgsqlDbType.Integer;
                case OracleType.Float:
                    return NpgsqlDbType.Real;
                case OracleType.Double:
                    return NpgsqlDbType.Double;
                case OracleType.DateTime:
                case OracleType.Timestamp:
                    return NpgsqlDbType.Timestamp;
                case OracleType.Blob:
                case OracleType.Raw:
                    return NpgsqlDbType.Bytea;
                default:
                    return NpgsqlDbType.Unknown;
            }
        }

        private static Statement Call(string function, params NpgsqlParameter[] arguments)
        {
            List<NpgsqlParameter> parameters = new List<NpgsqlParameter>();
            StringBuilder sql = new StringBuilder("select " + function + "(");
            for (int i = 0; i < arguments.Length; i++)
            {
                arguments[i].ParameterName = "p" + i;
                sql.Append(i == 0 ? "@p" : ", @p").Append(i);
                parameters.Add(arguments[i]);
            }
            sql.Append(")");
            return new Statement(sql.ToString(), parameters, true);
        }

        private static NpgsqlParameter Text(string value)
        {
            return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Text, Value = (object) value ?? DBNull.Value };
        }

        private static NpgsqlParameter TextArray(string[] values)
        {
            return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Array | NpgsqlDbType.Text, Value = values };
        }

        private static string[] SplitList(string list)
        {
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = Regex.Replace(items[i].Trim(), @"\s+", " ").ToUpperInvariant();
            }
            return items;
        }

        private static string RemoveSpaces(string name)
        {
            return Regex.Replace(name, @"\s+", "");
        }

        /// <summary>
        /// Blanks out comments and the inside of string literals and quoted names, keeping the
        /// quotes and every position.
        /// </summary>
        private static string Mask(string text)
        {
            StringBuilder masked = new StringBuilder(text);
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\'' || c == '"')
                {
                    int end = i + 1;
                    while (true)
                    {
                        if (end >= text.Length)
                        {
                            throw new OracleException(c == '\'' ? 1756 : 1740,
                                                      c == '\'' ? "quoted string not properly terminated" : "missing double quote in identifier");
                        }
                        if (text[end] == c)
                        {
                            if (end + 1 < text.Length && text[end + 1] == c)
                            {
                                end += 2;
                                continue;
                            }
                            break;
                        }
                        end++;
                    }
                    for (int j = i + 1; j < end; j++)
                    {
                        masked[j] = '_';
                    }
                    i = end + 1;
                }
                else if (c == '-' && i + 1 < text.Length && text[i + 1] == '-')
                {
                    while (i < text.Length && text[i] != '\n')
                    {
                        masked[i++] = ' ';
                    }
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
                {
                    int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? text.Length : end + 2;
                    for (; i < end; i++)
                    {
                        masked[i] = ' ';
                    }
                }
                else
                {
                    i++;
                }
            }
            return masked.ToString();
        }
    }
}
