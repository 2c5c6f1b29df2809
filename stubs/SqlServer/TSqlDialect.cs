// Stand-in for SQL Server: rewrites the T-SQL dialect the module sends into PostgreSQL SQL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Token based rewriter from T-SQL to PostgreSQL: N'..', [x], TOP, APPLY, CONVERT, CAST(.. AS NVARCHAR),
    /// DATEDIFF, AS 'x', dbo., FOR XML PATH(''), numbers glued to keywords, EXEC. Control flow
    /// (IF EXISTS) is handled by <see cref="TSqlConnection"/>.
    /// </summary>
    public static class TSqlDialect
    {
        #region Tokens

        internal enum TokKind { Space, Word, Number, String, QuotedId, Symbol, Comment }

        internal sealed class Tok
        {
            public TokKind Kind;
            public string Text;
            public Tok(TokKind k, string t) { Kind = k; Text = t; }
            public bool IsWord(string s) { return Kind == TokKind.Word && string.Equals(Text, s, StringComparison.OrdinalIgnoreCase); }
            public bool IsSym(string s) { return Kind == TokKind.Symbol && Text == s; }
            public override string ToString() { return Text; }
        }

        internal static List<Tok> Lex(string s)
        {
            List<Tok> l = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c) || c == '\u200B' || c == '\uFEFF' || c == '\u200C' || c == '\u200D')
                {
                    int j = i;
                    while (j < n && (char.IsWhiteSpace(s[j]) || s[j] == '\u200B' || s[j] == '\uFEFF' || s[j] == '\u200C' || s[j] == '\u200D')) j++;
                    l.Add(new Tok(TokKind.Space, " "));
                    i = j;
                }
                else if (c == '-' && i + 1 < n && s[i + 1] == '-')
                {
                    int j = s.IndexOf('\n', i);
                    if (j < 0) j = n;
                    l.Add(new Tok(TokKind.Space, " "));
                    i = j;
                }
                else if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int j = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    j = j < 0 ? n : j + 2;
                    l.Add(new Tok(TokKind.Space, " "));
                    i = j;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'' && (i == 0 || !IsIdChar(s[i - 1]))))
                {
                    int j = c == '\'' ? i + 1 : i + 2;
                    StringBuilder sb = new StringBuilder("'");
                    // An unclosed string runs to the end of the text and is closed here, whereas
                    // SQL Server raises an error for an unclosed quotation mark.
                    while (j < n)
                    {
                        if (s[j] == '\'')
                        {
                            if (j + 1 < n && s[j + 1] == '\'') { sb.Append("''"); j += 2; continue; }
                            j++;
                            break;
                        }
                        sb.Append(s[j]);
                        j++;
                    }
                    sb.Append('\'');
                    l.Add(new Tok(TokKind.String, sb.ToString()));
                    i = j;
                }
                else if (c == '[')
                {
                    // The first ] ends the name in this stub, while SQL Server reads ]] inside
                    // brackets as one ] character of the name.
                    int j = s.IndexOf(']', i + 1);
                    if (j < 0) j = n - 1;
                    string sId = s.Substring(i + 1, j - i - 1);
                    if (IsPlainId(sId)) l.Add(new Tok(TokKind.Word, sId));
                    else l.Add(new Tok(TokKind.QuotedId, "\"" + sId + "\""));
                    i = j + 1;
                }
                else if (c == '"')
                {
                    int j = s.IndexOf('"', i + 1);
                    if (j < 0) j = n - 1;
                    l.Add(new Tok(TokKind.QuotedId, s.Substring(i, j - i + 1)));
                    i = j + 1;
                }
                else if (char.IsDigit(c))
                {
                    int j = i;
                    while (j < n && char.IsDigit(s[j])) j++;
                    if (j + 1 < n && s[j] == '.' && char.IsDigit(s[j + 1]))
                    {
                        j++;
                        while (j < n && char.IsDigit(s[j])) j++;
                    }
                    // Only digits with an optional .digits part form a number, so 1E5, a float
                    // literal in SQL Server, lexes here as 1, a space and the word E5.
                    l.Add(new Tok(TokKind.Number, s.Substring(i, j - i)));
                    // A number glued to a keyword (1AND) gets its space back.
                    if (j < n && (char.IsLetter(s[j]) || s[j] == '_')) l.Add(new Tok(TokKind.Space, " "));
                    i = j;
                }
                else if (IsIdChar(c) || c == '#' || c == '@')
                {
                    int j = i + 1;
                    while (j < n && (IsIdChar(s[j]) || s[j] == '#' || s[j] == '@' || s[j] == '$')) j++;
                    l.Add(new Tok(TokKind.Word, s.Substring(i, j - i)));
                    i = j;
                }
                else
                {
                    string sTwo = i + 1 < n ? s.Substring(i, 2) : null;
                    if (sTwo == "<>" || sTwo == "!=" || sTwo == "<=" || sTwo == ">=" || sTwo == "||" || sTwo == "::")
                    {
                        l.Add(new Tok(TokKind.Symbol, sTwo));
                        i += 2;
                    }
                    else
                    {
                        l.Add(new Tok(TokKind.Symbol, c.ToString()));
                        i++;
                    }
                }
            }
            return l;
        }

        static bool IsIdChar(char c) { return char.IsLetterOrDigit(c) || c == '_'; }

        static bool IsPlainId(string s)
        {
            if (s.Length == 0 || char.IsDigit(s[0])) return false;
            foreach (char c in s) if (!IsIdChar(c)) return false;
            return true;
        }

        static string Join(List<Tok> l)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Tok t in l) sb.Append(t.Text);
            return sb.ToString().Trim();
        }

        #endregion

        #region Statement splitting

        /// <summary>
        /// Splits a batch at top-level semicolons (outside strings and parentheses) into statements.
        /// </summary>
        public static List<string> SplitStatements(string sSql)
        {
            List<string> l = new List<string>();
            List<Tok> toks = Lex(sSql ?? "");
            List<Tok> cur = new List<Tok>();
            int iDepth = 0, iOpen = 0;
            foreach (Tok t in toks)
            {
                if (t.IsSym("(")) iDepth++;
                else if (t.IsSym(")")) iDepth--;
                else if (t.IsWord("BEGIN") || t.IsWord("CASE")) iOpen++;
                else if (t.IsWord("END")) iOpen--;
                if (t.IsSym(";") && iDepth <= 0 && iOpen <= 0)
                {
                    string s = Join(cur);
                    if (s.Length > 0) l.Add(s);
                    cur.Clear();
                    continue;
                }
                cur.Add(t);
            }
            string sLast = Join(cur);
            if (sLast.Length > 0) l.Add(sLast);
            return l;
        }

        #endregion

        #region Rewrite

        static readonly HashSet<string> StatementWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "WITH", "IF", "BEGIN", "END", "ELSE", "CREATE", "DROP", "ALTER",
            "TRUNCATE", "EXEC", "EXECUTE", "SET", "DECLARE", "CALL", "VALUES", "MERGE", "GRANT", "COMMIT", "ROLLBACK"
        };

        /// <summary>
        /// Rewrites one T-SQL statement (no IF/ELSE) into PostgreSQL SQL.
        /// </summary>
        public static string Rewrite(string sTsql)
        {
            if (sTsql == null) return null;
            List<Tok> l = Lex(sTsql);
            Trim(l);
            if (l.Count == 0) return "";

            // EXEC proc args / a bare procedure call -> SELECT * FROM proc(args)
            int iFirst = 0;
            if (l[0].IsWord("EXEC") || l[0].IsWord("EXECUTE")) iFirst = NextNonSpace(l, 0);
            if (iFirst > 0 || (l[0].Kind == TokKind.Word && !StatementWords.Contains(l[0].Text) && !l[0].IsSym("(")))
            {
                if (iFirst < 0) return "";
                l = ProcCall(l, iFirst);
            }

            RemoveDbo(l);
            QuoteReserved(l);
            AliasStrings(l);
            UnionDistinct(l);
            UnionEmptyStrings(l);
            l = Functions(l);
            l = ForXmlPath(l);
            l = Top(l);
            l = Apply(l);
            return Join(l);
        }

        static void Trim(List<Tok> l)
        {
            while (l.Count > 0 && l[0].Kind == TokKind.Space) l.RemoveAt(0);
            while (l.Count > 0 && (l[l.Count - 1].Kind == TokKind.Space || l[l.Count - 1].IsSym(";"))) l.RemoveAt(l.Count - 1);
        }

        static int NextNonSpace(List<Tok> l, int i)
        {
            for (int j = i + 1; j < l.Count; j++) if (l[j].Kind != TokKind.Space) return j;
            return -1;
        }

        static int PrevNonSpace(List<Tok> l, int i)
        {
            for (int j = i - 1; j >= 0; j--) if (l[j].Kind != TokKind.Space) return j;
            return -1;
        }

        /// <summary>Index of the parenthesis closing the one at i.</summary>
        static int Close(List<Tok> l, int i)
        {
            int d = 0;
            for (int j = i; j < l.Count; j++)
            {
                if (l[j].IsSym("(")) d++;
                else if (l[j].IsSym(")")) { d--; if (d == 0) return j; }
            }
            return l.Count - 1;
        }

        static List<Tok> ProcCall(List<Tok> l, int iName)
        {
            // name may be qualified (dbo.name)
            int iEnd = iName;
            while (iEnd + 2 < l.Count && l[iEnd + 1].IsSym(".") && l[iEnd + 2].Kind == TokKind.Word) iEnd += 2;
            string sName = l[iEnd].Text;
            List<Tok> args = l.GetRange(iEnd + 1, l.Count - iEnd - 1);
            Trim(args);
            if (args.Count > 0 && args[0].IsSym("(") && Close(args, 0) == args.Count - 1)
            {
                args.RemoveAt(args.Count - 1);
                args.RemoveAt(0);
            }
            List<Tok> r = Lex("SELECT * FROM " + sName + "(");
            r.AddRange(args);
            r.Add(new Tok(TokKind.Symbol, ")"));
            return r;
        }

        static void RemoveDbo(List<Tok> l)
        {
            for (int i = 0; i + 1 < l.Count; i++)
            {
                if (l[i].IsWord("dbo") && l[i + 1].IsSym(".") && (i == 0 || !l[i - 1].IsSym(".")))
                {
                    l.RemoveRange(i, 2);
                    i--;
                }
            }
        }

        // Words PostgreSQL reserves that T-SQL code uses as names (e.g. the alias DO).
        static readonly HashSet<string> PgReserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "DO", "ANALYSE", "ANALYZE", "ARRAY", "ASYMMETRIC", "BOTH", "LIMIT", "OFFSET", "PLACING", "RETURNING",
            "SYMMETRIC", "VARIADIC", "WINDOW", "LATERAL", "ONLY", "LEADING", "TRAILING"
        };

        static void QuoteReserved(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
                if (l[i].Kind == TokKind.Word && PgReserved.Contains(l[i].Text))
                    l[i] = new Tok(TokKind.QuotedId, "\"" + l[i].Text.ToLowerInvariant() + "\"");
        }

        /// <summary>
        /// Drops DISTINCT from the SELECTs of a plain UNION (it removes duplicates anyway); PostgreSQL
        /// would otherwise fix the type of an untyped NULL or literal column of that branch to text.
        /// </summary>
        static void UnionDistinct(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                if (!l[i].IsWord("DISTINCT")) continue;
                int p = PrevNonSpace(l, i);
                if (p < 0 || !l[p].IsWord("SELECT")) continue;
                int iStart = 0, iEnd = l.Count, d = 0;
                for (int j = p - 1; j >= 0; j--)
                {
                    if (l[j].IsSym(")")) d++;
                    else if (l[j].IsSym("(")) { if (d == 0) { iStart = j + 1; break; } d--; }
                }
                d = 0;
                for (int j = i; j < l.Count; j++)
                {
                    if (l[j].IsSym("(")) d++;
                    else if (l[j].IsSym(")")) { if (d == 0) { iEnd = j; break; } d--; }
                }
                bool bUnion = false, bOther = false;
                d = 0;
                for (int j = iStart; j < iEnd; j++)
                {
                    if (l[j].IsSym("(")) d++;
                    else if (l[j].IsSym(")")) d--;
                    else if (d == 0 && l[j].IsWord("UNION"))
                    {
                        int k = NextNonSpace(l, j);
                        if (k >= 0 && l[k].IsWord("ALL")) bOther = true; else bUnion = true;
                    }
                    else if (d == 0 && (l[j].IsWord("EXCEPT") || l[j].IsWord("INTERSECT"))) bOther = true;
                }
                if (bUnion && !bOther)
                {
                    l.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// In a UNION, a select-list item '' becomes NULL: SQL Server turns '' into 0 where the other
        /// branches give a number, PostgreSQL refuses it.
        /// </summary>
        static void UnionEmptyStrings(List<Tok> l)
        {
            bool bUnion = false;
            foreach (Tok t in l) if (t.IsWord("UNION")) { bUnion = true; break; }
            if (!bUnion) return;
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].Kind != TokKind.String || l[i].Text != "''") continue;
                int p = PrevNonSpace(l, i), n = NextNonSpace(l, i);
                if (p < 0 || n < 0) continue;
                bool bItemStart = l[p].IsSym(",") || l[p].IsWord("SELECT") || l[p].IsWord("DISTINCT");
                bool bAliased = l[n].IsWord("AS") || (l[n].Kind == TokKind.Word && !IsClauseWord(l[n].Text) && !l[n].IsWord("FROM"))
                                || l[n].Kind == TokKind.QuotedId;
                // The '' becomes NULL even when every branch of the UNION gives text, where SQL
                // Server keeps the empty string.
                if (bItemStart && bAliased) l[i] = new Tok(TokKind.Word, "NULL");
            }
        }

        /// <summary>AS 'x' -> AS "x".</summary>
        static void AliasStrings(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].Kind != TokKind.String) continue;
                int p = PrevNonSpace(l, i);
                if (p >= 0 && l[p].IsWord("AS"))
                {
                    string s = l[i].Text.Substring(1, l[i].Text.Length - 2).Replace("''", "'");
                    l[i] = new Tok(TokKind.QuotedId, "\"" + s.Replace("\"", "\"\"") + "\"");
                }
            }
        }

        static string MapType(List<Tok> type, out int iLen)
        {
            iLen = -1;
            Trim(type);
            if (type.Count == 0) return "text";
            string sName = type[0].Text.ToLowerInvariant();
            string sArgs = "";
            if (type.Count > 1)
            {
                List<Tok> rest = type.GetRange(1, type.Count - 1);
                sArgs = Join(rest);
                if (rest.Count >= 3 && rest[0].IsSym("(") && rest[1].Kind == TokKind.Number) iLen = int.Parse(rest[1].Text, CultureInfo.InvariantCulture);
            }
            switch (sName)
            {
                case "varchar":
                case "nvarchar":
                case "char":
                case "nchar":
                case "text":
                case "ntext":
                case "sysname":
                    // Lengths are dropped here: SQL Server cuts CAST('abcdef' AS varchar(3)) to
                    // 'abc' and pads char(n) with spaces, but this stub keeps the text whole and
                    // unpadded (only a CONVERT with a style is cut, by left in Functions).
                    return "text";
                case "int":
                case "integer":
                case "smallint":
                case "tinyint":
                case "bit":
                    return "integer";
                case "bigint": return "bigint";
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    return "timestamp";
                case "date": return "date";
                case "time": return "time";
                case "float":
                case "real":
                    // Both map to double precision here, while real in SQL Server is a four-byte
                    // float, so values keep more digits than SQL Server would give.
                    return "double precision";
                case "money":
                case "smallmoney":
                    return "numeric(19,4)";
                case "uniqueidentifier": return "uuid";
                default:
                    return sName + sArgs;
            }
        }

        /// <summary>Splits the arguments between l[iOpen] '(' and l[iClose] ')' at top-level commas.</summary>
        static List<List<Tok>> Args(List<Tok> l, int iOpen, int iClose)
        {
            List<List<Tok>> r = new List<List<Tok>>();
            List<Tok> cur = new List<Tok>();
            int d = 0;
            for (int j = iOpen + 1; j < iClose; j++)
            {
                if (l[j].IsSym("(")) d++;
                else if (l[j].IsSym(")")) d--;
                if (d == 0 && l[j].IsSym(","))
                {
                    r.Add(cur);
                    cur = new List<Tok>();
                    continue;
                }
                cur.Add(l[j]);
            }
            r.Add(cur);
            return r;
        }

        /// <summary>CONVERT, CAST(.. AS type), DATEDIFF; applied inside-out.</summary>
        static List<Tok> Functions(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].Kind != TokKind.Word) continue;
                int o = NextNonSpace(l, i);
                if (o < 0 || !l[o].IsSym("(")) continue;
                if (i > 0 && l[i - 1].IsSym(".")) continue;
                string sFn = l[i].Text.ToUpperInvariant();
                if (sFn != "CONVERT" && sFn != "CAST" && sFn != "DATEDIFF") continue;
                int c = Close(l, o);
                // rewrite the inside first
                List<Tok> inner = Functions(l.GetRange(o + 1, c - o - 1));
                List<Tok> call = new List<Tok>();
                call.Add(new Tok(TokKind.Symbol, "("));
                call.AddRange(inner);
                call.Add(new Tok(TokKind.Symbol, ")"));
                List<List<Tok>> args = Args(call, 0, call.Count - 1);
                string sNew = null;
                if (sFn == "CONVERT" && args.Count >= 2)
                {
                    int iLen;
                    string sType = MapType(args[0], out iLen);
                    string sExpr = Join(args[1]);
                    if (args.Count >= 3)
                    {
                        sNew = "convert_style(" + sExpr + ", " + Join(args[2]) + ")";
                        if (iLen > 0) sNew = "left(" + sNew + ", " + iLen + ")";
                    }
                    else sNew = "CAST(" + sExpr + " AS " + sType + ")";
                }
                else if (sFn == "CAST" && args.Count == 1)
                {
                    // CAST(expr AS type): find the last top-level AS
                    List<Tok> a = args[0];
                    int iAs = -1, d = 0;
                    for (int j = 0; j < a.Count; j++)
                    {
                        if (a[j].IsSym("(")) d++;
                        else if (a[j].IsSym(")")) d--;
                        else if (d == 0 && a[j].IsWord("AS")) iAs = j;
                    }
                    if (iAs > 0)
                    {
                        int iLen;
                        string sType = MapType(a.GetRange(iAs + 1, a.Count - iAs - 1), out iLen);
                        sNew = "CAST(" + Join(a.GetRange(0, iAs)) + " AS " + sType + ")";
                    }
                }
                else if (sFn == "DATEDIFF" && args.Count == 3)
                {
                    sNew = "datediff('" + Join(args[0]).ToLowerInvariant() + "', " + Join(args[1]) + ", " + Join(args[2]) + ")";
                }
                List<Tok> repl = sNew != null ? Lex(sNew) : null;
                if (repl == null)
                {
                    repl = new List<Tok>();
                    repl.Add(l[i]);
                    repl.AddRange(call);
                }
                l.RemoveRange(i, c - i + 1);
                l.InsertRange(i, repl);
                i += repl.Count - 1;
            }
            return l;
        }

        /// <summary>(SELECT ',' + x FROM .. FOR XML PATH('')) -> (SELECT string_agg(',' + x, '') FROM ..).</summary>
        static List<Tok> ForXmlPath(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                if (!l[i].IsWord("FOR")) continue;
                int x = NextNonSpace(l, i);
                if (x < 0 || !l[x].IsWord("XML")) continue;
                int p = NextNonSpace(l, x);
                if (p < 0 || !l[p].IsWord("PATH")) continue;
                int o = NextNonSpace(l, p);
                int c = o >= 0 && l[o].IsSym("(") ? Close(l, o) : p;
                // find the SELECT that opens this level
                int d = 0, iSel = -1;
                for (int j = i - 1; j >= 0; j--)
                {
                    if (l[j].IsSym(")")) d++;
                    else if (l[j].IsSym("(")) { if (d == 0) break; d--; }
                    else if (d == 0 && l[j].IsWord("SELECT")) { iSel = j; break; }
                }
                l.RemoveRange(i, c - i + 1);
                if (iSel < 0) continue;
                // the list ends at the top-level FROM; an ORDER BY of the level moves into the aggregate
                int iFrom = -1, iOrder = -1;
                d = 0;
                for (int j = iSel + 1; j < i; j++)
                {
                    if (l[j].IsSym("(")) d++;
                    else if (l[j].IsSym(")")) d--;
                    else if (d == 0 && l[j].IsWord("FROM") && iFrom < 0) iFrom = j;
                    else if (d == 0 && l[j].IsWord("ORDER") && iFrom >= 0) iOrder = j;
                }
                string sOrder = "";
                if (iOrder >= 0)
                {
                    sOrder = " " + Join(l.GetRange(iOrder, i - iOrder));
                    l.RemoveRange(iOrder, i - iOrder);
                }
                int iEnd = iFrom >= 0 ? iFrom : i;
                // string_agg joins the values as they are, unlike FOR XML PATH(''), which escapes
                // characters such as & and < as XML entities and wraps a named column in an
                // element of that name.
                l.Insert(iEnd, new Tok(TokKind.Symbol, ")::text, ''" + sOrder + ") "));
                l.Insert(iSel + 1, new Tok(TokKind.Word, " string_agg(("));
            }
            return l;
        }

        /// <summary>SELECT [DISTINCT] TOP n / TOP (n) -> LIMIT n at the end of the same level.</summary>
        static List<Tok> Top(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                if (!l[i].IsWord("TOP")) continue;
                int p = PrevNonSpace(l, i);
                if (p < 0 || !(l[p].IsWord("SELECT") || l[p].IsWord("DISTINCT") || l[p].IsWord("ALL"))) continue;
                int n = NextNonSpace(l, i);
                if (n < 0) continue;
                string sCount;
                int iLast;
                if (l[n].IsSym("("))
                {
                    int c = Close(l, n);
                    sCount = Join(l.GetRange(n + 1, c - n - 1));
                    iLast = c;
                }
                else
                {
                    sCount = l[n].Text;
                    iLast = n;
                }
                int iPercent = NextNonSpace(l, iLast);
                bool bPercent = iPercent >= 0 && l[iPercent].IsWord("PERCENT");
                if (bPercent) iLast = iPercent;
                l.RemoveRange(i, iLast - i + 1);
                // end of this level: the closing paren of the enclosing group, or the end
                int d = 0, iEnd = l.Count;
                for (int j = i; j < l.Count; j++)
                {
                    if (l[j].IsSym("(")) d++;
                    else if (l[j].IsSym(")")) { if (d == 0) { iEnd = j; break; } d--; }
                }
                // With PERCENT the TOP is removed and no LIMIT is added, so every row comes back,
                // unlike SQL Server, which returns only that share of the rows.
                if (!bPercent) l.Insert(iEnd, new Tok(TokKind.Word, " LIMIT " + sCount + " "));
            }
            return l;
        }

        /// <summary>OUTER APPLY x alias -> LEFT JOIN LATERAL x alias ON TRUE; CROSS APPLY -> CROSS JOIN LATERAL.</summary>
        static List<Tok> Apply(List<Tok> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                if (!(l[i].IsWord("OUTER") || l[i].IsWord("CROSS"))) continue;
                int a = NextNonSpace(l, i);
                if (a < 0 || !l[a].IsWord("APPLY")) continue;
                bool bOuter = l[i].IsWord("OUTER");
                l.RemoveRange(i, a - i + 1);
                l.InsertRange(i, Lex(bOuter ? "LEFT JOIN LATERAL " : "CROSS JOIN LATERAL "));
                if (!bOuter) continue;
                // skip the subquery or function call, then the alias
                int j = NextNonSpace(l, i + 2);
                while (j >= 0 && j < l.Count && !(l[j].IsSym("("))) j++;
                if (j < 0 || j >= l.Count) continue;
                int c = Close(l, j);
                int k = NextNonSpace(l, c);
                if (k >= 0 && l[k].IsWord("AS")) k = NextNonSpace(l, k);
                int iIns = c + 1;
                if (k >= 0 && (l[k].Kind == TokKind.Word || l[k].Kind == TokKind.QuotedId) && !IsClauseWord(l[k].Text))
                {
                    iIns = k + 1;
                    int q = NextNonSpace(l, k);
                    if (q >= 0 && l[q].IsSym("(")) iIns = Close(l, q) + 1; // column alias list
                }
                l.Insert(iIns, new Tok(TokKind.Word, " ON TRUE "));
            }
            return l;
        }

        static readonly HashSet<string> ClauseWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "WHERE", "INNER", "LEFT", "RIGHT", "FULL", "JOIN", "CROSS", "OUTER", "ON", "GROUP", "ORDER", "HAVING",
            "UNION", "EXCEPT", "INTERSECT", "LIMIT", "FOR"
        };

        static bool IsClauseWord(string s) { return ClauseWords.Contains(s); }

        #endregion

        #region IF [NOT] EXISTS

        /// <summary>
        /// Recognises IF [NOT] EXISTS (query) stmt [ELSE stmt], with BEGIN .. END blocks. Returns false for
        /// any other statement.
        /// </summary>
        public static bool TryParseIf(string sTsql, out string sCondition, out string sThen, out string sElse)
        {
            sCondition = sThen = sElse = null;
            List<Tok> l = Lex(sTsql ?? "");
            Trim(l);
            if (l.Count == 0 || !l[0].IsWord("IF")) return false;
            int i = NextNonSpace(l, 0);
            bool bNot = false;
            if (i >= 0 && l[i].IsWord("NOT")) { bNot = true; i = NextNonSpace(l, i); }
            // Only IF [NOT] EXISTS (query) is recognised; an IF with any other condition, which
            // SQL Server accepts, returns false here.
            if (i < 0 || !l[i].IsWord("EXISTS")) return false;
            int o = NextNonSpace(l, i);
            if (o < 0 || !l[o].IsSym("(")) return false;
            int c = Close(l, o);
            sCondition = "SELECT " + (bNot ? "NOT " : "") + "EXISTS " + Join(l.GetRange(o, c - o + 1));
            List<Tok> rest = l.GetRange(c + 1, l.Count - c - 1);
            Trim(rest);
            // find the ELSE that belongs to this IF (outside BEGIN..END, CASE..END and parentheses)
            int iElse = -1, iOpen = 0, iParen = 0;
            for (int j = 0; j < rest.Count; j++)
            {
                if (rest[j].IsSym("(")) iParen++;
                else if (rest[j].IsSym(")")) iParen--;
                else if (rest[j].IsWord("BEGIN") || rest[j].IsWord("CASE")) iOpen++;
                else if (rest[j].IsWord("END")) iOpen--;
                else if (iParen == 0 && iOpen == 0 && rest[j].IsWord("ELSE")) { iElse = j; break; }
            }
            // Without BEGIN..END the then-branch is everything up to ELSE or the end of the
            // statement, while SQL Server makes an IF govern only the single next statement; a
            // following statement not split off by a semicolon runs only conditionally here.
            List<Tok> thenPart = iElse >= 0 ? rest.GetRange(0, iElse) : rest;
            sThen = Block(thenPart);
            if (iElse >= 0) sElse = Block(rest.GetRange(iElse + 1, rest.Count - iElse - 1));
            return true;
        }

        static string Block(List<Tok> l)
        {
            Trim(l);
            if (l.Count > 0 && l[0].IsWord("BEGIN") && l[l.Count - 1].IsWord("END"))
            {
                l = l.GetRange(1, l.Count - 2);
                Trim(l);
            }
            return Join(l);
        }

        #endregion
    }
}
