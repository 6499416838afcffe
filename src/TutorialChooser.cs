/*
 * Chooses the next tutorial and stores progress through PlayerPrefsWrapper. Each tutorial has an
 * enabled flag under its own name, defaulting to enabled, and a shown flag under the name plus
 * "Sh". The last choice is kept under "LastTutor". CurType resumes after the stored choice and
 * walks forward through the enum. NameByType and TypeByName map the four tutorials to their keys,
 * and anything else to an empty string or Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialChooser
{
    private static Dictionary<string, int> jk;
    
    /// <summary>
    /// A one-shot flag: the next CurType call returns Hide and clears it.
    /// </summary>
    private static bool _wasLoading;
    public static bool WasLoading
    {
        get
        {
            return _wasLoading;
        }
        set
        {
            _wasLoading = value;
        }
    }
    
    private const string NAME_0 = "T_Jump";
    private const string NAME_1 = "T_JumpOn";
    private const string NAME_2 = "T_Market";
    private const string NAME_3 = "T_Battle";
    
    private static GameTutorialType LastTutorial
    {
        get { return TypeByName(PlayerPrefsWrapper.GetString("LastTutor", string.Empty)); }
        set { PlayerPrefsWrapper.SetString("LastTutor", NameByType(value)); }
    }
    
    /// <summary>
    /// The search starts one past the stored tutorial and wraps to Jump when it reaches Count - 1,
    /// so the enum order sets the sequence. It takes the first type that is enabled, or not yet
    /// shown, or any type when load is true; with no match the result stays Hide. The result is
    /// stored as last and marked shown.
    /// </summary>
    public static GameTutorialType CurType(bool load = false)
    {
        if (WasLoading)
        {
            WasLoading = false;
            return GameTutorialType.Hide;
        }
        
        GameTutorialType type = GameTutorialType.Hide;
        
        var iType = (int)LastTutorial;
        
        if (++iType >= (int)GameTutorialType.Count - 1)
        {
            iType = (int)GameTutorialType.Jump;
        }
        
        for (; iType < (int)GameTutorialType.Count; ++iType)
        {
            var _type = (GameTutorialType)iType;
            if (Enabled(_type) || load || !IsShowed(_type))
            {
                type = _type;
                break;
            }
        }
        
        LastTutorial = type;
        SetShowed(type);
        
        // The tutorial_end tracking event is sent at most once, when Hide is first returned, and
        // the WasAdxEventTut key records that it was sent.
        if (type == GameTutorialType.Hide && PlayerPrefsWrapper.GetInt("WasAdxEventTut", 0) == 0)
        {
            PlayerPrefsWrapper.SetInt("WasAdxEventTut", 1);
            AdXTracking.Send("tutorial_end", string.Empty, string.Empty);
        }
        
        return type;
    }
    
    public static bool Enabled(GameTutorialType type)
    {
        return Enabled(NameByType(type));
    }
    
    /// <summary>
    /// A missing key counts as enabled, so a tutorial stays available until DisableTexture writes 0
    /// for it.
    /// </summary>
    public static bool Enabled(string name)
    {
        return PlayerPrefsWrapper.GetInt(name, 1) != 0;
    }

    public static void DisableTexture(GameTutorialType type)
    {
        DisableTexture(NameByType(type));
    }
    
    /// <summary>
    /// Writing 0 makes Enabled return false for this name; an empty name, meaning an unmapped type,
    /// is ignored.
    /// </summary>
    public static void DisableTexture(string name)
    {
        if (name != string.Empty)
		{
            PlayerPrefsWrapper.SetInt(name, 0);
		}
    }
    
    private static bool IsShowed(GameTutorialType type)
    {
        return IsShowed(NameByType(type));
    }
    
    /// <summary>
    /// An empty name reads as not shown, without touching prefs.
    /// </summary>
    private static bool IsShowed(string name)
    {
        if (name != string.Empty)
        {
        	return PlayerPrefsWrapper.GetInt(name + "Sh", 0) == 1;
        }
        else
        {
        	return false;
        }
    }
        
    private static void SetShowed(GameTutorialType type)
    {
        SetShowed(NameByType(type));
    }
    
    private static void SetShowed(string name)
    {
        if (name != string.Empty)
		{
            PlayerPrefsWrapper.SetInt(name + "Sh", 1);
		}
    }
    
    /// <summary>
    /// Types other than the four tutorials map to an empty string, which the helpers above treat as
    /// having no key.
    /// </summary>
    private static string NameByType(GameTutorialType type)
    {
        switch (type)
        {
            case GameTutorialType.Jump:
                return NAME_0;
                
            case GameTutorialType.JumpOn:
                return NAME_1;
                
            case GameTutorialType.Market:
                return NAME_2;
                
            case GameTutorialType.Battle:
                return NAME_3;
        }
        
        return string.Empty;
    }
    
    private static GameTutorialType TypeByName(string name)
    {
        switch (name)
        {
            case NAME_0:
				return GameTutorialType.Jump;
				
			case NAME_1:
				return GameTutorialType.JumpOn; 
				
			case NAME_2:
				return GameTutorialType.Market;
				
			case NAME_3:
				return GameTutorialType.Battle;
		}
		
        return GameTutorialType.Hide;
    }
}
