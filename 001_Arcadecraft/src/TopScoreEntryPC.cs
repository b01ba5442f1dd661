/*
 * Holds one leaderboard row: gamer tag, arcade name, simulated date, best and current revenue,
 * ticker text, plus two spare fields. Rows are built either from values on the local board or by
 * reading a binary stream, where the version decides whether the last three fields are present.
 * Writing to a binary stream always uses the fuller layout. Both the binary read and the binary
 * write produce a value from the encryption library's GarbleScore, computed from the truncated
 * best revenue.
 */
using Microsoft.Xna.Framework;
using System.IO;

using FirebaseEncryptionLib;

namespace Arcadecraft
{
  public class TopScoreEntryPC
  {
    public        string  Gamertag           { get { return mGamertag;         } }

    public        string  ArcadeName         { get { return mArcadeName;       } }

    public        string  SimDate            { get { return mSimDate;          } }

    public        float   BestRevenue        { get { return mBestRevenue;      } }

    public        string  TickerTapeText     { get { return mTickerTapeText;   } }

    public        float   CurrentRevenue     { get { return mCurrentRevenue;   } }

    public        string  STUB_String        { get { return mSTUB_String;      } }

    public        float   STUB_Float         { get { return mSTUB_Float;       } }

    /// <summary>
    /// Both flags are set after construction: the locality flag by the constructors, the rank by
    /// whoever fills a page.
    /// </summary>
    public        bool    IsLocalEntry       { get { return mIsLocalEntry;     } set { mIsLocalEntry = value;              } }

    public        int     RankAtLastPageFill { get { return mRankAtLastPageFill;   } set { mRankAtLastPageFill = value;   } }

    // for use with the local leaderboard - assume the entry is local
    //
    public TopScoreEntryPC(string gamertag, string arcade_name, string sim_date, float best_revenue, string ticker_tape_text, float current_revenue)
    {
      // Rows built this way are marked local, and the spare fields start empty.
      mGamertag        = gamertag;
      mArcadeName      = arcade_name;
      mSimDate         = sim_date;
      mBestRevenue     = best_revenue;
      mTickerTapeText  = ticker_tape_text;
      mCurrentRevenue  = current_revenue;
      mSTUB_String     = "";
      mSTUB_Float      = 0.0f;
      mIsLocalEntry    = true;
    }


    // for use with the community leaderboard - read out of a binary stream
    //
    public TopScoreEntryPC(System.IO.BinaryReader reader, bool isLocalEntry, ref int text_read, int major_version, int minor_version)
    {
      // The read order has to match write(BinaryWriter): three strings, a float, then a string.
      mGamertag = reader.ReadString();
      mArcadeName = reader.ReadString();
      mSimDate = reader.ReadString();
      mBestRevenue = reader.ReadSingle();
      mTickerTapeText = reader.ReadString();
      // Only version 1.0 has current revenue and the two spare fields; any other version, such as
      // 0.9, reads just the first five fields and zeroes the rest.
      if ( (major_version == 1) && (minor_version == 0) )
      {
        mCurrentRevenue = reader.ReadSingle();
        mSTUB_String     = reader.ReadString();
        mSTUB_Float      = reader.ReadSingle();
      }
      else
      {
        mCurrentRevenue = 0.0f;
        mSTUB_String = "";
        mSTUB_Float = 0.0f;
      }
      mIsLocalEntry = isLocalEntry;
      // The GarbleScore result goes back to the caller through text_read; for example, a best
      // revenue of 1234.9 is passed as 1234.
      text_read = Encryption.GarbleScore((int)mBestRevenue);
    }

    public int compareTo(TopScoreEntryPC other)
    {
      // Orders rows by best revenue in ascending order; equal revenues compare as 0.
      if (mBestRevenue < other.mBestRevenue) return -1;
      if (mBestRevenue > other.mBestRevenue) return 1;

      return 0;
    }

    public int write(System.IO.BinaryWriter writer)
    {
      // Always writes the version 1.0 layout and returns the same GarbleScore value that the
      // reading constructor would give for this row.
      writer.Write(mGamertag);
      writer.Write(mArcadeName);
      writer.Write(mSimDate);
      writer.Write(mBestRevenue);
      writer.Write(mTickerTapeText);
      writer.Write(mCurrentRevenue);
      writer.Write(mSTUB_String);
      writer.Write(mSTUB_Float);
      return Encryption.GarbleScore((int)mBestRevenue);
    }

    public void write(System.IO.StreamWriter writer)
    {
      // Writes the text form of each field in the same order, with no separators between them.
      writer.Write(mGamertag);
      writer.Write(mArcadeName);
      writer.Write(mSimDate);
      writer.Write(mBestRevenue);
      writer.Write(mTickerTapeText);
      writer.Write(mCurrentRevenue);
      writer.Write(mSTUB_String);
      writer.Write(mSTUB_Float);
    }

    public bool isLegal()
    {
      // A legal row has a gamer tag of 1 to 15 characters and no negative revenue.
      if ( mGamertag == null || 
           mGamertag.Length < 1 ||
           mGamertag.Length > 15 ||
           mCurrentRevenue < 0.0f ||
           mBestRevenue < 0.0f )
      {
        return false;
      }
      for (int i = 0; i < mGamertag.Length; i++)
      {
        char c = mGamertag[i];
        // Only ASCII letters, digits and spaces are allowed, so "Player 1" passes but a tag with
        // an accented letter or an underscore does not.
        if ( c != ' ' &&
             !(c >= 'A' && c <= 'Z') &&
             !(c >= 'a' && c <= 'z') &&
             !(c >= '0' && c <= '9') )
        {
          return false;
        }
      }
      return true;
    }



    // private data 
    private string mGamertag;
    private string mArcadeName;
    private string mSimDate;
    private float mBestRevenue;
    private string mTickerTapeText;
    private float mCurrentRevenue;
    private string mSTUB_String;
    private float mSTUB_Float;
    private bool mIsLocalEntry;
    private int mRankAtLastPageFill;

  }
}
