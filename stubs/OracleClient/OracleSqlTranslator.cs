// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: the one place
// where Oracle statement text becomes what PostgreSQL runs. PostgreSQL runs everything it can
// parse as written, with the seed's equivalents of Oracle's catalogue (DUAL, DECODE,
// V$PARAMETER, USER_TAB_COLUMNS and the rest). Only these are changed:
// - bind variables :name become parameters;
// - a bare GET_OWNER (Oracle calls a function named without parentheses) becomes a call;
// - Audit2's ALTER SYSTEM SET ... SCOPE = SPFILE, AUDIT ... ON ... BY ACCESS and NOAUDIT ... ON
//   become calls of the seed's functions, which change the stand-in's tables (parameters,
//   audit options);
// - a PL/SQL block or PL/SQL source (package, procedure) is refused with ORA-06550: the
//   stand-in runs no PL/SQL.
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

        private static readonly Regex PlSql = new Regex(
            @"^\s*(?:begin|create\s+or\s+replace\s+(?:package|procedure))\b", Options);

        private static readonly Regex AlterSystem = new Regex(
            @"^\s*alter\s+system\s+set\s+(?<name>" + Identifier + @")\s*=\s*(?<value>.+?)\s+scope\s*=\s*spfile\s*$", Options);

        private static readonly Regex Audit = new Regex(
            @"^\s*(?:audit\s+(?<option>" + Identifier + @")\s+on\s+(?<object>" + Identifier + @")\s+by\s+access" +
            @"|(?<no>no)audit\s+(?<option>" + Identifier + @")\s+on\s+(?<object>" + Identifier + @"))\s*$", Options);

        private static readonly Regex BareGetOwner = new Regex(@"(?<![\w$#.""])GET_OWNER(?![\w$#""])(?!\s*\()", Options);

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
            Statement statement = TranslateAlterSystem(masked) ?? TranslateAudit(masked);
            if (statement != null)
            {
                return statement;
            }

            return TranslateQuery(commandText, masked, parameters);
        }

        /// <summary>
        /// The value as Oracle reports it in V$PARAMETER: "db, extended" is kept as "DB, EXTENDED".
        /// </summary>
        private static Statement TranslateAlterSystem(string masked)
        {
            Match match = AlterSystem.Match(masked);
            if (!match.Success)
            {
                return null;
            }
            return Call("standin.alter_system",
                        Text(match.Groups["name"].Value.ToLowerInvariant()),
                        Text(match.Groups["value"].Value.ToUpperInvariant()));
        }

        /// <summary>
        /// AUDIT ... BY ACCESS sets the option to 'A/A' (audited by access, on success and on
        /// failure), NOAUDIT to '-/-'.
        /// </summary>
        private static Statement TranslateAudit(string masked)
        {
            Match match = Audit.Match(masked);
            if (!match.Success)
            {
                return null;
            }
            return Call("standin.audit_object",
                        Text(match.Groups["option"].Value.ToUpperInvariant()),
                        Text(match.Groups["object"].Value),
                        Text(match.Groups["no"].Success ? "-/-" : "A/A"));
        }

        /// <summary>
        /// Any other statement runs as written, with its binds as parameters and a bare
        /// GET_OWNER made a call.
        /// </summary>
        private static Statement TranslateQuery(string text, string masked, OracleParameterCollection parameters)
        {
            // Edits at positions of the original text: (position, length replaced, new text).
            List<KeyValuePair<int, KeyValuePair<int, string>>> edits = new List<KeyValuePair<int, KeyValuePair<int, string>>>();

            foreach (Match match in BareGetOwner.Matches(masked))
            {
                edits.Add(Edit(match.Index + match.Length, 0, "()"));
            }

            List<NpgsqlParameter> npgsqlParameters = new List<NpgsqlParameter>();
            Dictionary<string, string> placeholders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in Bind.Matches(masked))
            {
                string name = match.Groups["name"].Value;
                string placeholder;
                if (!placeholders.TryGetValue(name, out placeholder))
                {
                    placeholder = "p" + npgsqlParameters.Count;
                    placeholders.Add(name, placeholder);
                    npgsqlParameters.Add(ToNpgsqlParameter(placeholder, parameters[name]));
                }
                edits.Add(Edit(match.Index, match.Length, "@" + placeholder));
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
            if (npgsqlParameter.Value == DBNull.Value)
            {
                npgsqlParameter.NpgsqlDbType = NpgsqlDbType.Unknown;
            }
            return npgsqlParameter;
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
            return new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Text, Value = value };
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
