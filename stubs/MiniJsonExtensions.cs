// Stand-in of the outside JSON library's extension methods (the P31 family that the source imports):
// JSON text to and from Hashtable/ArrayList trees.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// JSON text to and from Hashtable/ArrayList trees: objects are Hashtables, arrays ArrayLists,
/// whole numbers longs, other numbers doubles.
/// </summary>
public static class MiniJsonExtensions {
    public static string toJson(this Hashtable table) {
        return Serialize(table, false);
    }

    public static string toPrettyJson(this Hashtable table) {
        return Serialize(table, true);
    }

    public static Hashtable hashtableFromJson(this string json) {
        return Deserialize(json) as Hashtable;
    }

    /// <summary>
    /// Parses JSON text; null when the text is null or not valid JSON.
    /// </summary>
    public static object Deserialize(string json) {
        if (json == null) {
            return null;
        }
        try {
            int index = 0;
            object value = ParseValue(json, ref index);
            SkipWhitespace(json, ref index);
            return index == json.Length ? value : null;
        } catch (FormatException) {
            return null;
        } catch (IndexOutOfRangeException) {
            return null;
        } catch (ArgumentOutOfRangeException) {
            return null;
        }
    }

    private static string Serialize(object value, bool pretty) {
        StringBuilder builder = new StringBuilder();
        Write(builder, value, pretty, 0);
        return builder.ToString();
    }

    private static void SkipWhitespace(string json, ref int index) {
        while (index < json.Length && char.IsWhiteSpace(json[index])) {
            index++;
        }
    }

    private static object ParseValue(string json, ref int index) {
        SkipWhitespace(json, ref index);
        char c = json[index];
        if (c == '{') {
            Hashtable table = new Hashtable();
            index++;
            SkipWhitespace(json, ref index);
            if (json[index] == '}') {
                index++;
                return table;
            }
            while (true) {
                SkipWhitespace(json, ref index);
                string key = ParseString(json, ref index);
                SkipWhitespace(json, ref index);
                Expect(json, ref index, ':');
                table[key] = ParseValue(json, ref index);
                SkipWhitespace(json, ref index);
                if (json[index] == ',') {
                    index++;
                    continue;
                }
                Expect(json, ref index, '}');
                return table;
            }
        }
        if (c == '[') {
            ArrayList list = new ArrayList();
            index++;
            SkipWhitespace(json, ref index);
            if (json[index] == ']') {
                index++;
                return list;
            }
            while (true) {
                list.Add(ParseValue(json, ref index));
                SkipWhitespace(json, ref index);
                if (json[index] == ',') {
                    index++;
                    continue;
                }
                Expect(json, ref index, ']');
                return list;
            }
        }
        if (c == '"') {
            return ParseString(json, ref index);
        }
        if (Word(json, ref index, "true")) {
            return true;
        }
        if (Word(json, ref index, "false")) {
            return false;
        }
        if (Word(json, ref index, "null")) {
            return null;
        }
        return ParseNumber(json, ref index);
    }

    private static bool Word(string json, ref int index, string word) {
        if (string.CompareOrdinal(json, index, word, 0, word.Length) != 0) {
            return false;
        }
        index += word.Length;
        return true;
    }

    private static void Expect(string json, ref int index, char c) {
        if (json[index] != c) {
            throw new FormatException("Expected '" + c + "' at " + index);
        }
        index++;
    }

    private static string ParseString(string json, ref int index) {
        Expect(json, ref index, '"');
        StringBuilder builder = new StringBuilder();
        while (true) {
            char c = json[index++];
            if (c == '"') {
                return builder.ToString();
            }
            if (c != '\\') {
                builder.Append(c);
                continue;
            }
            c = json[index++];
            switch (c) {
                case 'b': builder.Append('\b'); break;
                case 'f': builder.Append('\f'); break;
                case 'n': builder.Append('\n'); break;
                case 'r': builder.Append('\r'); break;
                case 't': builder.Append('\t'); break;
                case 'u':
                    builder.Append((char)int.Parse(json.Substring(index, 4), NumberStyles.HexNumber));
                    index += 4;
                    break;
                default: builder.Append(c); break;
            }
        }
    }

    private static object ParseNumber(string json, ref int index) {
        int start = index;
        while (index < json.Length && "+-0123456789.eE".IndexOf(json[index]) >= 0) {
            index++;
        }
        string text = json.Substring(start, index - start);
        long whole;
        if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole)) {
            return whole;
        }
        return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    private static void Write(StringBuilder builder, object value, bool pretty, int depth) {
        if (value == null) {
            builder.Append("null");
        } else if (value is string || value is char || value is Enum) {
            WriteString(builder, value.ToString());
        } else if (value is bool) {
            builder.Append((bool)value ? "true" : "false");
        } else if (value is IDictionary) {
            IDictionary table = (IDictionary)value;
            builder.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in table) {
                builder.Append(first ? "" : ",");
                first = false;
                NewLine(builder, pretty, depth + 1);
                WriteString(builder, entry.Key.ToString());
                builder.Append(pretty ? ": " : ":");
                Write(builder, entry.Value, pretty, depth + 1);
            }
            if (!first) {
                NewLine(builder, pretty, depth);
            }
            builder.Append('}');
        } else if (value is IEnumerable) {
            builder.Append('[');
            bool first = true;
            foreach (object item in (IEnumerable)value) {
                builder.Append(first ? "" : ",");
                first = false;
                NewLine(builder, pretty, depth + 1);
                Write(builder, item, pretty, depth + 1);
            }
            if (!first) {
                NewLine(builder, pretty, depth);
            }
            builder.Append(']');
        } else if (value is float || value is double || value is decimal) {
            builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
        } else {
            builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    private static void NewLine(StringBuilder builder, bool pretty, int depth) {
        if (pretty) {
            builder.Append('\n').Append(' ', depth * 2);
        }
    }

    private static void WriteString(StringBuilder builder, string text) {
        builder.Append('"');
        foreach (char c in text) {
            switch (c) {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                default:
                    if (c < ' ') {
                        builder.Append("\\u").Append(((int)c).ToString("x4"));
                    } else {
                        builder.Append(c);
                    }
                    break;
            }
        }
        builder.Append('"');
    }
}
