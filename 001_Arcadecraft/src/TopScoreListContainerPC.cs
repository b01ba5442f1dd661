using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Arcadecraft
{
    /// <summary>
    /// Holds several score lists, saves them with a checksum, and takes part in online sync one
    /// packet at a time.
    /// </summary>
    public class TopScoreListContainerPC : IOnlineSyncTarget
    {
        public const byte MARKER_ENTRY = 0;
        private const byte MARKER_CONTAINER_END = 0x55;

        private TopScoreListPC[] mScoreLists;

        /// <summary>
        /// This flag is static, so every container instance shares it; loading any file resets it
        /// for all of them.
        /// </summary>
        static public bool mLIST_CONTAINER_FileHasBeenTamperedWith = false;
        private readonly object SYNC = new object();

        // True if a change has been made since the last synchronization.
        private bool mChanged;

        /// <summary>
        /// Cursor that resumes the outgoing transfer across calls when a packet fills up.
        /// </summary>
        private int mTransferCurrentListIndex;
        private int mTransferCurrentEntryIndex;

        private bool mListContainer_SaveRequired = false;

        public TopScoreListContainerPC(int listCount, int listMaxSize)
        {
            mScoreLists = new TopScoreListPC[listCount];
            for (int i = 0; i < listCount; ++i)
                mScoreLists[i] = new TopScoreListPC(listMaxSize);
        }

        /// <summary>
        /// The read order must match save(BinaryWriter): list count, then each list, then the
        /// checksum string.
        /// </summary>
        public TopScoreListContainerPC(System.IO.BinaryReader reader, int major_version, int minor_version)
        {
            int listCount = reader.ReadInt32();

            // Create the individual lists.
            mScoreLists = new TopScoreListPC[listCount];

            // The sum of the scores read, used for the checksum.
            double aggregateScore = 0;

            // Load each list.
            for (int i = 0; i < listCount; ++i)
            {
                // Each list adds the scores it reads to aggregateScore, and that sum is what the
                // checksum covers.
                mScoreLists[i] = new TopScoreListPC(reader, ref aggregateScore, major_version, minor_version);
            }


            // The checksum written to the file to detect tampering with the scores.
            string readChecksum = reader.ReadString();
            // Invariant culture keeps the text of the sum identical across locales, so a file
            // saved on one machine validates on another.
            string computedChecksum = FirebaseEncryptionLib.Encryption.getChecksum(aggregateScore.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Any difference from the computed checksum, including an edited score, marks the data
            // as tampered.
            if (readChecksum != computedChecksum)
            {
                mLIST_CONTAINER_FileHasBeenTamperedWith = true;
            }
            else
            {
                mLIST_CONTAINER_FileHasBeenTamperedWith = false;
            }
        }

        public bool containsEntryForGamertag(int listIndex, String gamertag)
        {
            return mScoreLists[listIndex].containsEntryForGamertag(gamertag);
        }

        public void fillPageFromFullList(int listIndex, int pageNumber, TopScoreEntryPC[] page)
        {
            mScoreLists[listIndex].fillPageFromFullList(pageNumber, page);
        }

        public void fillPageFromFilteredList(int listIndex, int pageNumber, TopScoreEntryPC[] page, String gamer)
        {
            mScoreLists[listIndex].fillPageFromFilteredList(pageNumber, page, gamer);
        }

        public int fillPageThatContainsGamertagFromFullList(int listIndex, TopScoreEntryPC[] page, String gamertag)
        {
            return mScoreLists[listIndex].fillPageThatContainsGamertagFromFullList(page, gamertag);
        }


        public float getNextHighestScoreFromScore(int listIndex, int from_score, String gamertag)
        {
            return mScoreLists[listIndex].getNextHighestScoreFromScore(from_score, gamertag);
        }

        public String getNextHighesGamertagFromScore(int listIndex, int from_score, String gamertag)
        {
            return mScoreLists[listIndex].getNextHighesGamertagFromScore(from_score, gamertag);
        }

        public int fillPageThatContainsGamertagFromFilteredList(int listIndex, TopScoreEntryPC[] page, String gamer)
        {
            return mScoreLists[listIndex].fillPageThatContainsGamertagFromFilteredList(page, gamer);
        }

        public void save(System.IO.BinaryWriter writer)
        {
            lock (SYNC)
            {

                // The sum must be built the same way as in the reading constructor, or valid files
                // would fail the check.
                double aggregateScore = 0;
                writer.Write(mScoreLists.Length);
                foreach (TopScoreListPC list in mScoreLists)
                    aggregateScore += list.write(writer);


                String computedChecksum = "";
                // Once data is flagged, a placeholder is written instead of a real checksum, so
                // the next load flags the file again.
                if (mLIST_CONTAINER_FileHasBeenTamperedWith)
                {
                    // Write out a period to prevent the game from crashing.
                    computedChecksum = ".";
                }
                else
                {
                    computedChecksum = FirebaseEncryptionLib.Encryption.getChecksum(aggregateScore.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }

                writer.Write(computedChecksum);
            }
        }

        public void save(System.IO.StreamWriter writer)
        {
            lock (SYNC)
            {
                writer.Write(mScoreLists.Length);
                foreach (TopScoreListPC list in mScoreLists)
                    list.write(writer);
            }
        }

        public void addEntry(int listIndex, TopScoreEntryPC entry)
        {
            lock (SYNC)
            {
                if (mScoreLists[listIndex].addEntry(entry))
                {
                }
            }
        }

        public void removeTopEntry(int listIndex)
        {
            lock (SYNC)
            {
                mScoreLists[listIndex].removeTopEntry();
            }
        }

        public int getFullListSize(int listIndex)
        {
            return mScoreLists[listIndex].getFullCount();
        }

        public int getFilteredListSize(int listIndex, String gamer)
        {
            return mScoreLists[listIndex].getFilteredCount(gamer);
        }

        // Callback for making a copy of the data for sending.
        public bool startSynchronization()
        {
            // Returning false keeps flagged scores from being sent to other machines.
            if (mLIST_CONTAINER_FileHasBeenTamperedWith)
            {
                return false;
            }

            // Cleared before the transfer, so endSynchronization only reacts to changes received
            // in this session.
            mChanged = false;

            lock (SYNC)
            {
                foreach (TopScoreListPC list in mScoreLists)
                    list.initForTransfer();
            }

            return true;
        }

        // Callback to clean up after a complete synchronization between this machine
        // and another machine.
        public void endSynchronization()
        {
            // If this machine has changes, we need to write it
            // to disk.
            if (mChanged)
            {
                // Only raises a flag; the caller must check
                // LIST_CONTAINER_DoesGameNeedToSaveScores and do the actual write.
                mListContainer_SaveRequired = true;
                mChanged = false;
            }
        }

        // Callback to prepare the object for sending data to another machine.
        public void prepareForSending()
        {
            // Initialize the list and entry count to zero
            // so that we start writing the first entry
            // of the first list.
            mTransferCurrentListIndex = 0;
            mTransferCurrentEntryIndex = 0;
        }

        // Callback for synchronization with another machine, this method is called
        // during the read part of the synchronization.
        // Return true to indicate that the read part of the synchronization process is complete.
        public bool readTransferRecord(Microsoft.Xna.Framework.Net.PacketReader reader)
        {
            // Read the next byte off the queue; this will tell
            // us what kind of message we are working with.
            byte marker = reader.ReadByte();

            // Markers other than the two handled are consumed and ignored, and reading continues.
            switch (marker)
            {
                // Message type is a score entry.
                case MARKER_ENTRY:
                    // The list index travels as a single byte, so only lists 0 to 255 can be
                    // addressed.
                    int listIndex = reader.ReadByte();	// Pull off the list index.

                    // Validate that we got a valid listIndex.
                    if ((listIndex >= 0) && (listIndex < mScoreLists.Length))
                    {
                        // The lock keeps a concurrent save or addEntry from seeing a list in the
                        // middle of a merge.
                        lock (SYNC)
                        {
                            // If any of the lists were changed, flag this
                            // machine as changed so it gets written.
                            mChanged |= mScoreLists[listIndex].readTransferEntry(reader);
                        }
                    }

                    break;

                case MARKER_CONTAINER_END:	// End of the sync process, all done.
                    ArcadecraftGame.SetOnlineSystemMessage_Detailed("\nEnd marker received");
                    // Returning true ends the read side of the sync.
                    return true;
            }

            return false;
        }



        // Callback for origination machine.  This callback is expected to
        // write some number of records into the output stream.  Any number
        // of records is acceptable, but must not be zero.  Write as many as you
        // can until the stream is full.
        //
        // If your code runs out of records to send, write the MARKER_CONTAINER_END byte to
        // the stream and return true to shut down the origination portion of the
        // synchronization.  The MARKER_CONTAINER_END tells the receiving system that the
        // sender is done sending data.
        //
        // Return false to be called again, and return true to shut down this part
        // of the synchronization.

        public bool writeTransferRecord(Microsoft.Xna.Framework.Net.PacketWriter writer)
        {
            // Loop from the last written list and entry until we either
            // run out of lists or fill the packet.  This will loop if
            // all remaining lists are empty now.
            while (true)
            {
                // Needs at least one list, because the first call indexes list 0 directly.
                TopScoreListPC list = mScoreLists[mTransferCurrentListIndex];
                // Returns the next entry index to send, or -1 once the whole list has been
                // written.
                mTransferCurrentEntryIndex = list.writeNextTransferEntry(writer, mTransferCurrentListIndex, mTransferCurrentEntryIndex);

                // We did not complete the list, this means the packet
                // is full and we should return "false".
                if (mTransferCurrentEntryIndex > -1)
                    return false;

                ArcadecraftGame.SetOnlineSystemMessage_Detailed("\nList " + mTransferCurrentListIndex + " complete");

                // The current list is done.  Move onto to the next list.
                mTransferCurrentListIndex++;
                if (mTransferCurrentListIndex < mScoreLists.Length)					// If there is another list to go.
                {
                    ArcadecraftGame.SetOnlineSystemMessage_Detailed("Starting with list " + mTransferCurrentListIndex);
                    mTransferCurrentEntryIndex = 0;
                }
                else							// No lists left, we are all done synching.
                {
                    ArcadecraftGame.SetOnlineSystemMessage_Detailed("All lists complete");
                    // The end marker must be written last, or the receiver never finishes its read
                    // side.
                    writer.Write(MARKER_CONTAINER_END);
                    return true;
                }
            }
        }

        public bool LIST_CONTAINER_DoesGameNeedToSaveScores()
        {
            return mListContainer_SaveRequired;
        }

        public bool LIST_CONTAINER_HasFileBeenTamperedWith()
        {
            return mLIST_CONTAINER_FileHasBeenTamperedWith;
        }

        public float getTotalRevenueFromGamertag(int listIndex, string gamertag)
        {
            return mScoreLists[listIndex].getTotalRevenueFromGamertag(gamertag);
        }
    }
}
