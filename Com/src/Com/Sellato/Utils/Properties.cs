/*
 * Parses INI-style text into named sections of key/value pairs, stored as a KeyedList of
 * per-section KeyedLists. Blank lines and lines whose trimmed text starts with '#' are skipped, a
 * "[name]" line switches the current section, and each "key=value" line goes through SetProperty
 * into that section. Lines before any header land in the root section "". LoadNew builds a fresh
 * instance, while LoadInto empties an existing one before parsing; the data constructor and Load
 * both go through LoadInto.
 */
using System;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// INI file parser (we'll call this a properties file...).
	/// Parse sections with multiple key/value pairs.  All unmarked properties are
	/// assumed part of the "root section."
	/// </summary>
	public class Properties
	{
		///////////////////////////////////////////////
		// Constructors
		///////////////////////////////////////////////
		public Properties()
		{
			// The root section is not created here; the first SetProperty on "" creates it.
			sections = new System.Collections.KeyedList();
		}

		public Properties(string propertiesData)
		{
			sections = new System.Collections.KeyedList();
			LoadInto(this, propertiesData);
		}
		
		public static Properties LoadNewFile(string filename) 
		{
			// Reads the whole file into one string and parses it with LoadNew.
			return LoadNew(FileUtils.GetAsString(filename));
		} 

		public static Properties LoadNew(string data) 
		{
			Properties props = new Properties();
			StringReader stream = new StringReader(data);
			string lineRead = null;
			string currentSection = ROOT_SECTION;
			while ((lineRead = stream.ReadLine()) != null)
			{
				if (lineRead.Trim().Length == 0)
					continue;
				// Only whole-line comments are recognized, so a '#' after a value stays part of
				// the value.
				if (lineRead.Trim()[0] == '#')
					continue;
				// "[db]  " gives section "db". Unlike LoadInto, a header with no keys under it
				// creates no section here.
				Match m = Regex.Match(lineRead, @"^\[([^\]]+)\] *$"); // System.Text.RegularExpressions.
                if (m.Success && m.Groups.Count > 1)
					currentSection = m.Groups[1].Value;
                else 
                {
                    // Leading spaces are dropped and the key runs up to the first '='. "  host =
                    // a=b" gives key "host " and value " a=b", and a line with no '=' is ignored.
                    m = Regex.Match(lineRead, @"^ *([^=]+)=(.*)");  // System.Text.RegularExpressions.
                    if (m.Success && m.Groups.Count > 2)
						props.SetProperty(currentSection, m.Groups[1].Value, m.Groups[2].Value);
                }
			}

			return props;
		}

		public static Properties LoadInto(Properties props, string data) 
		{
			// Clearing first keeps keys from earlier data from surviving a reload.
			props.Clear();
			StringReader stream = new StringReader(data);
			string lineRead = null;
			string currentSection = ROOT_SECTION;
			while ((lineRead = stream.ReadLine()) != null)
			{
				if (lineRead.Trim().Length == 0)
					continue;
				if (lineRead.Trim()[0] == '#')
					continue;
				Match m = Regex.Match(lineRead, @"^\[([^\]]+)\] *$"); // System.Text.RegularExpressions.
                if (m.Success && m.Groups.Count > 1)
                {
					currentSection = m.Groups[1].Value;
					// A header is registered even when it has no keys, so GetSection returns a
					// dictionary for it.
					if (props.sections[currentSection] == null)
						props.sections.Add( currentSection, new System.Collections.KeyedList() );
                }
				else 
				{
					m = Regex.Match(lineRead, @"^ *([^=]+)=(.*)");  // System.Text.RegularExpressions.
					if (m.Success && m.Groups.Count > 2)
						props.SetProperty(currentSection, m.Groups[1].Value, m.Groups[2].Value);
				}
			}

			return props;
		}

		public static Properties LoadFromEmbeddedResource(Assembly myAssembly, string resourceName)
		{
			// GetManifestResourceStream returns null for an unknown name, in which case the
			// StreamReader constructor throws ArgumentNullException.
			System.IO.Stream sProps = myAssembly.GetManifestResourceStream(resourceName) ;
			System.IO.StreamReader srProps = new System.IO.StreamReader(sProps);
			string data = srProps.ReadToEnd();
			srProps.Close();
			sProps.Close();
			return new Properties(data);
		}

		//////////////////////////////////////////////
		// Accessors
		//////////////////////////////////////////////
		public IDictionary GetSection(string sectionName)
		{
			return (sections[sectionName] as IDictionary);
		}

		public string GetProperty(string sectionName, string propertyName)
		{
			// Returns null when the section is missing; otherwise the stored value is cast to
			// string.
			IDictionary d = GetSection(sectionName);
			if (d == null)
				return null;
			else
				return (string)d[propertyName];
		}

		public void SetProperty(string sectionName, string propertyName, string propertyValue)
		{
			// Sections are created on their first write, and assigning through the indexer
			// replaces an existing key, so a later duplicate key in the data wins.
			IDictionary d = GetSection(sectionName);
			if (d == null)
			{
				d = new System.Collections.KeyedList();
				sections.Add(sectionName, d);
			}
			d[propertyName] = propertyValue;
		}

		public void Clear()
		{
			// Each inner dictionary is emptied before the outer list is cleared, so any dictionary
			// obtained earlier from GetSection is emptied as well.
			foreach (object o in sections.Values)
			{
				IDictionary d = o as IDictionary;
				d.Clear();
			}
			sections.Clear();
		}

		public void Load(string propertiesData)
		{
			// Replaces the current contents with the parsed data.
			Properties.LoadInto(this, propertiesData);
		}

		////////////////////////////////////////////
		// Private Member Fields
		////////////////////////////////////////////
		// sections => key=sectionName, value = IDictionary of properties (key=propertyName, value=propertyValue)
		private IDictionary sections;
		// Root section name constant
		private const string ROOT_SECTION = "";
	}
}
