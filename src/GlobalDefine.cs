/*
 * Holds shared constants for the game: the stage count, the path of the config file beside the
 * application, virtual button indices with matching bit masks, and display names for keyboard
 * keys. The static constructor of GlobalDefine resolves the config path once, on first use of the
 * class, and logs it. VirtualKeyCode gives each button an index and, for the six movement and dig
 * buttons, a bit used in combined button masks; Pause has only an index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GlobalDefine{
	/// <summary>
	/// Highest stage number; clearing it sends play back to the title and resets the stage number
	/// to 0.
	/// </summary>
	public static int max_stage = 10;

	private static string basePath;
	private static string ConfigDataPath;

	static GlobalDefine()
	{
		// Each branch climbs from dataPath to the folder that contains it, so on a Windows build
		// "/../" moves from the data folder to the executable's folder. Any other platform,
		// including the macOS editor, uses dataPath unchanged as the base.
		basePath = Application.dataPath;
		if (Application.platform == RuntimePlatform.OSXPlayer) {
			basePath += "/../../";
		} else if (Application.platform == RuntimePlatform.WindowsEditor) {
			basePath += "/../";
		} else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			basePath += "/../";
		} else if (Application.platform == RuntimePlatform.LinuxPlayer) {
			basePath += "/../";
		}

		// GetFullPath collapses the ".." segments, so the logged and returned path is absolute
		// without them.
		ConfigDataPath = Path.GetFullPath( Path.Combine( basePath, "config.bin" ) );

		Debug.Log ("Config Data Path : " + ConfigDataPath);
	}

	/// <summary>
	/// Returns the path computed once by the static constructor; it does not change during a run.
	/// </summary>
	public static string GetConfigFilePath(){
		return ConfigDataPath;
	}
}

public class VirtualKeyCode
{
	/// <summary>
	/// Indices that VirtualInputDevice uses as keys of its keyboard button table.
	/// </summary>
	public const int Up = 0;
	public const int Down = 1;
	public const int Left = 2;
	public const int Right = 3;
	public const int DigRight = 4;
	public const int DigLeft = 5;
	public const int Pause = 6;

	/// <summary>
	/// One bit per button, combined into the masks that VirtualInputDevice.Update builds; bit
	/// positions follow the indices above, so Left with DigRight gives 4 | 16 = 20.
	/// </summary>
	public const int bit_Up = (1 << 0);
	public const int bit_Down = (1 << 1);
	public const int bit_Left = (1 << 2);
	public const int bit_Right = (1 << 3);
	public const int bit_DigRight = (1 << 4);
	public const int bit_DigLeft = (1 << 5);
}

public class InputDefine
{
	/// <summary>
	/// Maps Unity key codes to display names, with Japanese text for keypad and modifier keys, bare
	/// digits for the Alpha keys and arrow symbols for the arrow keys. Keys not listed have no
	/// entry, and the dictionary indexer throws for them, so callers should use ContainsKey or
	/// TryGetValue.
	/// </summary>
	public static Dictionary< KeyCode, string > keyCodeToName = new Dictionary<KeyCode, string>(){
		{ KeyCode.Space, "Space" },
		{ KeyCode.Asterisk, "Asterisk" },
		{ KeyCode.Plus, "Plus" },
		{ KeyCode.Comma, "Comma" },
		{ KeyCode.Minus, "Minus" },
		{ KeyCode.Period, "Period" },
		{ KeyCode.Backspace, "Backspace" },
		{ KeyCode.Delete, "Delete" },
		{ KeyCode.Tab, "Tab" },
		{ KeyCode.Exclaim, "Exclaim" },
		{ KeyCode.DoubleQuote, "DoubleQuote" },
		{ KeyCode.Hash, "Hash" },
		{ KeyCode.Dollar, "Dollar" },
		{ KeyCode.Ampersand, "Ampersand" },
		{ KeyCode.Quote, "Quote" },
		{ KeyCode.LeftParen, "LeftParen" },
		{ KeyCode.RightParen, "RightParen" },
		{ KeyCode.Slash, "Slash" },
		{ KeyCode.Colon, "Colon" },
		{ KeyCode.Semicolon, "Semicolon" },
		{ KeyCode.Less, "Less" },
		{ KeyCode.Equals, "Equals" },
		{ KeyCode.Greater, "Greater" },
		{ KeyCode.Question, "Question" },
		{ KeyCode.At, "At" },
		{ KeyCode.LeftBracket, "LeftBracket" },
		{ KeyCode.Backslash, "Backslash" },
		{ KeyCode.RightBracket, "RightBracket" },
		{ KeyCode.Caret, "Caret" },
		{ KeyCode.Underscore, "Underscore" },
		{ KeyCode.BackQuote, "BackQuote" },
		{ KeyCode.A, "A" },
		{ KeyCode.B, "B" },
		{ KeyCode.C, "C" },
		{ KeyCode.D, "D" },
		{ KeyCode.E, "E" },
		{ KeyCode.F, "F" },
		{ KeyCode.G, "G" },
		{ KeyCode.H, "H" },
		{ KeyCode.I, "I" },
		{ KeyCode.J, "J" },
		{ KeyCode.K, "K" },
		{ KeyCode.L, "L" },
		{ KeyCode.M, "M" },
		{ KeyCode.N, "N" },
		{ KeyCode.O, "O" },
		{ KeyCode.P, "P" },
		{ KeyCode.Q, "Q" },
		{ KeyCode.R, "R" },
		{ KeyCode.S, "S" },
		{ KeyCode.T, "T" },
		{ KeyCode.U, "U" },
		{ KeyCode.V, "V" },
		{ KeyCode.W, "W" },
		{ KeyCode.X, "X" },
		{ KeyCode.Y, "Y" },
		{ KeyCode.Z, "Z" },
		{ KeyCode.Alpha0, "0" },
		{ KeyCode.Alpha1, "1" },
		{ KeyCode.Alpha2, "2" },
		{ KeyCode.Alpha3, "3" },
		{ KeyCode.Alpha4, "4" },
		{ KeyCode.Alpha5, "5" },
		{ KeyCode.Alpha6, "6" },
		{ KeyCode.Alpha7, "7" },
		{ KeyCode.Alpha8, "8" },
		{ KeyCode.Alpha9, "9" },
		{ KeyCode.F1, "F1" },
		{ KeyCode.F2, "F2" },
		{ KeyCode.F3, "F3" },
		{ KeyCode.F4, "F4" },
		{ KeyCode.F5, "F5" },
		{ KeyCode.F6, "F6" },
		{ KeyCode.F7, "F7" },
		{ KeyCode.F8, "F8" },
		{ KeyCode.F9, "F9" },
		{ KeyCode.F10, "F10" },
		{ KeyCode.F11, "F11" },
		{ KeyCode.F12, "F12" },
		{ KeyCode.F13, "F13" },
		{ KeyCode.F14, "F14" },
		{ KeyCode.F15, "F15" },
		{ KeyCode.Keypad0, "テンキー 0" },
		{ KeyCode.Keypad1, "テンキー 1" },
		{ KeyCode.Keypad2, "テンキー 2" },
		{ KeyCode.Keypad3, "テンキー 3" },
		{ KeyCode.Keypad4, "テンキー 4" },
		{ KeyCode.Keypad5, "テンキー 5" },
		{ KeyCode.Keypad6, "テンキー 6" },
		{ KeyCode.Keypad7, "テンキー 7" },
		{ KeyCode.Keypad8, "テンキー 8" },
		{ KeyCode.Keypad9, "テンキー 9" },
		{ KeyCode.KeypadEnter, "テンキー Enter" },
		{ KeyCode.KeypadEquals, "テンキー =" },
		{ KeyCode.KeypadPeriod, "テンキー ." },
		{ KeyCode.KeypadDivide, "テンキー /" },
		{ KeyCode.KeypadMultiply, "テンキー *" },
		{ KeyCode.KeypadMinus, "テンキー -" },
		{ KeyCode.KeypadPlus, "テンキー +" },
		{ KeyCode.UpArrow, "↑" },
		{ KeyCode.DownArrow, "↓" },
		{ KeyCode.RightArrow, "→" },
		{ KeyCode.LeftArrow, "←" },
		{ KeyCode.Insert, "Inert" },
		{ KeyCode.Home, "Home" },
		{ KeyCode.End, "End" },
		{ KeyCode.PageUp, "PageUp" },
		{ KeyCode.PageDown, "PageDown" },
		{ KeyCode.RightShift, "右Shiftキー" },
		{ KeyCode.LeftShift, "左Shiftキー" },
		{ KeyCode.RightControl, "右Ctrlキー" },
		{ KeyCode.LeftControl, "左Ctrlキー" },
		{ KeyCode.RightAlt, "右Altキー" },
		{ KeyCode.LeftAlt, "左Altキー" },
		{ KeyCode.Return, "Enter" },
	};
}
