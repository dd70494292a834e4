/*
 * Parses an INI-style text asset once, in the constructor, into an ordered list of sections that
 * each hold key/value pairs; ReadIni then looks values up by linear search. Lines are split on
 * '\n' only, so a trailing '\r' is trimmed from keys and headers but stays on values.
 */
using UnityEngine;
using System.Collections;

public class CIniFile
{	private struct Ini_t
	{	public ArrayList Sections;
	}
	
	private class IniKeyValue_t
	{	public string Key;
		public string Value;
		public IniKeyValue_t(){}
		public IniKeyValue_t( string Key, string Value)
		{	this.Key = Key;
			this.Value = Value;
		}
	}
	
	private class IniSection_t
	{	public string Id;
		public ArrayList KeyValuePairs;
		public IniSection_t()
		{	Id = string.Empty;
			KeyValuePairs = new ArrayList();
		}
		
		public IniSection_t( string Id )
		{	this.Id = Id;
			this.KeyValuePairs = new ArrayList();
		}
	}
	
	private  Ini_t TextsIni;
	
	// Use this for initialization
	public CIniFile( TextAsset txtFile ) 
	{ 	var data=txtFile.text.Split("\n"[0]);
		var sectionCount=0;
		
		TextsIni.Sections = new ArrayList();
		sectionCount = -1;
		foreach(var line in data)
		{	var trimmedLine=line.Trim();
			if(trimmedLine.StartsWith("[") && trimmedLine.EndsWith("]"))
			{	trimmedLine=trimmedLine.Replace("[",string.Empty).Replace("]",string.Empty);
				TextsIni.Sections.Add( new IniSection_t( trimmedLine ) );
				++sectionCount;
			}
			// The split uses the untrimmed line and keeps only the first two parts, so any text
			// after a second '=' is dropped. Values are not trimmed. Pairs before the first section
			// are skipped.
			var keyValue=line.Split("="[0]);
			if(keyValue.Length>=2 && sectionCount>=0)
			{	(TextsIni.Sections[sectionCount] as IniSection_t).KeyValuePairs.Add(new IniKeyValue_t(keyValue[0].Trim(),keyValue[1]));
			}
		}
	}
	

	/// <summary>
	/// Sections and keys are searched in file order, and the first matching key in any section with
	/// this exact id wins. Returns an empty string when nothing matches.
	/// </summary>
	public string ReadIni( string Section, string Key )
	{ 	for ( var i=0; i<TextsIni.Sections.Count; ++i)
    	{  	if ( (TextsIni.Sections[i] as IniSection_t).Id == Section) 
			{	for ( var j=0; j<(TextsIni.Sections[i] as IniSection_t).KeyValuePairs.Count; ++j)
				{	if ( ((TextsIni.Sections[i] as IniSection_t).KeyValuePairs[j] as IniKeyValue_t).Key == Key ) 
					{	return ((TextsIni.Sections[i] as IniSection_t).KeyValuePairs[j] as IniKeyValue_t).Value;
					}
				}
			}
		}
		return string.Empty;
	}
}
