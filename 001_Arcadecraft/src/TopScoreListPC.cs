using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework.Net;

namespace Arcadecraft
{
  /// <summary>
  /// One PC leaderboard: its entries ordered from the best revenue down, at most mMaxSize of them,
  /// with paging over the full list and over the entries of one gamertag, the binary form the
  /// container saves and checks, and the entry-by-entry online transfer.
  /// </summary>
  public class TopScoreListPC
  {
    // An outgoing packet is closed once this many bytes have been written into it by one call.
    private const int TRANSFER_BYTES_PER_PACKET = 1000;

    public TopScoreListPC(int listMaxSize)
    {
      mMaxSize = listMaxSize;
      mEntries = new List<TopScoreEntryPC>();
    }

    /// <summary>
    /// Reads what write(BinaryWriter) wrote: the maximum size, the entry count, then the entries,
    /// adding each entry's check value to aggregateScore for the container's checksum.
    /// </summary>
    public TopScoreListPC(BinaryReader reader, ref double aggregateScore, int major_version, int minor_version)
    {
      mMaxSize = reader.ReadInt32();
      int count = reader.ReadInt32();
      mEntries = new List<TopScoreEntryPC>(count);
      for (int i = 0; i < count; i++)
      {
        int text_read = 0;
        mEntries.Add(new TopScoreEntryPC(reader, true, ref text_read, major_version, minor_version));
        aggregateScore += text_read;
      }
    }

    /// <summary>
    /// Inserts the entry below every entry with the same or a better revenue. Returns false when
    /// the list is full and the entry is not better than the last one; a full list drops its last
    /// entry to make room.
    /// </summary>
    public bool addEntry(TopScoreEntryPC entry)
    {
      int index = 0;
      while (index < mEntries.Count && mEntries[index].compareTo(entry) >= 0)
      {
        index++;
      }
      if (index >= mMaxSize)
      {
        return false;
      }

      mEntries.Insert(index, entry);
      if (mEntries.Count > mMaxSize)
      {
        mEntries.RemoveAt(mEntries.Count - 1);
      }
      return true;
    }

    public void removeTopEntry()
    {
      if (mEntries.Count > 0)
      {
        mEntries.RemoveAt(0);
      }
    }

    public int getFullCount()
    {
      return mEntries.Count;
    }

    public int getFilteredCount(string gamer)
    {
      return getFilteredList(gamer).Count;
    }

    public bool containsEntryForGamertag(string gamertag)
    {
      return mEntries.Exists(e => e.Gamertag == gamertag);
    }

    /// <summary>
    /// Fills page with page number pageNumber of the full list (page.Length entries a page); slots
    /// past the end are null. Each entry's rank is its place in the full list, from 1.
    /// </summary>
    public void fillPageFromFullList(int pageNumber, TopScoreEntryPC[] page)
    {
      fillPage(mEntries, pageNumber, page);
    }

    /// <summary>
    /// As fillPageFromFullList, over the entries of gamer only; ranks stay those of the full list.
    /// </summary>
    public void fillPageFromFilteredList(int pageNumber, TopScoreEntryPC[] page, string gamer)
    {
      fillPage(getFilteredList(gamer), pageNumber, page);
    }

    /// <summary>
    /// Fills the page of the full list that holds the best entry of gamertag and returns its page
    /// number, or clears the page and returns -1 when gamertag has no entry.
    /// </summary>
    public int fillPageThatContainsGamertagFromFullList(TopScoreEntryPC[] page, string gamertag)
    {
      int index = mEntries.FindIndex(e => e.Gamertag == gamertag);
      int pageNumber = (index < 0) ? -1 : index / page.Length;
      fillPage(mEntries, pageNumber, page);
      return pageNumber;
    }

    /// <summary>
    /// The filtered list holds only gamer's entries, so its first page is the one; -1 and a
    /// cleared page when gamer has no entry.
    /// </summary>
    public int fillPageThatContainsGamertagFromFilteredList(TopScoreEntryPC[] page, string gamer)
    {
      int pageNumber = containsEntryForGamertag(gamer) ? 0 : -1;
      fillPage(getFilteredList(gamer), pageNumber, page);
      return pageNumber;
    }

    /// <summary>
    /// The lowest revenue above from_score held by another gamertag than gamertag; from_score
    /// itself when nobody is above it.
    /// </summary>
    public float getNextHighestScoreFromScore(int from_score, string gamertag)
    {
      TopScoreEntryPC entry = getNextHighestEntry(from_score, gamertag);
      return (entry != null) ? entry.BestRevenue : from_score;
    }

    /// <summary>
    /// The gamertag of that next highest entry; gamertag itself when nobody is above from_score.
    /// </summary>
    public string getNextHighesGamertagFromScore(int from_score, string gamertag)
    {
      TopScoreEntryPC entry = getNextHighestEntry(from_score, gamertag);
      return (entry != null) ? entry.Gamertag : gamertag;
    }

    public float getTotalRevenueFromGamertag(string gamertag)
    {
      float total = 0.0f;
      foreach (TopScoreEntryPC entry in mEntries)
      {
        if (entry.Gamertag == gamertag)
        {
          total += entry.BestRevenue;
        }
      }
      return total;
    }

    /// <summary>
    /// Writes the maximum size, the entry count and the entries, and returns the sum of the
    /// entries' check values, which the container turns into its checksum.
    /// </summary>
    public double write(BinaryWriter writer)
    {
      double aggregateScore = 0;
      writer.Write(mMaxSize);
      writer.Write(mEntries.Count);
      foreach (TopScoreEntryPC entry in mEntries)
      {
        aggregateScore += entry.write(writer);
      }
      return aggregateScore;
    }

    public void write(StreamWriter writer)
    {
      writer.Write(mMaxSize);
      writer.Write(mEntries.Count);
      foreach (TopScoreEntryPC entry in mEntries)
      {
        entry.write(writer);
      }
    }

    /// <summary>
    /// Takes a copy of the entries to send, so entries merged in during the transfer do not shift
    /// the ones still to go.
    /// </summary>
    public void initForTransfer()
    {
      mTransferEntries = new List<TopScoreEntryPC>(mEntries);
    }

    /// <summary>
    /// Writes entries from transferCurrentEntryIndex on, each as MARKER_ENTRY, the list index as a
    /// byte and the entry's eight fields, until the packet is full. Returns the index of the next
    /// entry to send, or -1 once the whole list has been written. At least one entry goes into
    /// each call's packet.
    /// </summary>
    public int writeNextTransferEntry(PacketWriter writer, int transferCurrentListIndex, int transferCurrentEntryIndex)
    {
      List<TopScoreEntryPC> entries = mTransferEntries ?? mEntries;
      int packetStart = writer.Length;
      while (transferCurrentEntryIndex < entries.Count)
      {
        if (writer.Length - packetStart >= TRANSFER_BYTES_PER_PACKET)
        {
          return transferCurrentEntryIndex;
        }
        writer.Write(TopScoreListContainerPC.MARKER_ENTRY);
        writer.Write((byte)transferCurrentListIndex);
        entries[transferCurrentEntryIndex].write(writer);
        transferCurrentEntryIndex++;
      }
      return -1;
    }

    /// <summary>
    /// Reads one entry written by writeNextTransferEntry (after its marker and list index) and
    /// adds it unless it is not legal or the list already holds it. Returns true when the list
    /// changed.
    /// </summary>
    public bool readTransferEntry(PacketReader reader)
    {
      int text_read = 0;
      TopScoreEntryPC entry = new TopScoreEntryPC(reader, false, ref text_read, 1, 0);
      if (!entry.isLegal() || mEntries.Exists(e => e.Gamertag == entry.Gamertag && e.ArcadeName == entry.ArcadeName &&
                                                  e.SimDate == entry.SimDate && e.BestRevenue == entry.BestRevenue))
      {
        return false;
      }
      return addEntry(entry);
    }

    private List<TopScoreEntryPC> getFilteredList(string gamer)
    {
      return mEntries.FindAll(e => e.Gamertag == gamer);
    }

    private void fillPage(List<TopScoreEntryPC> entries, int pageNumber, TopScoreEntryPC[] page)
    {
      for (int i = 0; i < page.Length; i++)
      {
        int index = pageNumber * page.Length + i;
        page[i] = (pageNumber >= 0 && index < entries.Count) ? entries[index] : null;
        if (page[i] != null)
        {
          page[i].RankAtLastPageFill = mEntries.IndexOf(page[i]) + 1;
        }
      }
    }

    // The entry above from_score that is closest to it, skipping gamertag's own entries.
    private TopScoreEntryPC getNextHighestEntry(int from_score, string gamertag)
    {
      for (int i = mEntries.Count - 1; i >= 0; i--)
      {
        if (mEntries[i].BestRevenue > from_score && mEntries[i].Gamertag != gamertag)
        {
          return mEntries[i];
        }
      }
      return null;
    }



    // private data
    private int mMaxSize;
    private List<TopScoreEntryPC> mEntries;
    private List<TopScoreEntryPC> mTransferEntries;

  }
}
