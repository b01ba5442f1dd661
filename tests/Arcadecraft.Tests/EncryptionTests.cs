/*
 * Checks the library's encoding helpers against worked values: the key-code sum, the byte-swapping
 * score scramble, the integer-text form of strings and the two-digit XOR checksum. Every call is
 * to a static method, so no game is created.
 */
using FirebaseEncryptionLib;
using Xunit;

namespace Arcadecraft.Tests
{
    // The code library the game's key codes, ticker text, score file and options checksum call.
    public class EncryptionTests
    {
        [Fact]
        public void PromoCodeIsTheSumOfBothKeyCodes()
        {
            // Each byte b garbles to b << 8, and a key code sums them: ("ab") + ("c") = (97 + 98 + 99) * 256.
            Assert.Equal(((97 + 98 + 99) * 256).ToString(), Encryption.GetPromoCode("ab", "c"));
            Assert.Equal(Encryption.GetPromoCode("ab", "c"), Encryption.GetPromoCode("c", "ab"));
        }

        [Fact]
        public void GarbleScoreSwapsByteFieldsAndIsItsOwnReverse()
        {
            // 0x01020304 becomes 0x02010403. The two upper bytes trade places and so do the two
            // lower ones, which is why scrambling twice restores 123456.
            Assert.Equal(0x02010403, Encryption.GarbleScore(0x01020304));
            Assert.Equal(123456, Encryption.GarbleScore(Encryption.GarbleScore(123456)));
        }

        [Fact]
        public void GarbledStringIsSeparatedIntsAndComesBack()
        {
            string garbled = Encryption.GarbleString_FromStringToInt("AB");
            // 'A' is 65, and 65 << 8 = 16640. 'B' gives 66 * 256 = 16896. Each number is followed
            // by a backspace separator.
            Assert.Equal("16640\b16896\b", garbled);
            Assert.Equal("AB", Encryption.GarbleString_FromIntToString(garbled));
            // A carriage return after the last separator is ignored on the way back.
            Assert.Equal("AB", Encryption.GarbleString_FromIntToString(garbled + "\r"));
            Assert.Equal("", Encryption.GarbleString_FromStringToInt(""));
            Assert.Equal("", Encryption.GarbleString_FromIntToString(""));
        }

        [Fact]
        public void ChecksumXorsAllCharactersAsTwoHexDigits()
        {
            // 'A' (0x41) XOR 'B' (0x42) is 0x03, printed with a leading zero. An empty string
            // gives an empty checksum.
            Assert.Equal("03", Encryption.getChecksum("AB"));
            Assert.Equal("41", Encryption.getChecksum("A"));
            Assert.Equal("", Encryption.getChecksum(""));
        }
    }
}
