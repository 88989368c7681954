/*
 * Holds shared constants; APP_VERSION drops the dots from Application.version and parses the first
 * run of digits, so "1.4.2" gives 142.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class SettingsConstants
{
    public const string INFINARIO_API_KEY = "YOUR_INFINARIO_API_KEY";
    
    public static int APP_VERSION = short.Parse(Regex.Match(Application.version.Replace(".", string.Empty), @"\d+").Value);
}
