/*
 * Static helpers used across the game: searching the scene hierarchy, geometry, converting between
 * orthographic UI-camera world units and screen pixels, formatting times and units, validating
 * strings, and a small license cache kept in PlayerPrefsExt. Most helpers stand alone. The UI rect
 * builders share GetNormScreenPosition and GetScreenToWorldRatio, and they fall back to
 * HUDController's UICamera when no camera is passed. IsValidEmail and DomainMapper communicate
 * through the static invalidAddress flag, which IsValidEmail resets before each run. The license
 * helpers share string keys: MarkGreen and MarkLocked write the state, UpdateCache writes an
 * expiry ten days ahead, and CacheLicense, IsLocked and IsCacheExpire read them back.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

public class GameUtil
{
    /// <summary>
    /// Set by DomainMapper during IsValidEmail's regex replacement and read by IsValidEmail
    /// straight afterwards; it has no meaning outside that call.
    /// </summary>
    private static bool invalidAddress;

    /// <summary>
    /// Searches parentGO itself and its active descendants, in the order Unity returns them, and
    /// returns the first whose name matches exactly. Returns null when none matches; with duplicate
    /// names the first one found wins.
    /// </summary>
    public static GameObject FindChildByName(GameObject parentGO, string childName)
    {
        Component[] trChilds = parentGO.GetComponentsInChildren(typeof(Transform));
        GameObject returnGO = null;
        foreach(Component trChild in trChilds)
        {
            if(trChild.gameObject.name == childName)
            {
                returnGO = trChild.gameObject;
                break;
            }
        }
        return returnGO;
    }

    /// <summary>
    /// Sets the flag on go and then on each descendant, so every child's own activeSelf changes
    /// too, not only the state it inherits from the parent.
    /// </summary>
    public static void SetActiveRecursively(GameObject go, bool active)
    {
        go.SetActive(active);
        
        foreach( Transform child in go.transform)
        {
                SetActiveRecursively(child.gameObject, active);
        }
    }
	
	/// <summary>
	/// Averages the world positions of parentGO and all its active descendants, so the count is at
	/// least one. Example: a parent at (0,0,0) with children at (2,0,0) and (4,0,0) gives (2,0,0).
	/// </summary>
	public static Vector3 GetGameObjectCenterPosition(GameObject parentGO)
	{
		Vector3 vCentre = Vector3.zero;
		Transform[] trChilds = parentGO.GetComponentsInChildren<Transform>();
		foreach(Transform trChild in trChilds)
        {
            vCentre += trChild.position;
        }
		return vCentre/(float)trChilds.Length;
	}
	
	/// <summary>
	/// Parses the integer between the first lhs and the last rhs. Example: "wheel[12]" with '[' and
	/// ']' takes the substring "12" and returns 12. int.Parse throws when that text is not an
	/// integer.
	/// </summary>
	public static int GetNumberBetweenCharacters(string objName, char lhs, char rhs)
	{
		return int.Parse(objName.Substring(objName.IndexOf(lhs)+1,objName.LastIndexOf(rhs) - objName.IndexOf(lhs) - 1));
	}
	
	/// <summary>
	/// Projects vPoint onto segment AB. t is the projected distance from vA in world units and
	/// tNorm is t as a fraction of the length. Both are written before clamping, so they can be
	/// negative or beyond the end. Example: A(0,0,0), B(10,0,0), P(4,3,0) gives t=4, tNorm=0.4 and
	/// returns (4,0,0). P(-2,1,0) gives t=-2, tNorm=-0.2 and returns A.
	/// </summary>
	public static Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint, ref float t, ref float tNorm) 
	{
	  var vVector = vPoint - vA; 
	  var vVector1 = (vB - vA).normalized; 
	  var distance = Vector3.Distance(vA, vB);
		
		// On a near-zero-length segment the direction and tNorm would be meaningless, so both
		// outputs are zeroed and vA is returned.
		if ( distance < 0.0001f )
		{
			t 		= 0f;
			tNorm 	= 0f;
			return vA;	
		}
	  
	  t = Vector3.Dot(vVector1, vVector);
	  tNorm = t/distance;
		
		if ( t <= 0f) 
		{
			return vA; 	
		}
		
		if ( t >= distance ) 
		{
			return vB; 	
		}
	  
	  var vVector2 = vVector1 * t; 
	  var vPoint2 = vA + vVector2; 
	  return vPoint2; 
	}
	
	/// <summary>
	/// Maps an orthographic position to 0..1 screen fractions, measured from the world origin
	/// rather than from the camera's position; z passes through unchanged. Example: with
	/// orthographicSize 5 and aspect 2, x=-10 gives 0, x=0 gives 0.5, x=10 gives 1, and y=5 gives
	/// 1.
	/// </summary>
	public static Vector3 GetNormScreenPosition(Vector3 v3Position, Camera camera = null)
	{
		Camera cam = camera;
		if(camera == null)
		{
			cam = HUDController.GetInstance().UICamera;
		}
		v3Position.x = (v3Position.x + cam.orthographicSize*cam.aspect) / (cam.orthographicSize*cam.aspect*2f);
		v3Position.y = (v3Position.y + cam.orthographicSize) / (cam.orthographicSize*2f);
		return v3Position;
	}
	
	/// <summary>
	/// Builds a GUI pixel Rect centred on a UI-space position, with width and height given in world
	/// units. The camera is the argument if given, else the HUD UICamera, else the first root-level
	/// camera named "UICamera".
	/// </summary>
	public static Rect CreateRectAroundUIShape(Vector3 v3CenterPosition, float width, float height, float scaleX = 1f, float scaleY = 1f, Camera camera = null)
	{
		Camera cam = camera;
		if(camera == null)
		{
			if(HUDController.GetInstance() != null)
			{
				cam = HUDController.GetInstance().UICamera;
			}
			else
			{
				Camera[] cams = Camera.allCameras;
		        foreach (Camera c in cams)
		        {
		            if (c.name == "UICamera" && c.transform.parent == null)
		            {
		                cam = c;
						break;
		            }
		        }
			}
		}
		
		// GetScreenToWorldRatio gives pixels per world unit. Example: Screen.height 768 with
		// orthographicSize 384 gives 1, so width 100 with scaleX 2 becomes 200 pixels and x is the
		// centre pixel minus 100.
		width *= GetScreenToWorldRatio(cam) * scaleX;
		height *= GetScreenToWorldRatio(cam) * scaleY;
		
		return new Rect(GameUtil.GetNormScreenPosition(v3CenterPosition, cam).x*Screen.width - width/2f, GameUtil.GetNormScreenPosition(v3CenterPosition, cam).y*Screen.height - height/2f, width, height);
	}
	
	/// <summary>
	/// Swaps the axes. The rect's width comes from the given height times scaleX, and its height
	/// from the given width times scaleY. The scales are applied after the pixel conversion, and
	/// the origin shifts by half the added size: x moves back and y moves forward. Example: a
	/// converted height of 50 with scaleX 1.5 gives a rect width of 75 and moves x back 12.5.
	/// </summary>
	public static Rect CreateRectAroundUIFlippedShape(Vector3 v3PositionBottomLeft, float width, float height, float scaleX = 1f, float scaleY = 1f, Camera camera = null)
	{
		Camera cam = camera;
		if(camera == null)
		{
			cam = HUDController.GetInstance().UICamera;
		}
		
		width *= GetScreenToWorldRatio(cam);
		height *= GetScreenToWorldRatio(cam);
		
		return new Rect(GameUtil.GetNormScreenPosition(v3PositionBottomLeft, cam).x*Screen.width - (height*scaleX - height)/2f, GameUtil.GetNormScreenPosition(v3PositionBottomLeft, cam).y*Screen.height + (width*scaleY - width)/2f, height*scaleX, width*scaleY);
	}
	
	/// <summary>
	/// The orthographic camera shows 2*orthographicSize world units across Screen.height pixels, so
	/// this is pixels per world unit.
	/// </summary>
	public static float GetScreenToWorldRatio(Camera camera)
	{
		return (Screen.height)/camera.orthographicSize/2f;
	}
	
	/// <summary>
	/// Inverse of GetScreenToWorldRatio for the HUD UICamera: world units per pixel.
	/// </summary>
	public static float GetWorldToScreenRatio()
	{
		return HUDController.GetInstance().UICamera.orthographicSize * 2f / Screen.height;
	}
	
	/// <summary>
	/// Folds the angle by a single 360 step, and only when it lies outside -360..360, then clamps.
	/// Example: 370 becomes 10 before clamping, while 800 becomes 440 and is left to the clamp.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max)
	{
	    if (angle < -360F)
	        angle += 360F;
	
	    if (angle > 360F)
	        angle -= 360F;
		
		return Mathf.Clamp (angle, min, max);
	}
	
	/// <summary>
	/// Example: Round(3.14159, 2) scales by 100 to 314.159, rounds to 314 and returns 3.14.
	/// Negative decimals round to tens, hundreds and so on.
	/// </summary>
	public static float Round (float val, int decimals)
	{
		float factor = Mathf.Pow(10f, decimals);
		return Mathf.Round(val*factor)/factor;
	}
	
	public static string getFormattedTime(float currentTime, bool includeMilli = false)
	{
		// The cast applies to currentTime before dividing, so minutes and seconds come from whole
		// seconds. Example: 125.37 gives 02:05, or 02:05:37 with includeMilli, whose third field
		// is hundredths of a second.
		int minutes = (int)currentTime/60;
       	int seconds = (int)currentTime%60;
       	if(includeMilli)
		{
			return string.Format("{0:00}:{1:00}:{2:00}",(int)minutes,(int)seconds,(int)(currentTime*100)%100);
		}
		else
		{
			return string.Format("{0:00}:{1:00}",(int)minutes,(int)seconds);
		}
	}
	
	/// <summary>
	/// Seconds are zero-padded but minutes are not: 65 gives "1:05" and 605 gives "10:05".
	/// </summary>
	public static string GetFormatedTimeForAchievement(int currentTime)
	{
		int minutes = currentTime / 60;
		int seconds = currentTime % 60;
		string strSeconds= seconds.ToString();
		if(strSeconds.Length < 2)
		{
			strSeconds = "0" + strSeconds;
		}
		string strMinute = minutes.ToString();
		string strTime = strMinute + ":" + strSeconds;
               
		return strTime;
	}
	
	/// <summary>
	/// Splits whole seconds into hours, minutes and seconds, each padded to two digits. Example:
	/// 3725 gives "01:02:05". Hours are also taken modulo 60, so 60 hours or more wrap around.
	/// </summary>
	public static string GetFormatedTimeForLB(int currentTime)
	{
		int seconds = currentTime % 60;

		currentTime = (int)(Mathf.Floor((float)(currentTime / 60)));
		
		int minutes = currentTime %60;
       
		currentTime = (int)(Mathf.Floor((float)(currentTime / 60)));

		int hours =	currentTime % 60;
		
		currentTime = (int)(Mathf.Floor((float)(currentTime / 60)));

		string strhours = hours.ToString();
        if (strhours.Length < 2)
        {
            strhours = "0" + strhours;
        }
		
        string strminutes = minutes.ToString();
        if (strminutes.Length < 2)
        {
            strminutes = "0" + strminutes;
        }
        string strseconds = seconds.ToString();
        if (strseconds.Length < 2)
        {
            strseconds = "0" + strseconds;
        }

        string strTime = strhours + ":" + strminutes + ":" + strseconds;
		
		return strTime;
	}
	
	/// <summary>
	/// Rescales each GUITexture's pixelInset from the CONST.BASE_WIDTH by BASE_HEIGHT layout to the
	/// current screen and adds CONST.UI_Y_OFFSET to y. The "uiChecked" tag marks processed objects,
	/// so a repeat call does not scale them twice. Every element must be a GUITexture, because the
	/// foreach casts each one.
	/// </summary>
	public static void AdjustGUITexture(UnityEngine.Object[] array)
	{
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		float scaleX = screenWidth/CONST.BASE_WIDTH;
		float scaleY = screenHeight/CONST.BASE_HEIGHT;
		
		foreach(GUITexture tex in array)
		{
			if(tex.gameObject.tag != "uiChecked")
			{
				tex.gameObject.tag = "uiChecked";
				tex.pixelInset = new Rect(tex.pixelInset.x*scaleX, tex.pixelInset.y*scaleY + CONST.UI_Y_OFFSET, tex.pixelInset.width*scaleX, tex.pixelInset.height*scaleY);
			}
		}
	}

	public static void AdjustGUIText(UnityEngine.Object[] array)
	{
        Debug.Log("TEST");

        if (CONST.IS_IPAD)
        {
            foreach (GUIText text in array)
            {
                if (text.gameObject.tag != "uiChecked")
                {
                    text.gameObject.tag = "uiChecked";
                    string fontName = text.font.name;

                    if (fontName.IndexOf("DIGI") > -1)
                    {
                        continue;
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so each channel ranges from 0/255 to
	/// 254/255. Alpha is always 1.
	/// </summary>
	public static Color GetRandomColor()
	{
		return new Color(UnityEngine.Random.Range(0, 255)/255f,UnityEngine.Random.Range(0, 255)/255f,UnityEngine.Random.Range(0, 255)/255f,255/255f);	
	}
	
	public static void ShowAssetsLog()
	{
		Debug.Log("All " + UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Object)).Length);
		Debug.Log("Textures "  + UnityEngine.Object.FindObjectsOfType(typeof(Texture)).Length);
		Debug.Log("AudioClips "  + UnityEngine.Object.FindObjectsOfType(typeof(AudioClip)).Length);
		Debug.Log("Meshes "  + UnityEngine.Object.FindObjectsOfType(typeof(Mesh)).Length);
		Debug.Log("Materials "  + UnityEngine.Object.FindObjectsOfType(typeof(Material)).Length);
		Debug.Log("GameObjects "  + UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Length);
		Debug.Log("Components "  + UnityEngine.Object.FindObjectsOfType(typeof(Component)).Length);
	}
	
	/// <summary>
	/// Logs each distinct main texture of the scene renderers' shared materials once, keyed as
	/// name_WIDTHxHEIGHT.
	/// </summary>
	public static void ShowTextureLog()
	{
	    ArrayList textureList = new ArrayList();
	
	    UnityEngine.Object[] _textures = UnityEngine.Object.FindObjectsOfType(typeof(Renderer));
	
		foreach(Renderer texture in _textures)
	    {
	      if(texture.sharedMaterial.mainTexture)
	      {
	        string _textureInfo = texture.sharedMaterial.mainTexture.name + "_" + texture.sharedMaterial.mainTexture.width + "x" + texture.sharedMaterial.mainTexture.height;
	        if(!textureList.Contains(_textureInfo))
	        {
	          textureList.Add(_textureInfo);
	          Debug.Log(_textureInfo);
	        }  
	      }  
	    }
	}

    /// <summary>
    /// Rounds to whole metres: 100 ft is 30.48, which gives 30.
    /// </summary>
    public static int FtToMeter(int ft)
    {
        return Mathf.RoundToInt(ft * 0.3048f);
    }

    public static int MileToKm(int ml)
    {
        return Mathf.RoundToInt(ml * 1.609344f);
    }

	/// <summary>
	/// The float overload still rounds to a whole kilometre: 2.5 mi is 4.02, which gives 4.
	/// </summary>
	public static float MileToKm(float ml)
    {
        return Mathf.Round(ml * 1.609344f);
    }

	/// <summary>
	/// Rounds to one decimal: 10 km is 6.21371, times 10 is 62.1371, rounded is 62, and the result
	/// is 6.2.
	/// </summary>
	public static float KmToMile(float km)
    {
        return Mathf.Round(km * 0.621371f * 10)/10;
    }

    public static bool ContainsOnlyASCIICharacter(string input)
    {
        return !(Regex.IsMatch(input, @"[^\u0000-\u0080]+"));
    }
	
	/// <summary>
	/// Drops every run of non-word characters by splitting on them and joining the pieces; letters,
	/// digits and underscore stay. Example: "Jo hn-99!" splits into "Jo", "hn", "99" and "", giving
	/// "John99".
	/// </summary>
	public static string ValidateName(string name)
	{
		string strReplaced = string.Empty;
		string[] specialChars = Regex.Split(name, @"\W+");
		foreach ( string strCharacter in specialChars)
		{
			if ( strCharacter.Length > 0 )
			{
				strReplaced+=strCharacter;
			}
		}
		name = strReplaced;
		return name;
	}

	public static bool IsValidEmail(string strIn)
    {
        // Reset here because the flag is static and would otherwise keep a failure from an earlier
        // call.
        invalidAddress = false;
        if (String.IsNullOrEmpty(strIn))
            return false;

        // Use IdnMapping class to convert Unicode domain names.
        strIn = Regex.Replace(strIn, @"(@)(.+)$", new MatchEvaluator(DomainMapper));

        // A domain that DomainMapper could not convert rejects the address before the format check
        // runs.
        if (invalidAddress)
            return false;

        // Return true if strIn is in valid e-mail format.
        return Regex.IsMatch(strIn,
               @"^(?(" + "\")(\"[^\"]+?\"@)|" +
               @"(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +  
               @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
                RegexOptions.IgnoreCase);
    }
	
	/// <summary>
	/// Counts each {...} pair lazily, so "{0} of {1}" gives 2 and "{0}{0}" also gives 2. The count
	/// is logged too.
	/// </summary>
	public static int GetStringFormatNbArgs ( string szFormat )
    {
        string pattern = @"{(.*?)}";
		
		var matches = Regex.Matches(szFormat, pattern);
		Debug.Log(szFormat+ " = "+ matches.Count);
		return matches.Count;
	}

    /// <summary>
    /// Group 1 is the "@" and group 2 is everything after it. If the IDN conversion fails, the
    /// domain is returned unchanged and invalidAddress is set for IsValidEmail to check.
    /// </summary>
    private static string DomainMapper(Match match)
    {
        // Use IdnMapping class to convert Unicode domain names.
        IdnMapping idn = new IdnMapping();

        // Pull out and process domain name (throws ArgumentException on invalid).
        string domainName = match.Groups[2].Value;
        try {
            domainName = idn.GetAscii(domainName);
        }
        catch (ArgumentException) {
            invalidAddress = true;
        }
        return match.Groups[1].Value + domainName;
    }
	
	/// <summary>
	/// Returns the stored identifier. When only the default is found, it first stores
	/// SystemInfo.deviceUniqueIdentifier and reads it back to confirm the write. If the read-back
	/// still equals the default, an error is logged and the default is returned.
	/// </summary>
	public static string GetSavedUDID()
    {
        string strReturnUUID = string.Empty;
        strReturnUUID = PlayerPrefs.GetString(CONST.UUID_KEY, CONST.DEFAULT_UUID);

        if (strReturnUUID == CONST.DEFAULT_UUID)
        {
            PlayerPrefs.SetString(CONST.UUID_KEY, SystemInfo.deviceUniqueIdentifier);
            strReturnUUID = PlayerPrefs.GetString(CONST.UUID_KEY, CONST.DEFAULT_UUID);

            if (strReturnUUID == CONST.DEFAULT_UUID)
            {
                Debug.LogError("FATAL ERROR - CANNOT FETCH UUID");
            }
        }

        return strReturnUUID;
    }
	
	public static string GetUUID()
    {
        return SystemInfo.deviceUniqueIdentifier;
	}
	
	/// <summary>
	/// Keys and limits for the license cache. VALID_DAYS is how far ahead UpdateCache sets the
	/// expiry, and LICENSE_COUNTER is the highest counter value that is still allowed.
	/// </summary>
	private static string KEY_VALID_TIME = "KEY_VALID_TIME";
	private static string KEY_RESPONSE = "KEY_CACHE_RESPONSE";
	private static string KEY_LICENSE_COUNTER = "KEY_LICENSE_COUNTER";
	private static int VALID_DAYS = 10;
	private static int LICENSE_COUNTER = 10;

	/// <summary>
	/// Counter values 0 to 10 are valid. After the eleventh UpdateLicenseCounter the stored 11
	/// exceeds the limit and this returns true.
	/// </summary>
	public static bool IsCounterInvalid()
    {
		int count = PlayerPrefsExt.GetInt(KEY_LICENSE_COUNTER, 0);
		if ( count > LICENSE_COUNTER)
		{
			return true;
		} 
		return false;
	}

    public static void UpdateLicenseCounter()
    {
		int count = PlayerPrefsExt.GetInt(KEY_LICENSE_COUNTER, 0);
		count++;
		PlayerPrefsExt.SetInt(KEY_LICENSE_COUNTER, count);
	}

    /// <summary>
    /// Returns true when checking is enabled and either the cached state is not ACCEPTED or local
    /// time has passed the stored expiry. KEY_VALID_TIME must hold the ToBinary number written by
    /// UpdateCache, because Int64.Parse throws on empty or non-numeric text.
    /// </summary>
    public static bool IsCacheExpire()
    {
        if (!CONST.ENABLE_LVL_CHECK)
            return false;
		
		if ( CacheLicense () != eLicenseState.ACCEPTED )
		{
			return true;
		} 
		
		string timeString = PlayerPrefsExt.GetString(KEY_VALID_TIME,string.Empty);
		Int64 dateCache = Int64.Parse(timeString);
		DateTime fromBinaryDate = DateTime.FromBinary(dateCache);
		
		if ( DateTime.Now.CompareTo(fromBinaryDate) > 0 )
		{
			return true;
		}
		return false;
	}

    public static bool IsLocked()
    {
		string value = PlayerPrefsExt.GetString(KEY_RESPONSE,eLicenseState.INIT.ToString());
		if ( value == eLicenseState.STOP.ToString())
		{
			return true;
		} 
		return false;
	}
	
	/// <summary>
	/// Snapshot filled by SaveLicenseInfo and written back by RestoreLicenseInfo. Calling Restore
	/// without an earlier Save writes empty strings.
	/// </summary>
	private static string timeString = string.Empty;
	private static string licenseInfo = string.Empty;

    public static void SaveLicenseInfo()
	{
		timeString = PlayerPrefsExt.GetString(KEY_VALID_TIME,string.Empty);
		licenseInfo = PlayerPrefsExt.GetString(KEY_RESPONSE,eLicenseState.INIT.ToString());
	}

    public static void RestoreLicenseInfo()
	{
		PlayerPrefsExt.SetString(KEY_VALID_TIME,timeString);
		PlayerPrefsExt.SetString(KEY_RESPONSE,licenseInfo);
	}

    /// <summary>
    /// Any stored text other than the ACCEPTED or STOP names, including the INIT default for a
    /// missing key, maps to INIT.
    /// </summary>
    public static eLicenseState CacheLicense()
    {
		string value = PlayerPrefsExt.GetString(KEY_RESPONSE,eLicenseState.INIT.ToString());
		if ( value ==  eLicenseState.ACCEPTED.ToString())
		{
			return eLicenseState.ACCEPTED;
		}
		else if ( value ==  eLicenseState.STOP.ToString())
		{
			return eLicenseState.STOP;
		}
		
		return eLicenseState.INIT;
	}

    /// <summary>
    /// Stores local time plus VALID_DAYS as DateTime.ToBinary text, which IsCacheExpire parses back
    /// with DateTime.FromBinary.
    /// </summary>
    public static void UpdateCache()
    {
		DateTime toBinaryTime = DateTime.Now.AddDays(VALID_DAYS);
		Int64 dateCache = toBinaryTime.ToBinary();
		
		PlayerPrefsExt.SetString(KEY_VALID_TIME, dateCache.ToString());
	}

    public static void MarkGreen()
    {
		PlayerPrefsExt.SetString(KEY_RESPONSE, eLicenseState.ACCEPTED.ToString());
	}

    public static void MarkLocked()
    {
		PlayerPrefsExt.SetString(KEY_RESPONSE, eLicenseState.STOP.ToString());
	}
}
