/*
 * Tracks one machine's popularity as a value from 0 to 1. After purchase it rises to a peak, holds
 * there, tails off, and then sits at a flat expired level, with bonuses and penalties from the
 * machine's settings and surroundings layered on top. Initialize must run first: it binds the game
 * and the entity, derives the phase lengths from the entity, and creates the list of timed generic
 * increases that Serialize and the update methods work on. CALCULATION_UpdatePopularity rebuilds
 * mCurrentPopularity from scratch on every call, and a slower copy refreshed every 37.5 seconds is
 * kept as last week's popularity. The timers only advance while the game's sim engine is enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;

namespace Arcadecraft
{
    public class ArcadeMachinePopularity
    {		
	#region Members

		// Helper Variables
		private ArcadecraftGame arcadecraft_game = null;
		/// <summary>
		/// Supplies the difficulty, price, placement, sequel and duplicate counts the modifiers
		/// read, and is the object told to expire when the tail-off runs out.
		/// </summary>
		private ArcadeMachineEntity mArcadeMachineEntity = null;

		// Serialize Variables
		public float mCurrentPopularity = 0;
		/// <summary>
		/// Derived in Initialize from the entity's maximum peak, and not written by Serialize, so a
		/// loaded machine gets it again from Initialize.
		/// </summary>
		public float mMinimumPeakPopularity = 0.0f;
		public float mCalculatedPeakPopularityAtPurchase = 0.0f;
		/// <summary>
		/// Phase of the time curve. Serialize saves it as its int value, so reordering
		/// ePopularityState changes what existing saves load as.
		/// </summary>
		public ePopularityState mPopularityState = ePopularityState.POPULARITY_STATE__INVALID;
		/// <summary>
		/// Counts down the time left in the current phase. It is refilled from one of the
		/// mNumSecondsFor_ fields on each phase change.
		/// </summary>
		public TimeSpan mPopularityAdjustmentTimer = TimeSpan.Zero;
		/// <summary>
		/// Last whole-second component seen on the phase timer. A change in that component is what
		/// advances the elapsed-seconds count below.
		/// </summary>
		public int mPopularityAdjustmentTimer_PreviousSecond = 0;
		/// <summary>
		/// Whole seconds counted in the current phase; the rise and tail-off curves divide this by
		/// the phase length.
		/// </summary>
		public int mPopularityAdjustmentTimer_NumSecondsElapsed = 0;
		/// <summary>
		/// Set to 1 in Initialize and round-tripped by Serialize, together with the two fields
		/// below.
		/// </summary>
		public int mDayPurchasedWithinState_PURCHASED = 0;
		public int mDayPurchasedWithinState_PEAKED = 0;
		public int mDayPurchasedWithinState_TAILOFF = 0;
		/// <summary>
		/// Length of the rise to peak in seconds. It is 150 for arcade machines and 0 for home
		/// systems, and a 0 makes the rise end on the first time-based update. It is not saved.
		/// </summary>
		public float mNumSecondsFor_PeakPopularity = 0.0f;
		public float mNumSecondsFor_PeakPopularityDuration = 0.0f;
		public float mNumSecondsFor_PeakPopularityTailoffDuration = 0.0f;
		public float mCurrentPopularityFromLastWeek = 0.0f;
		/// <summary>
		/// Countdown to the next refresh of last week's popularity; it is not saved, and Initialize
		/// starts it at the full 37.5 seconds.
		/// </summary>
		private TimeSpan mCurrentPopularityFromLastWeek_Timer = TimeSpan.Zero;
		/// <summary>
		/// Counts down from 150 seconds once set; while it is above zero the machine gets the flat
		/// super gamer bonus. It is saved by Serialize.
		/// </summary>
		private TimeSpan mSuperGamerPopularityTimer = TimeSpan.Zero;
        
		// Debug Variables
		public float mPopularityIncreaseFor_Sequels = 0.0f;
		public float mPopularityIncreaseFor_SuperGamer = 0.0f;
		public float mPopularityAdjustmentFor_Difficulty = 0.0f;
		public float mPopularityAdjustmentFor_PricePerPlay = 0.0f;
		/// <summary>
		/// The home version and duplicate fields hold positive amounts that are subtracted, while
		/// the difficulty field holds the signed value that was added.
		/// </summary>
		public float mPopularityAdjustmentFor_HomeVersion = 0.0f;
		public float mPopularityAdjustmentFor_DuplcateMachines = 0.0f;
		public float mPopularityAdjustmentFor_HotSquare = 0.0f;
		public float mPopularityAdjustmentFor_Classic = 0.0f;

		// Generic Arcade Popularity
        public enum eGenericArcadePopularityIncreaseType
        {
			GENERIC_ARCADE_POPULARITY_INCREASE__INVALID,               
			GENERIC_ARCADE_POPULARITY_INCREASE__NEWLY_PLACED_MACHINE,

			Count
		};

        public struct tGenericArcadePopularityIncrease
        {
            public eGenericArcadePopularityIncreaseType mType;
            public float mIncreasedPopularityAmount;
            public TimeSpan mExpiryDate;
            
            public void Init()
            {
                mType = eGenericArcadePopularityIncreaseType.GENERIC_ARCADE_POPULARITY_INCREASE__INVALID;
                mIncreasedPopularityAmount = 0.0f;
                mExpiryDate = TimeSpan.Zero;
            }
        };
        
		/// <summary>
		/// Cap enforced by Add_GenericArcadePopularityIncrease. The list capacity passed in
		/// Initialize is only a size hint.
		/// </summary>
		private const int MAX_GENERIC_ARCADE_POPULARITY_INCREASES = 5;
		/// <summary>
		/// Created in Initialize, so it is null until Initialize has run, and Serialize, Add and
		/// Update all depend on it.
		/// </summary>
		public List<tGenericArcadePopularityIncrease> mGenericArcadePopularityIncrease;

	#endregion // Members

	#region Properties
		public ArcadecraftGame ArcadecraftGame
		{
			get { return this.arcadecraft_game; }
			set { this.arcadecraft_game = value; }
		}

		// Popularity State
		public enum ePopularityState
		{
		   /// <summary>
		   /// Explicit 0 for INVALID so a zeroed or freshly read state means the curve has not
		   /// started yet.
		   /// </summary>
		   POPULARITY_STATE__INVALID = 0,
		   POPULARITY_STATE__PURCHASED,
		   POPULARITY_STATE__PEAKED,
		   POPULARITY_STATE__TAIL_OFF,
		   POPULARITY_STATE__EXPIRED
		};
	#endregion // Properties

	#region Initialize, Load & Save
        public void Initialize( 	ArcadecraftGame arcadecraft_game, 
									ArcadeMachineEntity arcade_machine_entity )
		{
			this.ArcadecraftGame = arcadecraft_game;
			this.mArcadeMachineEntity = arcade_machine_entity;

			// Starting in INVALID makes the first time-based update switch to PURCHASED and load
			// the rise timer.
			this.mPopularityState = ePopularityState.POPULARITY_STATE__INVALID;
			this.mPopularityAdjustmentTimer = TimeSpan.Zero;
			this.mPopularityAdjustmentTimer_PreviousSecond = 0;
			this.mPopularityAdjustmentTimer_NumSecondsElapsed = 0;

			this.mCurrentPopularity = 0.0f;
			ArcadeMachineDefinition mcArcadeMachineDefinition = ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(arcade_machine_entity.mFakeGameTitle);
			// A machine whose definition was previously locked keeps its full maximum peak as the
			// floor; any other machine, or one with no definition found, gets half.
			if( mcArcadeMachineDefinition != null && mcArcadeMachineDefinition.mMachineWasPreviouslyLocked == true )
			{
				// Set The Minimum Peak Popularity To The Base Maximum Peak Popularity Of The Machine (Was Previously Locked)
				this.mMinimumPeakPopularity = this.mArcadeMachineEntity.mMaximumPeakPopularity; 
			}
			else
			{
				// Half The Base Maximum Peak Popularity Of The Machine
				this.mMinimumPeakPopularity = this.mArcadeMachineEntity.mMaximumPeakPopularity * 0.5f;
			}
			
			this.mCalculatedPeakPopularityAtPurchase = 0.0f;

			this.mDayPurchasedWithinState_PURCHASED = 1;
			if( this.ArcadecraftGame.IsMachineAnArcadeMachine(this.mArcadeMachineEntity) == false )
			{
				// For Home Entertainment System Machines
				this.mNumSecondsFor_PeakPopularity = 0.0f;
			}
			else
			{
				// 30 seconds times 5 gives a 150-second rise for arcade machines.
				this.mNumSecondsFor_PeakPopularity = 30.0f * 5;
			}

			this.mDayPurchasedWithinState_PEAKED = 1;
			
			// Duration In Seconds
			this.mNumSecondsFor_PeakPopularityDuration = 5.0f * this.mArcadeMachineEntity.mPeakPopularityDuration;

			this.mDayPurchasedWithinState_TAILOFF = 1;
			
			// Duration In Seconds
			this.mNumSecondsFor_PeakPopularityTailoffDuration = 5.0f * this.mArcadeMachineEntity.mPeakPopularityTailoffDuration;

			this.mCurrentPopularityFromLastWeek = 0.0f;
			// The first refresh of last week's popularity comes 37.5 seconds of sim time after
			// Initialize.
			this.mCurrentPopularityFromLastWeek_Timer = TimeSpan.FromSeconds(37.5);

			this.mPopularityIncreaseFor_Sequels = 0.0f;
			this.mPopularityIncreaseFor_SuperGamer = 0.0f;

			this.mPopularityAdjustmentFor_Difficulty = 0.0f;
			this.mPopularityAdjustmentFor_PricePerPlay = 0.0f;
			this.mPopularityAdjustmentFor_HomeVersion = 0.0f;
			this.mPopularityAdjustmentFor_DuplcateMachines = 0.0f;
			this.mPopularityAdjustmentFor_HotSquare = 0.0f;
			this.mPopularityAdjustmentFor_Classic = 0.0f;

			// Generic Popularity Increase
			this.mGenericArcadePopularityIncrease = new List<tGenericArcadePopularityIncrease>(MAX_GENERIC_ARCADE_POPULARITY_INCREASES);
		}

		/// <summary>
		/// One method both saves and loads. A non-null writer selects saving; otherwise everything
		/// is read from the reader in exactly the write order, so both branches must change
		/// together. It returns false on any exception or a wrong identifier.
		/// </summary>
		public Boolean Serialize(BinaryReader reader, BinaryWriter writer, String version_number)
		{
			Boolean mResult = false;
			String mSerializeString_Identifier = "MACHINE_POPULARITY";

			try
			{
				if (writer != null)
				{
					
					 // The identifier goes first so loading can reject a stream positioned on some
					 // other record.
					 writer.Write(mSerializeString_Identifier);

					 writer.Write(this.mCurrentPopularity);
					 // TimeSpans are stored as their TotalSeconds doubles and rebuilt with
					 // TimeSpan.FromSeconds on load.
					 writer.Write(this.mSuperGamerPopularityTimer.TotalSeconds);
					 
					 writer.Write(this.mCurrentPopularityFromLastWeek);
				 
					 // Popularity State
					 writer.Write((int)this.mPopularityState);
					 writer.Write(this.mPopularityAdjustmentTimer.TotalSeconds);
					 writer.Write(this.mPopularityAdjustmentTimer_PreviousSecond);
					 writer.Write(this.mPopularityAdjustmentTimer_NumSecondsElapsed);
					 writer.Write(this.mCalculatedPeakPopularityAtPurchase);
				
					 // Popularity State DaysSinceCycle
					 writer.Write(this.mDayPurchasedWithinState_PURCHASED);
					 writer.Write(this.mDayPurchasedWithinState_PEAKED);
					 writer.Write(this.mDayPurchasedWithinState_TAILOFF);


					// The count is written before the entries so the reader knows how many type,
					// amount and expiry triples follow.
					int mTotalGenericPopularityIncreases = this.mGenericArcadePopularityIncrease.Count;
					writer.Write(mTotalGenericPopularityIncreases);
					for (int i = 0; i < mTotalGenericPopularityIncreases; ++i)
					{
					    writer.Write((int)this.mGenericArcadePopularityIncrease[i].mType);
					    writer.Write(this.mGenericArcadePopularityIncrease[i].mIncreasedPopularityAmount);
					    writer.Write(this.mGenericArcadePopularityIncrease[i].mExpiryDate.TotalSeconds);
					}


					 mResult = true;
				}
				else
				{
					String mReadInSerializeString_Identifier = reader.ReadString();

					// On a mismatch nothing further is read and the result stays false.
					if (mReadInSerializeString_Identifier == mSerializeString_Identifier)
					{
                        this.mCurrentPopularity = reader.ReadSingle();
						this.mSuperGamerPopularityTimer = TimeSpan.FromSeconds(reader.ReadDouble());

                        this.mCurrentPopularityFromLastWeek = reader.ReadSingle();
                     
                        this.mPopularityState = (ePopularityState)reader.ReadInt32();
                        this.mPopularityAdjustmentTimer = TimeSpan.FromSeconds(reader.ReadDouble());
                        this.mPopularityAdjustmentTimer_PreviousSecond = reader.ReadInt32();
                        this.mPopularityAdjustmentTimer_NumSecondsElapsed = reader.ReadInt32();
                        this.mCalculatedPeakPopularityAtPurchase = reader.ReadSingle();
 
                        // Popularity State DaysSinceCycle
                        this.mDayPurchasedWithinState_PURCHASED = reader.ReadInt32();
                        this.mDayPurchasedWithinState_PEAKED = reader.ReadInt32();
                        this.mDayPurchasedWithinState_TAILOFF = reader.ReadInt32();
						
						// Loaded entries are appended to the list that Initialize created. Loading
						// before Initialize throws here, and that exception is caught below.
						int mTotalGenericPopularityIncreases = reader.ReadInt32();
						for( int i = 0; i < mTotalGenericPopularityIncreases; ++i )
						{
						
							tGenericArcadePopularityIncrease mcGenericArcadePopularityIncrease = new tGenericArcadePopularityIncrease();
 
							mcGenericArcadePopularityIncrease.mType = (eGenericArcadePopularityIncreaseType)reader.ReadInt32();
							mcGenericArcadePopularityIncrease.mIncreasedPopularityAmount = reader.ReadSingle();
							mcGenericArcadePopularityIncrease.mExpiryDate = TimeSpan.FromSeconds(reader.ReadDouble());

							this.mGenericArcadePopularityIncrease.Add(mcGenericArcadePopularityIncrease);
						}

                        mResult = true;
					}
				}
			}
			catch
			{
				// Any read or write exception lands here. Fields already read before the failure
				// keep their new values.
				mResult = false;
			}

			return mResult;
		}
	#endregion // Initialize, Load & Save

	#region Generic Arcade Popularity Functionality
        public void SetCurrentMachinePopularity(float popularity)
        {
			// Clamps the value; for example, 1.3 is stored as 1.0 and -0.2 as 0.
			if( popularity < 0.0f )
			{
				popularity = 0.0f;
			}
			else if( popularity > 1.0f )
			{
				popularity = 1.0f;
			}

            mCurrentPopularity = popularity;
        }

        public float GetCurrentMachinePopularity()
        {
            return mCurrentPopularity;
        }

        public float GetCurrentMachinePopularityFromLastWeek()
        {
            return mCurrentPopularityFromLastWeek;
        }

        public void ForcePopularityFromLastWeekToBeInSync()
        {
			this.mCurrentPopularityFromLastWeek_Timer = TimeSpan.FromSeconds(0.0); // NOTE: Forces last week's popularity to sync with the current popularity on the next update
		}

        public void SetMachinesSuperGamerPopularityTimer()
        {
			// Starts a 150-second window; while it lasts, the recalculation adds 0.2 after the
			// price multiplier.
			this.mSuperGamerPopularityTimer = TimeSpan.FromSeconds(150);
        }

        public void Update_SuperGamerPopularityTimer(GameTime game_time)
        {
			// With the sim engine off, the bonus window freezes rather than running down.
			if( this.ArcadecraftGame.IsSimEngineEnabled() == true )
			{
				this.mSuperGamerPopularityTimer -= game_time.ElapsedGameTime;
			
				if (this.mSuperGamerPopularityTimer <= TimeSpan.Zero)
				{
					this.mSuperGamerPopularityTimer = TimeSpan.Zero;
				}
			}
        }

		// Adds An Arcade Machine Generic Popularity Increase
		public void Add_GenericArcadePopularityIncrease( eGenericArcadePopularityIncreaseType type, float popularity_amount, TimeSpan exipry_date)
		{

			// When all five slots are taken, the new increase is silently dropped.
			if (this.mGenericArcadePopularityIncrease.Count < MAX_GENERIC_ARCADE_POPULARITY_INCREASES)
			{
				tGenericArcadePopularityIncrease mcNewGenericArcadePopularityIncrease = new tGenericArcadePopularityIncrease();
				// Init resets the copy, and the fields are then overwritten with the caller's
				// values.
				mcNewGenericArcadePopularityIncrease.Init();;
				mcNewGenericArcadePopularityIncrease.mType = type;
				mcNewGenericArcadePopularityIncrease.mIncreasedPopularityAmount = popularity_amount;
				mcNewGenericArcadePopularityIncrease.mExpiryDate = exipry_date;

				this.mGenericArcadePopularityIncrease.Add(mcNewGenericArcadePopularityIncrease);				
			}
			else
			{
				// No Free Generic Popularity Increase Slot
			}
		}

		public void Update_GenericArcadePopularityIncrease(GameTime game_time)
		{
			
			// The list holds struct copies, so each entry is copied out, changed, and written
			// back.
			for (int i = 0; i < this.mGenericArcadePopularityIncrease.Count; ++i)
			{
				tGenericArcadePopularityIncrease mcGenericArcadePopularityIncrease = this.mGenericArcadePopularityIncrease[i];

				// Update Generic Popularity Increase
				if (mcGenericArcadePopularityIncrease.mExpiryDate != TimeSpan.Zero)
				{
					mcGenericArcadePopularityIncrease.mExpiryDate -= game_time.ElapsedGameTime;
				}

				// Check If Popularity Increase Has Expired
				int minutes = mcGenericArcadePopularityIncrease.mExpiryDate.Minutes;
				int seconds = mcGenericArcadePopularityIncrease.mExpiryDate.Seconds;

				if ((minutes <= 0) && (seconds <= 0))
				{
					// Remove Expired Generic Popularity Increase
					this.mGenericArcadePopularityIncrease.Remove(this.mGenericArcadePopularityIncrease[i]);
				}
				else
				{
					// Update Current Generic Popularity Increase
					this.mGenericArcadePopularityIncrease[i] = mcGenericArcadePopularityIncrease;
				}
			}
		}
	#endregion // Generic Arcade Popularity Functionality

	#region Popularity Calculation
		/// <summary>
		/// Recalculates the current popularity of the machine from its popularity state over time,
		/// its popularity increases & decreases, its price per play and the super gamer bonus,
		/// clamped between 0% & 100%.
		/// </summary>
		/// <param name="game_time"></param>
		public void CALCULATION_UpdatePopularity(GameTime game_time)
        {			
			// Delayed Popularity Update
			this._SynchronizeLastWeeksPopularityWithCurrent(game_time);
			
			// The total is rebuilt from zero on every call. Difficulty and price are reset because
			// each is only written inside a branch that may not run.
			this.mCurrentPopularity = 0.0f;
			this.mPopularityAdjustmentFor_Difficulty = 0.0f;
			this.mPopularityAdjustmentFor_PricePerPlay = 0.0f;
			// Example: in PEAKED with a peak of 0.6, one sequel (+0.1), a hot square (+0.2) and
			// one duplicate (-0.1), the sum is 0.8. A price raised from 0.25 to 0.5 divides this
			// to about 0.267, and the super gamer bonus then brings it to about 0.467.
			this.mCurrentPopularity += this._CalculatePopularityAdjustmentsOverTime(game_time);

			this.mCurrentPopularity += this._CalculatePopularityIncreases(game_time);
			this.mCurrentPopularity += this._CalculatePopularityDecreases(game_time);

			// Adjust Popularty Based On Price Per Play
			this.AdjustPopularityBasedOn_PricePerPlay();
			
			// Super Gamer (Across All Popularity Calc's)
			this.mPopularityIncreaseFor_SuperGamer = 0.0f;
			// The bonus is added after the price multiplier, so it is never scaled by price; the
			// clamp below still caps the total at 1.
			if (this.mSuperGamerPopularityTimer > TimeSpan.Zero)
            {
				// HARD CODED: +20%
				this.mPopularityIncreaseFor_SuperGamer = 0.2f;
                this.mCurrentPopularity += this.mPopularityIncreaseFor_SuperGamer; 
            }
            
            // Clamp Popularity Between 0% & 100%
            if (this.mCurrentPopularity < 0.0f)
            {
                this.mCurrentPopularity = 0.0f;
            }
            else if (this.mCurrentPopularity > 1.0f)
            {
                this.mCurrentPopularity = 1.0f;
            }
        }
		
		#region Privates


		// Synchronize 'Popularity From Last Week' With The Current Popularity (But also delayed)
		private void _SynchronizeLastWeeksPopularityWithCurrent(GameTime game_time)
		{			
			// A timer above the 37.5-second period is reset to zero, which forces an immediate
			// refresh below.
			if( this.mCurrentPopularityFromLastWeek_Timer > TimeSpan.FromSeconds(37.5) )
			{
				this.mCurrentPopularityFromLastWeek_Timer = TimeSpan.Zero;
			}

			if( this.ArcadecraftGame.IsSimEngineEnabled() == true )
			{
				this.mCurrentPopularityFromLastWeek_Timer -= game_time.ElapsedGameTime;
			}
			
            // When the countdown runs out, the timer is refilled before the nested recalculation,
            // so the nested call's own pass through here finds it nearly full and does not recurse
            // again for a normal frame time.
            if (this.mCurrentPopularityFromLastWeek_Timer <= TimeSpan.Zero)
            {
                // Update Popularity
                this.mCurrentPopularityFromLastWeek_Timer = TimeSpan.FromSeconds(37.5);
                // Runs a full recalculation now, so the snapshot below holds a fresh value rather
                // than the previous frame's.
                this.CALCULATION_UpdatePopularity(game_time);

                // The outer CALCULATION_UpdatePopularity then goes on to recompute
                // mCurrentPopularity, but this snapshot stays as it is for the next 37.5 seconds.
                this.mCurrentPopularityFromLastWeek = this.mCurrentPopularity;
            }
		}
		
		// Calculate Popularity Inreases
		private float _CalculatePopularityIncreases(GameTime game_time)
		{
			// Each sequel next to this machine adds 0.1; for example, two sequels add 0.2.
			int mTotalSequelMachinesBesideMine = this.mArcadeMachineEntity.GetNumSequelMachinesBesideUs();
			float mPopularityAdjustTHIS = 0.0f;

			// Sequels: +10% Per Sequel Machine Beside Us
			this.mPopularityIncreaseFor_Sequels = 0.0f;
			if( mTotalSequelMachinesBesideMine > 0 )
			{
				this.mPopularityIncreaseFor_Sequels = mTotalSequelMachinesBesideMine * 0.1f; // HARD CODED: Each Sequel Increases By 10%
				
				mPopularityAdjustTHIS += this.mPopularityIncreaseFor_Sequels;
			}
			
			// Difficulty: +10% Per 0.5 Stars Decreased From Default Difficulty (Arcade Machines Only)
			if( this.ArcadecraftGame.IsMachineAnArcadeMachine(this.mArcadeMachineEntity) == true )
			{
				// Lowering difficulty below the default adds 0.1 per half star. For example,
				// default 3.0 and current 2.0 gives a delta of 1.0, two half steps, and +0.2.
				// Deltas that are not whole half steps scale proportionally, so 0.25 gives +0.05.
				if( this.mArcadeMachineEntity.mCurrentDifficulty < this.mArcadeMachineEntity.mDefaultDifficulty )
				{
					float mDeltaDifficulty = this.mArcadeMachineEntity.mDefaultDifficulty - this.mArcadeMachineEntity.mCurrentDifficulty;

					// Check Number Of Half Difficulty Changes Made
					float mHalfDifficultyChanges = 0.0f;
					
					mHalfDifficultyChanges = mDeltaDifficulty / 0.5f; // HARD CODED: Half A Difficulty Change 
					
					// Set Popularity To Increase By 10% Per Half A Difficlty Change
					this.mPopularityAdjustmentFor_Difficulty = mHalfDifficultyChanges * 0.1f; 
					
					mPopularityAdjustTHIS += this.mPopularityAdjustmentFor_Difficulty;
				}
			}

			this.mPopularityAdjustmentFor_HotSquare = 0.0f;
			// Standing over a hot square adds a flat 0.2.
			if (this.mArcadeMachineEntity.mIsOverHotSquare)
			{
				// Hot Square: +20%
				this.mPopularityAdjustmentFor_HotSquare = 0.2f;
				mPopularityAdjustTHIS += 0.2f;
			}

			this.mPopularityAdjustmentFor_Classic = 0.0f;
			// A classic machine also adds a flat 0.2.
			if( this.mArcadeMachineEntity.IsClassic() == true )
			{
				this.mPopularityAdjustmentFor_Classic = 0.2f;
				mPopularityAdjustTHIS += 0.2f;
			}

			// Done
			return mPopularityAdjustTHIS;
		}
		
		private float _CalculatePopularityDecreases(GameTime game_time)
		{
			float mPopularityAdjustTHIS = 0.0f;
			float deltaTime = (float)game_time.ElapsedGameTime.TotalSeconds;

			// Difficulty: -10% Per 0.5 Stars Increased From Default Difficulty (Arcade Machines Only)
			if( this.ArcadecraftGame.IsMachineAnArcadeMachine(this.mArcadeMachineEntity) == true )
			{				
				// Only one of this branch and the matching one in _CalculatePopularityIncreases
				// can fire, so the difficulty debug field ends up either negative, positive or
				// left at the zero set by the caller.
				if (this.mArcadeMachineEntity.mCurrentDifficulty > this.mArcadeMachineEntity.mDefaultDifficulty)
				{	
					float mDeltaDifficulty = this.mArcadeMachineEntity.mCurrentDifficulty - this.mArcadeMachineEntity.mDefaultDifficulty;

					// Check Number Of Half Difficulty Changes Made
					float mHalfDifficultyChanges = 0.0f;
				
					mHalfDifficultyChanges = mDeltaDifficulty / 0.5f; // HARD CODED: Half A Difficulty Change 
	
					// Set Popularity To Decrease By 10% Per Half A Difficlty Change
                    this.mPopularityAdjustmentFor_Difficulty = -(mHalfDifficultyChanges * 0.1f); 
					mPopularityAdjustTHIS += this.mPopularityAdjustmentFor_Difficulty;
				}
			}

			// Home Version Available: -20%
			mPopularityAdjustmentFor_HomeVersion = 0.0f;
			// An available home version costs a flat 0.2.
			if( this.mArcadeMachineEntity.GetHomeVersionAvailable() == true )
			{
				this.mPopularityAdjustmentFor_HomeVersion = 0.2f;
				mPopularityAdjustTHIS -= this.mPopularityAdjustmentFor_HomeVersion; // HARD CODED: Home Version Drops Popularity By 20% 
			}
           
			// Duplicate Machines: -10% For Each Duplicate On The Floor
			mPopularityAdjustmentFor_DuplcateMachines = 0.0f;
			// Each duplicate on the floor costs 0.1; for example, three duplicates give -0.3.
			int mNumDuplicateMachinesOnTheFloor = this.mArcadeMachineEntity.GetNumDuplicateMachinesOnTheFloor();
			if (mNumDuplicateMachinesOnTheFloor > 0)
			{
				this.mPopularityAdjustmentFor_DuplcateMachines = mNumDuplicateMachinesOnTheFloor * 0.1f;
					mPopularityAdjustTHIS -= this.mPopularityAdjustmentFor_DuplcateMachines;
				}

			// Done
			return mPopularityAdjustTHIS;
		}
		
		// Adjust Popularity Based On Price Per Play
        private void AdjustPopularityBasedOn_PricePerPlay()
		{
			float mDefaultPopularity = 0.0f;

			// Scales the whole sum built so far, including bonuses and penalties, but only for the
			// listed default and current price pairs. Any other pair leaves popularity unchanged
			// and records an adjustment of 0.
			if (this.mArcadeMachineEntity.mCurrentPricePerPlay > this.mArcadeMachineEntity.mDefaultPricePerPlay)
			{
				// HARD CODED POPULARITY / PRICE OPTIONS
				float mOldPopularity = this.mCurrentPopularity;
				// Exact float comparison works here because 0.25, 0.5 and 1.0 are exactly
				// representable in binary.
				if ((this.mArcadeMachineEntity.mDefaultPricePerPlay == 0.25f) && (this.mArcadeMachineEntity.mCurrentPricePerPlay == 0.5f))
				{
					// 33% of original popularity of machine
					this.mCurrentPopularity /= 3.0f; 
				}
				else if ((this.mArcadeMachineEntity.mDefaultPricePerPlay == 0.25f) && (this.mArcadeMachineEntity.mCurrentPricePerPlay == 1.0f))
				{
					// 17% of original popularity of machine
					this.mCurrentPopularity /= 6.0f; 
				}
				else if ((this.mArcadeMachineEntity.mDefaultPricePerPlay == 0.5f) && (this.mArcadeMachineEntity.mCurrentPricePerPlay == 1.0f))
				{
					// 33% of original popularity of machine
					this.mCurrentPopularity /= 3.0f; 
				}

				// Records the change in popularity; for example, 0.6 divided by 3 is 0.2, so -0.4
				// is recorded.
				this.mPopularityAdjustmentFor_PricePerPlay = this.mCurrentPopularity - mOldPopularity;
			}
			else if (mArcadeMachineEntity.mCurrentPricePerPlay < mArcadeMachineEntity.mDefaultPricePerPlay)
			{
				// HARD CODED POPULARITY / PRICE OPTIONS
				float mOldPopularity = this.mCurrentPopularity;
				// Lowering the price multiplies popularity instead; for example, 0.3 at default
				// 1.0 and current 0.25 becomes 1.2 before the final clamp.
				if ((this.mArcadeMachineEntity.mDefaultPricePerPlay == 0.5f) && (this.mArcadeMachineEntity.mCurrentPricePerPlay == 0.25f))
				{
					// 200% (2 x) of original popularity of machine
					this.mCurrentPopularity *= 2.0f;
				}
				else if ((this.mArcadeMachineEntity.mDefaultPricePerPlay == 1.0f) && (this.mArcadeMachineEntity.mCurrentPricePerPlay == 0.25f))
				{
					// 400% (4 x) of original popularity of machine
					this.mCurrentPopularity *= 4.0f;
				}
				else if ((this.mArcadeMachineEntity.mDefaultPricePerPlay == 1.0f) && (this.mArcadeMachineEntity.mCurrentPricePerPlay == 0.5f))
				{
					// 200% (2 x) of original popularity of machine
					this.mCurrentPopularity *= 2.0f;
				}
				
				this.mPopularityAdjustmentFor_PricePerPlay = this.mCurrentPopularity - mOldPopularity;
			}
		}

		// Calcate Time Based Popularity Adjustment %
		private float _CalculatePopularityAdjustmentsOverTime(GameTime game_time)
		{
			float mPopularityAdjustTHIS = 0.0f;
			// First State: Init Popularity State To PURCHASED
			if (this.mPopularityState == ePopularityState.POPULARITY_STATE__INVALID)
			{
				// This is reached only on the first call after Initialize, or after loading a save
				// that held INVALID.
				this.mPopularityState = ePopularityState.POPULARITY_STATE__PURCHASED;
				this.mPopularityAdjustmentTimer = TimeSpan.FromSeconds(this.mNumSecondsFor_PeakPopularity);
				this.mPopularityAdjustmentTimer_PreviousSecond = (int)this.mPopularityAdjustmentTimer.Seconds;
			}

			if( this.ArcadecraftGame.IsSimEngineEnabled() == true )
			{
				// Update Popularity State Timer
				this.mPopularityAdjustmentTimer -= game_time.ElapsedGameTime;
			}
			
			// Seconds is the 0 to 59 component. A 150-second timer starts at 2:30, giving 30, and
			// the first tick down to 2:29.x makes it 29 and counts one second. Because this is
			// done once per call, the count rises by at most one per call.
			int mCurrentSeconds = (int)this.mPopularityAdjustmentTimer.Seconds;
			if (mCurrentSeconds != this.mPopularityAdjustmentTimer_PreviousSecond)
			{
				this.mPopularityAdjustmentTimer_PreviousSecond = mCurrentSeconds;
				this.mPopularityAdjustmentTimer_NumSecondsElapsed++;
			}

			// Second State: Move To Next Popularity State
			if (this.mPopularityAdjustmentTimer <= TimeSpan.Zero)
			{
				// The transition happens on the same call that the timer runs out, so the curve
				// below already uses the new state with a zero elapsed count.
				if (this.mPopularityState == ePopularityState.POPULARITY_STATE__PURCHASED)
				{
					// PURCHASED >> PEAKED
					this.mPopularityState = ePopularityState.POPULARITY_STATE__PEAKED;

					this.mPopularityAdjustmentTimer = TimeSpan.FromSeconds(this.mNumSecondsFor_PeakPopularityDuration);
					this.mPopularityAdjustmentTimer_PreviousSecond = (int)this.mPopularityAdjustmentTimer.Seconds;
					// Elapsed seconds restart at 0 for each new phase because the curves measure
					// progress within their own phase.
					this.mPopularityAdjustmentTimer_NumSecondsElapsed = 0;
				}
				else if (this.mPopularityState == ePopularityState.POPULARITY_STATE__PEAKED)
				{
					// PEAKED >>  TAIL_OFF
                    this.mPopularityState = ePopularityState.POPULARITY_STATE__TAIL_OFF;

					// This method does not change the state on leaving TAIL_OFF; it only calls the
					// entity's SetMachineTo_EXPIRED.
					this.mPopularityAdjustmentTimer = TimeSpan.FromSeconds(this.mNumSecondsFor_PeakPopularityTailoffDuration);
					this.mPopularityAdjustmentTimer_PreviousSecond = (int)this.mPopularityAdjustmentTimer.Seconds;
					this.mPopularityAdjustmentTimer_NumSecondsElapsed = 0;
                }
				else if (this.mPopularityState == ePopularityState.POPULARITY_STATE__TAIL_OFF)
				{
					// TAIL_OFF >> EXPIRED
					this.mArcadeMachineEntity.SetMachineTo_EXPIRED();
                }
                else if (this.mPopularityState == ePopularityState.POPULARITY_STATE__EXPIRED)
				{
				}
			}

			// Calulate Percentage Impact that Time Elapsed & Time Left Impact On Popularity
			float mNumSecondsLeft = 0.0f;

			float mLerpTo = 0.0f;
			float mLerpFrom = 0.0f;
			float mLerpScale = 0.0f;
			float mLerpResult = 0.0f;
            
			// The peak is read through the entity's popularity object rather than through this
			// instance directly.
			if (this.mPopularityState == ePopularityState.POPULARITY_STATE__PURCHASED)
			{
				mLerpFrom = 0.0f;
				mLerpTo = this.mArcadeMachineEntity.mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase;

				mNumSecondsLeft = this.mNumSecondsFor_PeakPopularity;

				// Example: with a peak of 0.6, after 75 of 150 seconds the scale is 0.5, giving
				// 0.3.
				mLerpScale = (float)this.mPopularityAdjustmentTimer_NumSecondsElapsed / mNumSecondsLeft;
				mLerpResult = MathHelper.Lerp(mLerpFrom, mLerpTo, mLerpScale);

				// Rising To Peak
				mPopularityAdjustTHIS = mLerpResult;
			}           
			else if (this.mPopularityState == ePopularityState.POPULARITY_STATE__PEAKED)
			{
				// Peaking
				mPopularityAdjustTHIS = this.mArcadeMachineEntity.mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase;
			}
			else if (this.mPopularityState == ePopularityState.POPULARITY_STATE__TAIL_OFF)
			{
				// The curve falls from the peak to 0; for example, with a peak of 0.6 and a
				// 20-second tail-off, 10 seconds in gives 0.3.
				mLerpFrom = this.mArcadeMachineEntity.mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase;
				mLerpTo = 0.0f;

				mNumSecondsLeft = this.mNumSecondsFor_PeakPopularityTailoffDuration;

				mLerpScale = (float)this.mPopularityAdjustmentTimer_NumSecondsElapsed / mNumSecondsLeft;
				mLerpResult = MathHelper.Lerp(mLerpFrom, mLerpTo, mLerpScale);

				mPopularityAdjustTHIS = mLerpResult; // Tail Off 
			}
			else if (this.mPopularityState == ePopularityState.POPULARITY_STATE__EXPIRED)
			{
				// Expired
				mPopularityAdjustTHIS = 0.05f; // HARD CODED: Popularity Of Expired Games == 5%
			}

			// The expired state returns a flat 0.05, to which the modifiers are still added by the
			// caller.
			return mPopularityAdjustTHIS;
		}
		#endregion // Privates
	#endregion // Popularity Calculation
	}
}
