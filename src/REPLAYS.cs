/*
 * Loads recorded drive replays that ship as XML text assets under Resources, and builds the file
 * path used to save new ones. ReadReplay picks one asset from a per-track, per-role folder, either
 * by difficulty band or by a forced score. It deserializes that asset as ReplayXML and copies its
 * snapshots into the caller's Replay. ReplayTutorialReplay does the same for one fixed asset.
 * GetWriteReplayName names a file by level, role and zero-padded score under a platform-dependent
 * data root.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;

public class REPLAYS
{
    private static string REPLAY_EXTENSION = ".dm2r";
    private static string REPLAY_ROOT_IOS = "/Raw/Replays/";
    private static string REPLAY_ROOT_DEFAULT = "/StreamingAssets/Replays/";
    /// <summary>
    /// Pads scores to ten digits, so 12345 becomes 0000012345; for non-negative scores of up to ten
    /// digits, name order then matches numeric order.
    /// </summary>
    private static string REPLAY_FORMAT = "{0:0000000000}";

    /// <summary>
    /// Folder suffixes indexed by (int)eReplayType; ReadReplay appends them after the track's scene
    /// name and GetWriteReplayName after the loaded level name.
    /// </summary>
    private static string[] c_arReplayType = new string[]
    {
        "_leader",
        "_follower",
    };

    private static string GetDataRoot()
    {
        // iPhone and macOS players use the /Raw/ folder under Application.dataPath; every other
        // platform uses /StreamingAssets/.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            return Application.dataPath + REPLAY_ROOT_IOS;
        else
            return Application.dataPath + REPLAY_ROOT_DEFAULT;
    }

    // READING TUTORIAL REPLAY. TO BE USED ONLY IN TUTORIAL
    public static bool ReplayTutorialReplay(ref Replay outReplay)
    {
        // Always reads this one fixed asset, with no difficulty or score selection.
        string resPath = "_SHARED/Replays/tutorial/tutorial";
        TextAsset bindata = Resources.Load(resPath) as TextAsset;

        XmlSerializer deserializer = new XmlSerializer(typeof(ReplayXML));
        MemoryStream memStream = new MemoryStream(bindata.bytes);

        ReplayXML readReplay = deserializer.Deserialize(memStream) as ReplayXML;
        if (readReplay == null)
        {
            Debug.LogError("Replay deserialization failed!");
            return false;
        }

        Debug.Log("NBSNAPS=" + readReplay.m_arSnapshots.Count);

        int index = 0;

        foreach (snapShot snap in readReplay.m_arSnapshots)
        {
            // outReplay.m_arSnapshots must already be allocated with at least as many slots as the
            // file holds; slots past the copied count keep their old contents, and m_nbSnaps marks
            // where the valid data ends.
            outReplay.m_arSnapshots[index] = snap;

            ++index;
        }

        outReplay.m_nbSnaps = readReplay.m_arSnapshots.Count;

        if (outReplay == null)
        {
            Debug.LogError("Replay deserialization failed!");
            return false;
        }

        return true;
    }

    public static bool ReadReplay(ref Replay outReplay, eGameDifficulty diff, eReplayType type, eTrack track)
    {
        // Example: a track whose scene name is track_5 and a leader replay give
        // _SHARED/Replays/track_5_leader, a folder that Resources.LoadAll loads whole.
        string resPath = "_SHARED/Replays/" + TRACKS.GetSceneNameFromTrack(track) + c_arReplayType[(int)type];
        Debug.Log("resPath=" + resPath);

        UnityEngine.Object[] result = Resources.LoadAll(resPath);
        if (result.Length == 0)
        {
            Debug.LogError("No replays found in resources loadall");
            return false;
        }

        // sort for easier replay selection based on score
        Array.Sort(result, delegate(UnityEngine.Object obj1, UnityEngine.Object obj2)
        {
            // Orders assets by name; when names hold zero-padded scores, this puts the lowest
            // scores first, which the difficulty bands below rely on.
            return obj1.name.CompareTo(obj2.name);
        });

        int index = 0;

        if (CHEATS.s_forceReplayScore == -1)
        {
            int nbTxtAssets = result.Length;

            // Splits the sorted list into three bands and picks at random inside the band of the
            // chosen difficulty. Example: 10 assets give offset 4; difficulty value 2 gives 8 plus
            // 0 to 3, and 10 or 11 is clamped to 9, the last asset.
            int offset = (int)Mathf.Ceil(nbTxtAssets / 3f);

            index = offset * (int)diff + UnityEngine.Random.Range(0, offset);

            index = Mathf.Min(index, nbTxtAssets - 1);

        }
        else
        {
            int nbTxtAssets = result.Length;

            for (int txtIndex = 0; txtIndex < nbTxtAssets; ++txtIndex)
            {
                TextAsset txtAsset = result[txtIndex] as TextAsset;

                // Every asset name must parse as an int here or int.Parse throws; when no name
                // equals the forced score, index stays 0 and the lowest-sorted replay is used.
                int score = int.Parse(txtAsset.name);

                if (score == CHEATS.s_forceReplayScore)
                {
                    index = txtIndex;

                    break;
                }
            }
        }

        TextAsset bindata = result[index] as TextAsset;

        Debug.Log("Reading replay : " + bindata.name);

        if (!bindata)
        {
            Debug.LogError("Cannot cast replay file as text asset!");
            return false;
        }

        XmlSerializer deserializer = new XmlSerializer(typeof(ReplayXML));
        MemoryStream memStream = new MemoryStream(bindata.bytes);

        ReplayXML readReplay = deserializer.Deserialize(memStream) as ReplayXML;
        if (readReplay == null)
        {
            Debug.LogError("Replay deserialization failed!");
            return false;
        }

        Debug.Log("NBSNAPS=" + readReplay.m_arSnapshots.Count);

        index = 0;

        foreach (snapShot snap in readReplay.m_arSnapshots)
        {
            outReplay.m_arSnapshots[index] = snap;

            ++index;
        }

        outReplay.m_nbSnaps = readReplay.m_arSnapshots.Count;

        if (outReplay == null)
        {
            Debug.LogError("Replay deserialization failed!");
            return false;
        }

        return true;
    }

    public static string GetWriteReplayName(eReplayType type, long score)
    {
        // Example: a leader replay with score 12345 on level track_5 gives the data root followed
        // by track_5_leader/0000012345.dm2r.
        return GetDataRoot() + Application.loadedLevelName + c_arReplayType[(int)type] + "/" + string.Format(REPLAY_FORMAT, score) + REPLAY_EXTENSION;
    }

}
