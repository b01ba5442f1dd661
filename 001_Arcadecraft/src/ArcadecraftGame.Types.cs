/*
 * Declares shared game types: the list of bookkeeper dialog chapters, two small structs that pair
 * a chapter or a message with its extra data, the player's audio and control preferences, and a
 * static random-number helper. The types do not depend on each other, except that the dialog queue
 * entry carries an eBookKeeperChapters value and the message entry carries a
 * MessageDialog.eMessageIcon.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

namespace Arcadecraft
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class ArcadecraftGame : Game
	{		
		/// <summary>
		/// INVALID is listed first, so it takes the value 0. That is also the value of any
		/// eBookKeeperChapters field that was never set, such as the chapter in a freshly created
		/// tBookkeeperDialog_Queue.
		/// </summary>
		public enum eBookKeeperChapters
		{
			BOOKKEEPER_CHAPTER__INVALID,
			BOOKKEEPER_CHAPTER__START_NEW_GAME,
			BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME,
			BOOKKEEPER_CHAPTER__BAD_ARCADE_NAME,
			BOOKKEEPER_CHAPTER__WELCOME_TO_YOUR_ARCADE,
			BOOKKEEPER_CHAPTER__NEW_MACHINE_INCREASES_ARCADE_POPULARITY,
			BOOKKEEPER_CHAPTER__NEW_HOT_MACHINE_INCREASES_ARCADE_POPULARITY,
			BOOKKEEPER_CHAPTER__SEQUENCING_INCREASES_MACHINES_POPULARITY,
			BOOKKEEPER_CHAPTER__NEW_GAMES_AVAILABLE_IN_STORE,
			BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_6_MONTHS,
			BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_3_MONTHS,
			BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_1_MONTH,
			BOOKKEEPER_CHAPTER__LOAN_PAID_OFF,
			BOOKKEEPER_CHAPTER__USER_HAS_NEGATIVE_FUNDS,
			BOOKKEEPER_CHAPTER__USERS_FUNDS_ARE_POSITIVE_AGAIN,
			BOOKKEEPER_CHAPTER__GETTING_LOW_ON_FUNDS_REMINDER_FOR_RENT,
			BOOKKEEPER_CHAPTER__TOO_MANY_BROKEN_MACHINES_WARNING,
			BOOKKEEPER_CHAPTER__INCREASING_PRICE_OR_DIFFICULTY_WARNING,
			BOOKKEEPER_CHAPTER__MACHINE_DAMAGED,
			BOOKKEEPER_CHAPTER__MACHINE_DAMAGED_COIN_SLOT_JAMMED,
			BOOKKEEPER_CHAPTER__POWER_FAILURE,
			BOOKKEEPER_CHAPTER__SUPER_GAMER_OFFER,
			BOOKKEEPER_CHAPTER__SUPER_GAMER_WON_HIGHEST_SCORE,
			BOOKKEEPER_CHAPTER__SUPER_GAMER_LOST_HIGHEST_SCORE,
			BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER,
			BOOKKEEPER_CHAPTER__HOME_VERSION,
			BOOKKEEPER_CHAPTER__1984_INDUSTRY_TAKING_A_HIT_YEAR,
			BOOKKEEPER_CHAPTER__POP_MACHINE_OUT_OF_SODA,
			BOOKKEEPER_CHAPTER__COIN_BOX_FULL,
			BOOKKEEPER_CHAPTER__ANGRY_GAMER_PLAYING,
			BOOKKEEPER_CHAPTER__INITIAL_CUSTOMIZE_PURCHASE,
			BOOKKEEPER_CHAPTER__CANT_ADD_MORE_MACHINES,
			BOOKKEEPER_CHAPTER__POWER_BOX_UPGRADED,
			BOOKKEEPER_CHAPTER__SALESMAN_OFFER,
			BOOKKEEPER_CHAPTER__SALESMAN_OFFER_REFUSED,
			BOOKKEEPER_CHAPTER__TOO_MANY_EXPIRED_MACHINES_WARNING,
			BOOKKEEPER_CHAPTER__END_OF_YEAR_MESSAGE,
			BOOKKEEPER_CHAPTER__START_OF_NEW_YEAR_MESSAGE,
			BOOKKEEPER_CHAPTER__ENTERING_FALL_SEASON,
			BOOKKEEPER_CHAPTER__ENTERING_CHRISTMAS_SEASON,
			BOOKKEEPER_CHAPTER__MACHINE_PAID_OFF,
			BOOKKEEPER_CHAPTER__POWER_AT_THE_LIMIT,
			BOOKKEEPER_CHAPTER__SUGGEST_THE_STATS_SCREEN,
			BOOKKEEPER_MACHINE_IS_NOW_A_CLASSIC,
			BOOKKEEPER_CHANGE_BOY_HIRED,
			BOOKKEEPER_CHANGE_BOY_FIRED,
			BOOKKEEPER_GENRES_ARE_IMPORTANT,
			BOOKKEEPER_HOT_SQUARE_INFO,
			BOOKKEEPER_PLACE_MACHINES_AGAINST_WALLS,
			BOOKKEEPER_CHAPTER__1984_INDUSTRY_NO_LONGER_TAKING_A_HIT,
			BOOKKEEPER_GAME_TECHNICALLY_OVER,
			BOOKKEEPER_GAME_HOW_PASSAGE_OF_TIME_WORKS,
			BOOKKEEPER_GAME_CANT_GET_OUT_OF_THE_HOLE,
			BOOKKEEPER_CONFIRM_SENDING_TICKERTAPE_TEXT,
			BOOKKEEPER_MACHINE_BLOCKING_THE_ENTRANCE,
			BOOKKEEPER_ITS_SUMMER_TIME,
			BOOKKEEPER_SUGGEST_HIRING_AN_EMPLOYEE,
			BOOKKEEPER_FIVE_STAR_ARCADE_POPULARITY_REACHED,
			BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION,
			BOOKKEEPER_ARCADE_POPULARITY_INFO,
			BOOKKEEPER_ARCADE_POPULARITY_INFO_REMINDER,
			BOOKKEEPER_NEW_LOCATION_OPTION_UNLOCKED,
			BOOKKEEPER_WELCOME_TO_YOUR_NEW_ARCADE,
			BOOKKEEPER_CHAPTER__END_OF_TRIAL_GAME,
			BOOKKEEPER_CHAPTER__END_OF_GAME,
			
			/// <summary>
			/// Count is not a chapter. Numbering starts at 0, so it equals the number of members
			/// above it and can size arrays indexed by chapter or bound loops over them.
			/// </summary>
			Count
		}

		/// <summary>
		/// Pairs a chapter with a machine name and price. Because this is a struct, an entry whose
		/// extra fields were never set has a null name and a price of 0.
		/// </summary>
		public struct tBookkeeperDialog_Queue {
			public eBookKeeperChapters mChapter;
			public string mMachineName;
			public float mMachinePrice;
		}

		public struct tMessageBox_Queue {
			public string mMessageString;
			public MessageDialog.eMessageIcon mMessageIcon;
		}
		
		/// <summary>
		/// A default instance has both volumes at 0 and every switch false.
		/// </summary>
		public struct tUserPreferences {
			public float mMusicVolume;
			public float mEffectsVolume;
			public bool mPlayUsersMusic;
			public bool mInvertXAxis;
			public bool mControllerVibration;
		}
	}
	
	
    /// <summary>
    /// One Random is created for the whole process, so calls in quick succession draw from a single
    /// sequence instead of each making a new generator.
    /// </summary>
    public static class RNG
    {
        //creates a random number generator
        private static Random random = new Random();

        /// <summary>
        /// returns a random int in range [min, max]
        /// </summary>
        public static int GetRandomInt(int min, int max)
        {
			// Random.Next excludes its upper bound, so adding 1 makes max reachable. For example,
			// GetRandomInt(1, 3) calls Next(1, 4) and returns 1, 2 or 3. max must stay below
			// int.MaxValue so that max + 1 does not wrap.
			return random.Next(min, max + 1);
        }
        /// <summary>
        /// returns a random float in range [min,max]
        /// </summary>
        public static float GetRandomFloat(float min, float max)
        {
            // Scales NextDouble, which lies in [0, 1), onto the span. For example,
            // GetRandomFloat(2, 4) with a draw of 0.25 gives 2 + 0.25 * 2 = 2.5.
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
