/*
 * Loads a key,value text resource into a dictionary and translates keys through it, returning the
 * key itself when no entry exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MessageTable {
	private Dictionary< string, string > m_MessageTable = new Dictionary<string, string>();

	public MessageTable(){
	}

	public void Load(string path){
		TextAsset ta = Resources.Load(path) as TextAsset;
		System.IO.StringReader sr = new System.IO.StringReader(ta.text);
		m_MessageTable.Clear ();
		while (sr.Peek() > -1)
		{
			string line = sr.ReadLine ();
			// Strips a // comment, so "sKey, Start // x" becomes key sKey and value Start; fields
			// past the second are ignored and a repeated key keeps its last value.
			line = System.Text.RegularExpressions.Regex.Replace (line, "//.*", string.Empty );
			string[] field = line.Split (',');
			if (field.Length < 2) {
				continue;
			}
			field [0] = field [0].Trim ();
			field [1] = field [1].Trim ();
			field [1] = field [1].Replace ("\\n", Environment.NewLine );
			m_MessageTable [field [0]] = field [1];
		}
	}

	public string GetMessage(string src){
		if (m_MessageTable.ContainsKey (src)) {
			return m_MessageTable [src];
		}
		return src;
	}
}
