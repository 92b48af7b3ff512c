/*
 * Turns a comma-separated text resource into an object of type T. The first line gives the keys,
 * each later line becomes a JSON object, and LitJson maps the assembled text.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

public class CSVParser  {
	private const char DELIMITER = ',';

	private static string strJson;
	private static List<string> csvFieldsStringList = new List<string>
	{
		"Name",
		"ID",
		"MissionType",
		"Category",
		"StageType",
		"TipText",
		"Title",
		"Icon"
	};
	public static T ParseCSVFile<T>(string file, string fieldName = null)
	{
		TextAsset csvFile = Resources.Load(file) as TextAsset;
		string[] lines = csvFile.text.Split('\n');

		string[] fieldNames = lines[0].Split(DELIMITER);
		strJson = string.Empty;
		if (!string.IsNullOrEmpty(fieldName))
		{
			// With fieldName "Ranks" the result is {"Ranks":[ {...},{...} ]}; without it, the row
			// objects are only joined by commas.
			strJson = "{" + "\"" + fieldName + "\"" +":"+ "[ ";
		}
		for (int i = 1; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split(DELIMITER);
			strJson += "{";
			for (int j = 0; j < fields.Length; j++)
			{
				string value = fields[j];
				foreach (string notAllowedField in csvFieldsStringList)
				{
					// Matching is by substring, so a header such as RankName is quoted through
					// "Name"; other values go in raw and must already be valid JSON.
					if (fieldNames[j].Contains(notAllowedField))
					{
						value = "\"" + fields[j] + "\"";
						break;
					}
				}
				
				if (value.Contains("{"))
				{
					// For example {a/b} splits into "{a" and "b}", loses its braces and becomes
					// ["a","b"].
					string[] jsonArrayValues = value.Split('/');
					value = "[";
					for (int k = 0; k < jsonArrayValues.Length; k++)
					{
						string finalArrayValue = jsonArrayValues[k].Replace("{", string.Empty).Trim();
						finalArrayValue = finalArrayValue.Replace("}", string.Empty).Trim();
						value += "\"" + finalArrayValue + "\"";
						if (k + 1 < jsonArrayValues.Length)
						{
							value +=",";
						}
					}
					value += "]";
				}
				
				strJson += string.Format("\"{0}\":{1}", fieldNames[j], value);
				if (j + 1 < fields.Length)
				{
					strJson += ",";
				}
			}
			strJson += "}";
			if (i + 1 < lines.Length)
			{
				strJson += ",";
			}
		}
		
		if (!string.IsNullOrEmpty(fieldName))
		{
			strJson += "]}";
		}

		JsonReader reader = new JsonReader(strJson);
		return JsonMapper.ToObject<T>(reader);
	}

}
