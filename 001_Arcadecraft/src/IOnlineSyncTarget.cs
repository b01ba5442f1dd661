/*
 * Declares members that implementers provide for writing their state to XNA network packets and
 * reading it back from them.
 */
using Microsoft.Xna.Framework.Net;

namespace Arcadecraft
{
    public interface IOnlineSyncTarget
    {
        bool startSynchronization();
        void endSynchronization();
        void prepareForSending();
        bool writeTransferRecord(PacketWriter writer);
        bool readTransferRecord(PacketReader reader);
    }
}
