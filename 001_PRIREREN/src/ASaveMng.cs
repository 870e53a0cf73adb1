/// <summary>
/// Holds one shared set of twenty per-slot best scores and twenty mission counters, and moves them
/// between memory and either a binary file under the app's persistent data folder or a
/// caller-supplied byte array. Each value is stored as the four bytes BitConverter gives, so the
/// layout follows the machine's byte order: all scores first, then the mission block. load and save
/// take the mission block from PRIREREN.SaveManager's MissionStats, while getData and loadData use
/// the local missions_ array. save writes only while operation_ is true.
/// </summary>
public class ASaveMng
{

    private int[] scores_;
    private int[] missions_;
    /// <summary>
    /// Set by the static constructor, so Instance hands back the same object on every call.
    /// </summary>
    private static ASaveMng instance_;

    private string save_dir_ = (UnityEngine.Application.persistentDataPath + "/PRIREREN_Savegames");
    private string save_file_ = "smng";

    /// <summary>
    /// When false, save returns without touching the file; load, delete and the byte-array methods
    /// ignore this flag.
    /// </summary>
    public bool operation_ = true;

    private ASaveMng()
    {
        scores_ = new int[20];
        missions_ = new int[20];

        for (int a = 0; a < 20; a++)
        {
            scores_[a] = 0;
            missions_[a] = 0;
        }
    }

    static ASaveMng()
    {
        instance_ = new ASaveMng();
    }

    public static ASaveMng Instance
    {
        get
        {
            return instance_;
        }
    }




    public void load()
    {
        if (!System.IO.Directory.Exists(save_dir_))
        {
            System.IO.Directory.CreateDirectory(save_dir_);
        }

        // With no file, the current values stay as they are, for example all zero on a first run.
        if (System.IO.File.Exists((save_dir_ + "/" + save_file_)))
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(System.IO.File.Open((save_dir_ + "/" + save_file_), System.IO.FileMode.Open, System.IO.FileAccess.Read));

            // Reads twenty four-byte values in order; a file shorter than that makes ReadBytes
            // return fewer than 4 bytes, and BitConverter.ToInt32 then throws.
            for(int a=0; a<scores_.Length;a++)
            {
                scores_[a] = bytes2Int(br.ReadBytes(4));
            }

            // File missions are read into PRIREREN.SaveManager's MissionStats, not into missions_, so
            // its length decides how many ints are consumed.
            int[] missions = PRIREREN.SaveManager.Instance.MissionStats;

            for (int a = 0; a < missions.Length; a++)
            {
                missions[a] = bytes2Int(br.ReadBytes(4));
            }

            br.Close();
            br = null;
        }
    }

    public void save()
    {
        if (operation_ == true)
        {
            // FileMode.Create truncates any existing file, so the whole layout is rewritten; the
            // folder is not created here, only in load.
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(System.IO.File.Open((save_dir_ + "/" + save_file_), System.IO.FileMode.Create, System.IO.FileAccess.Write));

            for (int a = 0; a < scores_.Length; a++)
            {
                bw.Write(int2Bytes(scores_[a]));
            }

            // This is the same MissionStats array that load fills, so a save followed by a load
            // round-trips the mission block.
            int[] missions = PRIREREN.SaveManager.Instance.MissionStats;

            for (int a = 0; a < missions.Length; a++)
            {
                bw.Write(int2Bytes(missions[a]));
            }

            bw.Close();
            bw = null;
        }
    }

    /// <summary>
    /// A missing folder or file makes this a no-op, and the in-memory scores are not reset.
    /// </summary>
    public void delete()
    {
        if (!System.IO.Directory.Exists(save_dir_))
        {
            return;
        }

        if (System.IO.File.Exists((save_dir_ + "/" + save_file_)))
        {
            System.IO.File.Delete((save_dir_ + "/" + save_file_));
        }
    }

    /// <summary>
    /// Keeps the maximum: a stored 80 stays for setScore(3, 50), and 120 replaces it; id outside
    /// 0-19 makes the array access throw.
    /// </summary>
    public void setScore(int id, int score)
    {
        if (scores_[id] < score)
        {
            scores_[id] = score;
        }
    }

    /// <summary>
    /// Returns the live array, so a caller's writes change the stored scores.
    /// </summary>
    public int[] get_scores()
    {
        return scores_;
    }

    public int[] get_missions()
    {
        return missions_;
    }

    /// <summary>
    /// Expects the getData layout of 160 bytes: twenty scores, then twenty values read into
    /// missions_.
    /// </summary>
    public void loadData(byte[] data)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
        System.IO.BinaryReader br = new System.IO.BinaryReader(ms);

        for (int a = 0; a < scores_.Length; a++)
        {
            scores_[a] = bytes2Int(br.ReadBytes(4));
        }

        for (int a = 0; a < missions_.Length; a++)
        {
            missions_[a] = bytes2Int(br.ReadBytes(4));
        }

        br.Close();
        br = null;
        ms.Close();
        ms.Dispose();
        ms = null;
    }

    public byte[] getData()
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);

        for (int a = 0; a < scores_.Length; a++)
        {
            bw.Write(int2Bytes(scores_[a]));
        }

        foreach (int i in missions_)
        {
            bw.Write(int2Bytes(i));
        }

        // Closing the writer flushes it, and MemoryStream.ToArray still works after the stream is
        // closed.
        bw.Close();
        bw = null;

        byte[] res = ms.ToArray();

        ms.Close();
        ms.Dispose();
        ms = null;

        return res;
    }

    /// <summary>
    /// Plain sum of all twenty scores; very large values wrap around in unchecked int arithmetic.
    /// </summary>
    public int getTotalScore()
    {
        int total = 0;
        for (int a = 0; a < scores_.Length; a++)
        {
            total += scores_[a];
        }
        return total;
    }

    public int bytes2Int(byte[] bytes)
    {
        return System.BitConverter.ToInt32(bytes, 0);
    }

    public byte[] int2Bytes(int val)
    {
        return System.BitConverter.GetBytes(val);
    }
}
