using System;
using Arcadecraft;

namespace Arcadecraft
{
	public class ArcadeRoomPopularity
	{
		ArcadecraftGame arcadecraft_game;

		public ArcadecraftGame ArcadecraftGame
		{
			get
			{
				return (arcadecraft_game);
			}

			set
			{
				arcadecraft_game = value;
			}
		}

		private ArcadeRoom mArcadeRoom = null;
		public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcde_room)
		{
			this.ArcadecraftGame = arcadecraft_game;
			
			mArcadeRoom = arcde_room;
		}

		private float mArcadePopularity = 0.4f;		// [0,1]
		public TimeSpan mArcadePopularity_GrandOpeningTimer = TimeSpan.Zero;

		// Used to prevent displaying these tips a 1000 times.
		private bool mWarningIssued_TooManyBrokenMachines = false;
		private bool mWarningIssued_TooManyExpiredMachines = false;
		private bool mWarningIssued_PriceOrDifficultySetToHigh = false;
		private bool mMessageDisplayedFor_ReachingFiveStarArcadePopularity = false;

		public float mPopularityIncreaseForGrandOpening = 0;
		public bool mTooManyOverPricedMachines = false;
		public bool mTooManyUnderPricedMachines = false;
		public bool mTooManyHardMachines = false;
		public bool mTooManyEasyMachines = false;
		public bool mTooManyBrokenMachines = false;
		public bool mTooManyExpiredMachines = false;
		public bool mSeasonalItemPurchased = false;
		public bool mEnoughClassicMachines = false;

		public int mNumMachinesAgainstWall = 0;
		public int mNumMachinesNotAgainstWall = 0;

		public float GetCurrentArcadePopularity()
		{
			return (mArcadePopularity);
		}

		public void CALCULATION_UpdateArcadePopularity(Microsoft.Xna.Framework.GameTime game_time)
		{
			int num_overpriced_machines = 0;				// > default
			int num_underpriced_machines = 0;				// < default
			
			int num_hard_machines = 0;						// > default
			int num_easy_machines = 0;						// < default

			int num_broken_machines = 0;					// != DAMAGE_TYPE__INVALID
			int num_expired_machines = 0;					//

			int num_classic_machines = 0;

			// Items that always contribute to popularity.
			mPopularityIncreaseForGrandOpening = 0;
			mTooManyOverPricedMachines = false;
			mTooManyUnderPricedMachines = false;

			mTooManyHardMachines = false;
			mTooManyEasyMachines = false;

			mTooManyBrokenMachines = false;
			mTooManyExpiredMachines = false;

			mSeasonalItemPurchased = false;
			mEnoughClassicMachines = false;

			mNumMachinesAgainstWall = 0;
			mNumMachinesNotAgainstWall = 0;

			// Figure out if there is a X-MAS Tree to be had anywhere.
			bool is_there_a_christmas_tree = false;
			
			// Only the price and difficulty counts require an active arcade machine; the broken,
			// expired, tree and wall counts include every entry in the list.
			for(int i = 0; i < mArcadeRoom.mArcadeMachines.Count; ++i)
			{
				//
				// ARCADE MACHINES
				//
				if(mArcadeRoom.mArcadeMachines[i].IsActive() == true)
				{
					if(ArcadecraftGame.IsMachineAnArcadeMachine(mArcadeRoom.mArcadeMachines[i]))
					{
						// Overpriced/Underpriced
						if(mArcadeRoom.mArcadeMachines[i].GetCurrentPricePerPlay() > mArcadeRoom.mArcadeMachines[i].GetDefaultPricePerPlay_FIXED())
						{
							num_overpriced_machines++;
						}
						else if(mArcadeRoom.mArcadeMachines[i].GetCurrentPricePerPlay() < mArcadeRoom.mArcadeMachines[i].GetDefaultPricePerPlay_FIXED())
						{
							num_underpriced_machines++;
						}

						// Hard/Easy
						// NOTE: Not updated after deciding to keep Easy/Normal/Hard option on the machines.
						if(mArcadeRoom.mArcadeMachines[i].GetCurrentDifficulty() > mArcadeRoom.mArcadeMachines[i].GetDefaultDifficulty_FIXED())
						{
							num_hard_machines++;
						}
						else if(mArcadeRoom.mArcadeMachines[i].GetCurrentDifficulty() < mArcadeRoom.mArcadeMachines[i].GetDefaultDifficulty_FIXED())
						{
							num_easy_machines++;
						}
					}
				}
					
				// Broken
				if(mArcadeRoom.mArcadeMachines[i].GetCurrentDamageType() != ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID)
				{
					num_broken_machines++;
				}

				// Expired
				if(mArcadeRoom.mArcadeMachines[i].mHasExpired == true)
				{
					num_expired_machines++;
				}


				// Classic
				if(mArcadeRoom.mArcadeMachines[i].IsClassic() == true)
				{
					// The extra active check means only active classic machines count toward the
					// threshold of five below.
					if(mArcadeRoom.mArcadeMachines[i].IsActive() == true)
					{							
						num_classic_machines += 1;
					}
				}

				//
				// WALL STUFF
				//
				if(mArcadeRoom.mArcadeMachines[i].Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
				{
					is_there_a_christmas_tree = true;
				}
				//
				if(mArcadeRoom.mArcadeMachines[i].mHasBackToAWall == ArcadeRoom.eBackToTheWall.BACK_TO_A_WALL__HAS_BACK_TO_A_WALL)
				{
					mNumMachinesAgainstWall += 1;
				}
				//
				if(mArcadeRoom.mArcadeMachines[i].mHasBackToAWall == ArcadeRoom.eBackToTheWall.BACK_TO_A_WALL__DOESNT_HAVE_ITS_BACK_TO_A_WALL)
				{
					mNumMachinesNotAgainstWall += 1;
				}
			}
			//

			// Determine what the arcade popularity should be... using all the above.
			float new_arcade_popularity = 0;

			// Genres.
			for(int i = 0; i < 12; i++)
			{
				if(mArcadeRoom.IsThereAValidGenreOnTheFloor((ArcadeMachineDefinition.eGenres)i))
				{
					new_arcade_popularity += (0.085f);
				}
			}

			// Environment.
			for(int j = 0; j < mArcadeRoom.mArcadeMachines.Count; ++j)
			{
				for(int n = 0; n < mArcadeRoom.mArcadeMachines[j].mArcadeMachinePopularity.mGenericArcadePopularityIncrease.Count; ++n)
				{
					if(mArcadeRoom.mArcadeMachines[j].IsActive() == true)
					{
						// The new instance is overwritten on the next line, so only the list
						// entry's amount is used.
						ArcadeMachinePopularity.tGenericArcadePopularityIncrease generic_popularity_increase = new ArcadeMachinePopularity.tGenericArcadePopularityIncrease();
						generic_popularity_increase = mArcadeRoom.mArcadeMachines[j].mArcadeMachinePopularity.mGenericArcadePopularityIncrease[n];
						new_arcade_popularity += generic_popularity_increase.mIncreasedPopularityAmount;
					}
				}
			}

			int current_month = ArcadecraftGame.GetCurrentMonth();
				
			// Seasonal.
			if (current_month >= 7 && current_month <= 8)
			{
				new_arcade_popularity += 0.1f;
				// CHRISTMAS TREE IS HANDLED BELOW
			}

			// Too many Over/Under priced arcade machines?
			float over_priced_ratio;
			float under_priced_ratio;
			if (mArcadeRoom.mArcadeMachines.Count > 0)
			{
				// The ratio divides by every machine in the room, including inactive ones and ones
				// that fail the arcade machine check, so 2 underpriced out of 6 machines gives
				// 0.333, which passes the 0.33 test.
				under_priced_ratio = (float)num_underpriced_machines / (float)mArcadeRoom.mArcadeMachines.Count;
				if (under_priced_ratio > 0.33f)
				{
					mTooManyUnderPricedMachines = true;
					new_arcade_popularity += 0.1f;
				}

				// Despite its name, over_priced_ratio here holds the share of easy machines; a
				// ratio above 0.33 of all machines adds 0.1 and sets mTooManyEasyMachines.
				over_priced_ratio = (float)num_easy_machines / (float)mArcadeRoom.mArcadeMachines.Count;
				if (over_priced_ratio > 0.33f)
				{
					mTooManyEasyMachines = true;
					new_arcade_popularity += 0.1f;
				}
			}

			// SUPER-GAMER!!!
			bool is_super_gamer_playing = (ArcadecraftGame.GetSuperGamerState() == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING);
			if (is_super_gamer_playing)
			{
				new_arcade_popularity += 0.1f;
			}

			// NOTE: These are all part of 1 single feature!

				// Floors
				if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Floors() == true)
				{
					new_arcade_popularity += 0.1f;
				}

				// Graphics
				if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Graphics() == true)
				{
					new_arcade_popularity += 0.1f;
				}

				// Neon
				if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Neon() == true)
				{
					new_arcade_popularity += 0.2f;
				}

				// Pillars
				if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Pillars() == true)
				{
					new_arcade_popularity += 0.05f;
				}

				// Walls
				if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Walls() == true)
				{
					new_arcade_popularity += 0.1f;
				}

				// Seasonal.
				if (this.ArcadecraftGame.mEnvironmentManager.GetThePumpkinObject() != null &&
					this.ArcadecraftGame.mEnvironmentManager.GetThePumpkinObject().Visibility != SynapseGaming.LightingSystem.Core.ObjectVisibility.Invisible &&
					this.ArcadecraftGame.GetCurrentMonth() == 10)
				{
					mSeasonalItemPurchased = true;
				}
				else
				{
					if (is_there_a_christmas_tree == true && this.ArcadecraftGame.GetCurrentMonth() == 12)
					{
						mSeasonalItemPurchased = true;
					}
				}
				
				if (mSeasonalItemPurchased == true)
				{
					new_arcade_popularity += 0.1f;
				}


			// "MORE BACK FACING A WALL MACHINE"
			new_arcade_popularity += (mNumMachinesAgainstWall * (0.01f));

			// Number of Classic Machines
			if (num_classic_machines >= 5)
			{
				mEnoughClassicMachines = true;
				new_arcade_popularity += (0.1f);
			}


			//
			// POPULARITY INCREASE FOR GRAND OPENING
			//
			if (mArcadePopularity_GrandOpeningTimer > TimeSpan.Zero)
			{
				// The timer counts down only while this method is called each frame, and it is
				// clamped at zero so it never goes negative and is never saved as negative.
				mArcadePopularity_GrandOpeningTimer -= game_time.ElapsedGameTime;
				if (mArcadePopularity_GrandOpeningTimer <= TimeSpan.Zero)
				{
					mArcadePopularity_GrandOpeningTimer = TimeSpan.Zero;
				}
				else
				{
					// Compute time left and re-arrange equation for y = mx + b form.
					float max_time_in_grand_opening_mode_in_seconds = 600.0f;				// 10 Minutes = Seconds.
					float max_increase_for_grand_opening_popularity = 0.10f;
					// The slope is 0.10 / 600, about 0.000167 per second, over a 600 second
					// window, so the bonus starts at 0.10 and falls linearly to 0
					// as the timer runs out.
					float slope = max_increase_for_grand_opening_popularity / max_time_in_grand_opening_mode_in_seconds;
					// Since elapsed is 600 minus the time left, the next line reduces to time left
					// * slope; with 300 seconds left, the bonus is 0.05.
					float elapsed_time_since_start = max_time_in_grand_opening_mode_in_seconds - (float)mArcadePopularity_GrandOpeningTimer.TotalSeconds;
					mPopularityIncreaseForGrandOpening = (max_time_in_grand_opening_mode_in_seconds - elapsed_time_since_start) * slope;
					new_arcade_popularity += (mPopularityIncreaseForGrandOpening);
				}
			}


			//
			// PENALTIES
			//
			if(ArcadecraftGame.IsSimEngineEnabled() == true)
			{
				// Too many broken machines?
				if(mArcadeRoom.mArcadeMachines.Count > 0)
				{
					float percent_broken_machines = ((float)num_broken_machines) / ((float)mArcadeRoom.mArcadeMachines.Count);
					// The ratio is a fraction of at most 1 and the required percentage a whole
					// number (20), so this branch runs when at least a fifth of the machines are broken.
					if(percent_broken_machines >= (Globals.ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_BROKEN_MACHINES_REQUIRED / 100.0f))
					{
						mTooManyBrokenMachines = true;
						new_arcade_popularity -= Globals.ARCADE__POPULARITY_DECREASE_PER_MONTH_FOR_BROKEN_MACHINES;
						if(mWarningIssued_TooManyBrokenMachines == false)
						{
							mWarningIssued_TooManyBrokenMachines = true;
							ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__TOO_MANY_BROKEN_MACHINES_WARNING, game_time);
						}
					}
				}

				// Too many expired machines?
				if(mArcadeRoom.mArcadeMachines.Count > 0)
				{
					float percent_expired_machines = ((float)num_expired_machines) / ((float)mArcadeRoom.mArcadeMachines.Count);
					// The same holds here: this penalty and its warning fire when at least a
					// fifth of the machines have expired.
					if(percent_expired_machines >= (Globals.ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_EXPIRED_MACHINES_REQUIRED / 100.0f))
					{
						mTooManyExpiredMachines = true;
						new_arcade_popularity -= Globals.ARCADE__POPULARITY_DECREASE_PER_MONTH_FOR_EXPIRED_MACHINES;
						if(mWarningIssued_TooManyExpiredMachines == false)
						{
							mWarningIssued_TooManyExpiredMachines = true;
							ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__TOO_MANY_EXPIRED_MACHINES_WARNING, game_time);
						}
					}
				}
			

				// Too many over/under priced arcade machines?
				if(mArcadeRoom.mArcadeMachines.Count > 0)
				{
					over_priced_ratio = (float)num_overpriced_machines / (float)mArcadeRoom.mArcadeMachines.Count;
					if (over_priced_ratio > 0.33f)
					{
						mTooManyOverPricedMachines = true;
						new_arcade_popularity -= 0.1f;
					}

					// This check is repeated below, but mWarningIssued_PriceOrDifficultySetToHigh
					// is set the first time it passes, so the dialog opens at most once per start
					// or resume.
					if (mWarningIssued_PriceOrDifficultySetToHigh == false && ArcadecraftGame.IsMachineInfoEnabled() == false &&
						ArcadecraftGame.HasUserModifiedPriceOrDifficulty())
					{
						mWarningIssued_PriceOrDifficultySetToHigh = true;
						ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INCREASING_PRICE_OR_DIFFICULTY_WARNING, game_time);
					}

					// Despite its name, under_priced_ratio here holds the share of hard machines;
					// the ratio is reused because the bonus block above is done with it.
					under_priced_ratio = (float)num_hard_machines / (float)mArcadeRoom.mArcadeMachines.Count;
					if (under_priced_ratio > 0.33f)
					{
						mTooManyHardMachines = true;
						new_arcade_popularity -= 0.1f;
					}

					if (mWarningIssued_PriceOrDifficultySetToHigh == false && ArcadecraftGame.IsMachineInfoEnabled() == false &&
						ArcadecraftGame.HasUserModifiedPriceOrDifficulty())
					{
						mWarningIssued_PriceOrDifficultySetToHigh = true;
						ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INCREASING_PRICE_OR_DIFFICULTY_WARNING, game_time);
					}
				}


				// Machine occupying the washroom square?
				if (ArcadecraftGame.GetMachineIndexOnWashroomSquare() != -1)
				{
					new_arcade_popularity -= (0.2f);
				}

				// Machines whose wall state is neither of the two tested values count toward
				// neither wall total.
				new_arcade_popularity -= (mNumMachinesNotAgainstWall * (0.01f));
			}
			
			// Limit range.
			mArcadePopularity = new_arcade_popularity;
			{
				float max_arcade_popularity = GetMaxArcadePopularity();
				if (mArcadePopularity > (max_arcade_popularity))
				{
					mArcadePopularity = (max_arcade_popularity);
				}
				else if (mArcadePopularity < 0.0f)
				{
					mArcadePopularity = 0.0f;
				}
			}

			// No-Head Arcades have 0 arcade popularity. [NOTE: This is still done if there are active kiosks.]
			if (ArcadecraftGame.IsThereAMachineAtTheEntrance() == true)
			{
				mArcadePopularity = 0.0f;
			}

			// DEBUG MENU: Always force popularity to 5-stars at all times?
			if (ArcadecraftGame.IsDebugMenu_IsForceArcadeToFiveStars() == true)
			{
				mArcadePopularity = 1.0f;
			}

			// Special Book Keeper messages for reaching 5-star popularity.
			if (mArcadePopularity == 1.0f)
			{
				if (mMessageDisplayedFor_ReachingFiveStarArcadePopularity == false)
				{
					mMessageDisplayedFor_ReachingFiveStarArcadePopularity = true;
					ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_FIVE_STAR_ARCADE_POPULARITY_REACHED, game_time);
				}
			}
		}

		public float GetMaxArcadePopularity()
		{
			// Global ArcadeRoom behavior.
			float max_arcade_popularity = 1.0f;
			// Using time progression to force a plateau in the first years.

			// Lower the max popularity based on year (avoid major, major spikes in one day).
			{
				float current_year = ArcadecraftGame.GetCurrentYear();
				// The cap by in-game year is 0.6 before 1985 and 0.8 before 1986; any year before
				// 1984 or from 1986 on keeps the full 1.0.
				if (current_year >= 1984.0f)
				{
					// First year.
					if (current_year < 1985.0f)
					{
						max_arcade_popularity = 0.6f;
					}
					else if (current_year < 1986.0f)
					{
						max_arcade_popularity = 0.8f;
					}
					else
					{
						// No change.
					}
				}
			}

			return (max_arcade_popularity);
		}

		public void SetGrandOpeningTimer()
		{
			// RE-SET THIS TO ALLOW THE 10% BONUS TO BE OBSERVED ONCE AGAIN.
			mArcadePopularity = 0.4f;

			mArcadePopularity_GrandOpeningTimer = TimeSpan.FromSeconds(600.0f);
		}

		public void Game_StartNew(Microsoft.Xna.Framework.GameTime game_time)
		{
			Game_StartNewOrResume(game_time);
			
			SetGrandOpeningTimer();
			// This flag is cleared only on a new game, so a resumed save keeps its loaded value
			// and the five-star message is not shown again.
			mMessageDisplayedFor_ReachingFiveStarArcadePopularity = false;
		}

		public void Game_Resume(Microsoft.Xna.Framework.GameTime game_time)
		{
		}

		/// <summary>
		/// The warning flags are not saved, so each tip can appear once more after every start or
		/// resume.
		/// </summary>
		public void Game_StartNewOrResume(Microsoft.Xna.Framework.GameTime game_time)
		{
			mWarningIssued_TooManyBrokenMachines = false;
			mWarningIssued_TooManyExpiredMachines = false;
			mWarningIssued_PriceOrDifficultySetToHigh = false;
		}

		/// <summary>
		/// When writer is non-null it saves; otherwise it loads from reader. The field order of
		/// label, float, double seconds and bool must match on both sides.
		/// </summary>
		public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
		{
			bool ret = false;

			// We'll use this to verify data during loading/saving.
			string label = "ARCADE_POPULARITY";

			try
			{
				// Save.
				if (writer != null)
				{
					
					// Commit.
					writer.Write(label);
					writer.Write(mArcadePopularity);
					writer.Write(mArcadePopularity_GrandOpeningTimer.TotalSeconds);
					writer.Write(mMessageDisplayedFor_ReachingFiveStarArcadePopularity);
					ret = true;
				}
				// Load.
				else
				{
					// Read it back.
					string read = reader.ReadString();
					// A label mismatch returns false and leaves every field unchanged, while any
					// exception during reading also returns false but may leave only some fields
					// loaded.
					if (read == label)
					{
						mArcadePopularity = reader.ReadSingle();
						mArcadePopularity_GrandOpeningTimer = TimeSpan.FromSeconds(reader.ReadDouble());
						mMessageDisplayedFor_ReachingFiveStarArcadePopularity = reader.ReadBoolean();

						ret = true;
					}
				}
			}
			catch
			{
				ret = false;
			}


			// If it fails, it fails - you must design your data for proper file loading.
			return (ret);
		}
	}
}
