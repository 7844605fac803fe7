// Stand-in for SimpleSQL (the SQLite asset): SimpleSQLManager runs SQL on the game's database file
// through Microsoft.Data.Sqlite. '?' marks positional parameters; Query<T> fills one T a row, setting
// the properties (or fields) named like the columns. The file, Futsal.db under
// Application.persistentDataPath, is made from Database.sql (beside the program) the first time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		public static string DatabasePath { get { return Path.Combine(Application.persistentDataPath, "Futsal.db"); } }

		/// <summary>Runs the statement; returns the number of rows it changed.</summary>
		public int Execute(string sql, params object[] args)
		{
			using (SqliteConnection c = Open())
			using (SqliteCommand cmd = Command(c, sql, args)) return cmd.ExecuteNonQuery();
		}

		public List<T> Query<T>(string sql, params object[] args) where T : new()
		{
			var rows = new List<T>();
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
			using (SqliteConnection c = Open())
			using (SqliteCommand cmd = Command(c, sql, args))
			using (SqliteDataReader r = cmd.ExecuteReader())
				while (r.Read())
				{
					var row = new T();
					for (int i = 0; i < r.FieldCount; i++)
					{
						if (r.IsDBNull(i)) continue;
						PropertyInfo p = typeof(T).GetProperty(r.GetName(i), flags);
						FieldInfo f = p == null ? typeof(T).GetField(r.GetName(i), flags) : null;
						Type type = p != null ? p.PropertyType : f != null ? f.FieldType : null;
						if (type == null) continue;
						object v = Convert.ChangeType(r.GetValue(i), type, CultureInfo.InvariantCulture);
						if (p != null) p.SetValue(row, v, null); else f.SetValue(row, v);
					}
					rows.Add(row);
				}
			return rows;
		}

		static SqliteConnection Open()
		{
			string path = DatabasePath;
			bool fresh = !File.Exists(path);
			var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
			c.Open();
			if (!fresh) return c;
			try
			{
				using (SqliteCommand cmd = c.CreateCommand())
				{
					cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database.sql"));
					cmd.ExecuteNonQuery();
				}
			}
			catch { c.Dispose(); File.Delete(path); throw; }
			return c;
		}

		/// <summary>Each '?' outside quotes becomes a named parameter holding the next argument.</summary>
		static SqliteCommand Command(SqliteConnection c, string sql, object[] args)
		{
			SqliteCommand cmd = c.CreateCommand();
			var text = new StringBuilder();
			char quote = '\0';
			int n = 0;
			foreach (char ch in sql)
			{
				if (quote != '\0') { if (ch == quote) quote = '\0'; }
				else if (ch == '\'' || ch == '"') quote = ch;
				else if (ch == '?')
				{
					if (args == null || n >= args.Length) throw new ArgumentException("Too few arguments for the '?' in: " + sql);
					text.Append("@p" + n);
					cmd.Parameters.AddWithValue("@p" + n, args[n] ?? DBNull.Value);
					n++;
					continue;
				}
				text.Append(ch);
			}
			cmd.CommandText = text.ToString();
			return cmd;
		}
	}
}
