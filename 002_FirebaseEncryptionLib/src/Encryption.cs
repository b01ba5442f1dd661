/*
 * Turns text into numeric codes and back. Each byte of a string is scrambled by swapping byte
 * pairs of its int value, then written as a decimal number followed by a separator character.
 * GetKeyCode sums the numbers of that encoded form, and GetPromoCode adds the key codes of a
 * gamertag and a machine code into one decimal string. GarbleString_FromIntToString reverses the
 * encoding, and getChecksum XORs the characters of a sentence into a two-digit hex value. All
 * members are static and share only the constants.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

namespace FirebaseEncryptionLib
{
	public class Encryption
	{
		public const int KEY_CODES__MAX_CHARACTERS_FOR_CODE = 18;
		/// <summary>
		/// Separator written after every encoded number, so a non-empty encoded string always ends
		/// with it; the string and char constants hold the same character.
		/// </summary>
		public const string GARBLE_STRING__SEQUENCE_LETTER = "\x8";
		public const char GARBLE_STRING__SEQUENCE_CHAR = '\x8';
	
		//****************************************************************************
		public static string GetPromoCode( string gamertag, string unique_machine_code )
		{
			string gamertag_keycode = GetKeyCode( gamertag );
			// A key code is a plain decimal sum with no separators, so it parses as an int; an
			// empty input encodes to "" and yields the key code "0".
			int gamertag_keycode_int = Convert.ToInt32( gamertag_keycode );
			
			string unique_machine_code_keycode = GetKeyCode( unique_machine_code );
			int unique_machine_code_keycode_int = Convert.ToInt32( unique_machine_code_keycode );
			
			int promo_code_value = gamertag_keycode_int + unique_machine_code_keycode_int;
			
			string promo_code_str = promo_code_value.ToString(CultureInfo.InvariantCulture); //Use Invariant Culture so that we don't get a period in different regions (e.g. Europe).

			return promo_code_str;
		}
		//****************************************************************************
		private static string GetKeyCode( string source_text )
		{
			//-----------------------------------------------------
			//Quick and dirty 'encryption' layer that creates a 
			//numeric key-code out of input username (gamertag) and
			//promotional-key (product key).
			string source_text_garbled = GarbleString_FromStringToInt( source_text );

			long found_count = 0;
  			int start = 0;

  			// Every number is followed by a separator, so this count equals the number of entries
  			// and leaves out the empty piece that Split produces after the final separator.
  			while ((start = source_text_garbled.IndexOf(GARBLE_STRING__SEQUENCE_CHAR, start)) != -1) 
  			{
    			found_count++;
    			start++;
  			}
  			//-----------------------------------------------------
  			//Simple Algorithm - sum all separate integers
  			int sum_total = 0;

  			string processed_str = source_text_garbled.Replace("\r", ""); //Remove the carriage return.
  			string[] int_array = processed_str.Split(GARBLE_STRING__SEQUENCE_CHAR);
  			//Iterate through list
	  		for (int x = 0; x < found_count; x++)
	        {
	        	// Guards against empty pieces, for example between two adjacent separators, which
	        	// Convert.ToInt32 would reject.
	        	if( int_array[x] != "" )
	        	{
		        	int parsed_int = Convert.ToInt32( int_array[x] );
					sum_total += parsed_int;
				}
	        }
			
	        // For "AB" on a little-endian machine the entries are 16640 and 16896, so the key code
	        // is "33536".
	        string keycode_as_str = sum_total.ToString(CultureInfo.InvariantCulture);
			//-----------------------------------------------------
			//Limit the keycode to the KEY_CODES__MAX_CHARACTERS_FOR_CODE value defined.
			if( keycode_as_str.Length >= KEY_CODES__MAX_CHARACTERS_FOR_CODE )
			{
				keycode_as_str = keycode_as_str.Remove(17); //Reduce to just first 17 characters
			}

	        return keycode_as_str;
		}
		//****************************************************************************
		public static int GarbleScore( int orig_score )
		{
		      //Garble score / scramble score by using MSB and LSB swapping.
		      byte[] orig_byte_array_for_score = System.BitConverter.GetBytes( orig_score );
		      // A second copy is needed because the first array is overwritten while the swapped
		      // bytes are read from this one.
		      byte[] byte_array_for_fake_score = System.BitConverter.GetBytes( orig_score );
		      
		      //Only swap bytes that make sense
		      orig_byte_array_for_score[0] = byte_array_for_fake_score[1];
		      orig_byte_array_for_score[1] = byte_array_for_fake_score[0];
		      orig_byte_array_for_score[2] = byte_array_for_fake_score[3];
		      orig_byte_array_for_score[3] = byte_array_for_fake_score[2];

		      // Swapping bytes 0 with 1 and 2 with 3 makes the method its own inverse, which
		      // GarbleString_FromIntToString relies on. BitConverter uses machine byte order; on a
		      // little-endian machine 65 (bytes 41 00 00 00) becomes 00 41 00 00 and reads back as
		      // 16640.
		      int output_int = System.BitConverter.ToInt32(orig_byte_array_for_score,0);

		      return output_int;
		}
		
		//**************************************************************************** 
		
		public static string GarbleString_FromStringToInt( string orig_string )
		{
			//Garble string - turn string into a bytes and then into an integer. This method is NOT encryption.
			
			if( orig_string == "" )
			{
				return "";
			}
			
				string output_string = ""; 
				
				byte[] orig_byte_array_for_name = System.Text.Encoding.UTF8.GetBytes(orig_string); //From string to byte array
		      	// The loop runs once per character and reads the UTF-8 bytes by character
		      	// position, so for ASCII text each character maps to its own byte.
		      	for( int name_counter = 0; name_counter < orig_string.Length; name_counter ++ )
		     	{
			      	int tmp_char_as_int = orig_byte_array_for_name[name_counter];
			      		
			      	int fake_int = GarbleScore( tmp_char_as_int );

			      	output_string = output_string + fake_int.ToString() + GARBLE_STRING__SEQUENCE_CHAR; //Make sure to put separator in
			    }
			      
			return output_string;
		}
		//**************************************************************************** 
		//Get string from integer source- requires special formatting (GARBLE_STRING__SEQUENCE_CHAR separators between each character).
		public static string GarbleString_FromIntToString( string orig_string )
		{
			if( orig_string == "" )
			{
				return "";
			}
			//-----------------------------------------------------
			//First pass - count separator characters
			long found_count = 0;
  			int start = 0;

  			// Counting separators first bounds the loop below to the real entries and skips the
  			// trailing empty piece.
  			while ((start = orig_string.IndexOf(GARBLE_STRING__SEQUENCE_CHAR, start)) != -1) 
  			{
    			found_count++;
    			start++;
  			}
  			//-----------------------------------------------------
  			//Second pass, generate string
		  	string return_string = "";

			string processed_str = orig_string.Replace("\r", ""); //Remove the carriage return.
			string[] processed_array = processed_str.Split(GARBLE_STRING__SEQUENCE_CHAR);

			//Iterate through list
	  		for (int x = 0; x < found_count; x++)
	        {
	        	int parsed_int = Convert.ToInt32( processed_array[x] );
	        	
	        	//Revert to original value
	        	int reverted_int = GarbleScore( parsed_int );
				
	        	// Values produced by GarbleString_FromStringToInt revert to byte values 0-255,
	        	// each of which converts to one char; a value outside the char range makes
	        	// Convert.ToChar throw.
	        	char reverted_char = Convert.ToChar( reverted_int );
	        	
	        	return_string = return_string + reverted_char;
		    }
		    //-----------------------------------------------------
		    return return_string;
		}
		//****************************************************************************		
		//Calculates the checksum of a sentence
	    public static string getChecksum(string sentence) 
	    {
	    	if( sentence == "" )
	    	{
	    		return "";
	    	}
	    	
			// Convert.ToByte throws OverflowException for any character above 255.
			int tmp_check = System.Convert.ToByte(sentence[0]);
			for (int i = 1; i < sentence.Length; i++)
			{
				tmp_check = tmp_check ^ System.Convert.ToByte(sentence[i]);
			}
			// XOR of bytes stays within 0-255, so X2 always gives two uppercase hex digits; for
			// "AB", 0x41 ^ 0x42 gives "03".
			return tmp_check.ToString("X2");
	    }
	    //****************************************************************************	
	}
}
