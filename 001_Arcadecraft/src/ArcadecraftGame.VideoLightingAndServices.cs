using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using DPSF;
using DPSF.ParticleSystems;
using FirebaseEncryptionLib;
using Microsoft.Win32;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using SkinnedModel;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft {
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class ArcadecraftGame : Game
	{
		
		#region VIDEO MODE SUPPORT
		
		public bool VideoResolutionChanged( int new_resolution_idx, bool is_currently_low_res, bool apply_changes )
		{
			bool success = false;
			// The current index is kept so that, if the new index does not map to a usable display
			// mode, the manager can be put back on the mode that was working.
			int orig_video_setting = mVideoModeManager.GetCurrentVideoResolutionIdx();
			
			REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): orig_video_setting = " + orig_video_setting );

			// The manager is switched first and GetCurrentVideoMode is read afterwards, so the
			// mode returned reflects the new index, or null if that index is not supported.
			mVideoModeManager.VideoResolutionChanged( new_resolution_idx );
			
			DisplayMode current_resolution = GetCurrentVideoMode();
			
			if( current_resolution != null )
			{
				
				{
					gScreenSize_Width = current_resolution.Width;
					gScreenSize_Height = current_resolution.Height;
			
					// The centre values use integer division, so an odd width rounds down. For
					// example, a width of 1366 gives 683 and a width of 1365 gives 682.
					SCREEN_WIDTH_CENTER = gScreenSize_Width / 2;
					SCREEN_HEIGHT_CENTER = gScreenSize_Height / 2;
				
					mGraphics.PreferredBackBufferWidth = gScreenSize_Width;
					mGraphics.PreferredBackBufferHeight = gScreenSize_Height;
					mGraphics.PreferredBackBufferFormat = current_resolution.Format;
					
			#region DEBUG STUFF
					
					REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): w: " + current_resolution.Width + " h: " + current_resolution.Height );
					
					// A failed ApplyChanges is logged and swallowed. The cached sizes and the
					// preferred back buffer keep the new values even when the device did not
					// change, and success is still reported as true.
					try
					{
						// With apply_changes false, only the preferred back buffer values are set.
						// This lets the registry path at boot choose a mode before the device is
						// created, with no ApplyChanges call and no viewport rebuild.
						if( apply_changes == true )
						{
							REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): Graphics Info BEFORE mGraphics.ApplyChanges()" );
							
							DumpGraphicsInfo( mGraphics );
							
							REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): mGraphics.ApplyChanges()" );
							
							//force the change in resolution...
							mGraphics.ApplyChanges();
						}
						
					}
					catch
					{
						REGISTRY_DEBUG_SetSetting( "mGraphics.ApplyChanges() failed!" );
					}

					// This flag is true when the old low-res state and the new asset choice line
					// up as tested below, and false otherwise. It is passed unchanged to every
					// module.
					bool currently_using_hidef = false;
					
					if( is_currently_low_res == true &&
							ShouldUseHiDefAssets() == true )
					{
						currently_using_hidef = true;
					}
					else
					if( is_currently_low_res == false &&
							ShouldUseHiDefAssets() == false )
					{
						currently_using_hidef = true;
					}
					
					if( apply_changes == true )
					{
					
						REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): SetViewPort()" );
					
						// The viewport and the cached layout values are rebuilt only after
						// ApplyChanges, so they are sized from the back buffer that is actually in
						// use.
						SetViewPort();
					
						//setup new translation for the corner of the background texture
						CacheVarsBasedOnVideoResolution();
					}

					REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): Graphics Info AFTER mGraphics.ApplyChanges()" );

					DumpGraphicsInfo( mGraphics );
					
					// Modules are told about the change only while the main menu is showing. In
					// other states, their layout is left as it was.
					if( this.mGameState == Actions.GAMESTATE_MAIN_MENU )
					{
				
						REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): call VideoResolutionChanged() on all modules - BEGIN" );
						
						// Each module is checked for null because this method also runs from the
						// registry path at boot, before most modules exist.
						if( this.mPressStartScreen != null )
						{
							this.mPressStartScreen.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mArcadeRoom != null )
						{
							this.mArcadeRoom.mArcadeRoomInfo.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mMainMenu != null )
						{
							this.mMainMenu.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mHUD != null )
						{
							this.mHUD.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mGUIManager != null )
						{
							this.mGUIManager.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mFeaturesInterface != null )
						{
							this.mFeaturesInterface.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mPauseMenu != null )
						{
							this.mPauseMenu.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mEmployeesMenu != null )
						{
							this.mEmployeesMenu.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mNagScreen != null )
						{
							this.mNagScreen.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mYearChange != null )
						{
							this.mYearChange.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mConfirmationDialog != null )
						{
							this.mConfirmationDialog.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mMessageDialog != null )
						{
							this.mMessageDialog.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mBookKeeper != null )
						{
							this.mBookKeeper.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mStoreManager != null )
						{
							this.mStoreManager.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mAchievementManager != null )
						{
							this.mAchievementManager.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mSimEngine != null )
						{
							this.mSimEngine.VideoResolutionChanged( currently_using_hidef );
						}
			#region LIGHTING SYSTEM
						if( this.mLightingSystem_Directional != null )
						{
							this.mLightingSystem_Directional.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mLightingSystem_Ambient != null )
						{
							this.mLightingSystem_Ambient.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mLightingSystem_Point != null )
						{
							this.mLightingSystem_Point.VideoResolutionChanged( currently_using_hidef );
						}
			#endregion LIGHTING SYSTEM
						if( this.mAvatarManager != null )
						{
							this.mAvatarManager.VideoResolutionChanged( currently_using_hidef );
						}
						if( this.mCurrencyComponent != null )
						{
							this.mCurrencyComponent.VideoResolutionChanged( currently_using_hidef );
						}
						
						REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): call VideoResolutionChanged() on all modules - END" );
					}
					

					
					success = true;
			#endregion DEBUG STUFF
					
				}
			}
			else
			{

				REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): unsupported video mode setting" );

				//to be safe, rollback the setting and hope this resolution works!
				mVideoModeManager.VideoResolutionChanged( orig_video_setting );
				
				REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): mVideoModeManager.VideoResolutionChanged ( " + orig_video_setting + " )" );
				
				success = false;
			}

			REGISTRY_DEBUG_SetSetting( "  VideoResolutionChanged(): success = " + success );
			
			return success;
		}
		
		/// <summary>
		/// Logs every public property of the given object, as name=value pairs between separator
		/// lines, to the console and to the debug file.
		/// </summary>
		private void DumpGraphicsInfo( object obj )
		{
			
			AppendRegistryInfoToDebugInfoFile( "---------------------" );

			foreach( PropertyDescriptor descriptor in TypeDescriptor.GetProperties( obj ) )
			{
			     string name = descriptor.Name;
			     object value = descriptor.GetValue( obj );
			     string display_str = "> " + string.Format( "{0}={1}", name, value );
			     Console.WriteLine( display_str );
			     
			     AppendRegistryInfoToDebugInfoFile( display_str );
			}
			
			AppendRegistryInfoToDebugInfoFile( "---------------------" );
		}
		
		/// <summary>
		/// Gets a value indicating if the 'video mode' registry key already exists...
		/// </summary>
		/// <returns></returns>
		public bool REGISTRY_DoesVideoKeyExist()
		{
			RegistryKey rk = null;
			try
			{
				// A missing key gives null and is treated the same as an open that throws. Both
				// make this method report that no video setting is stored.
				rk = Registry.CurrentUser.OpenSubKey( @"Software\Examplesoft\Arcadecraft" );
			}
			catch
			{
				//do nothing
			}
			
			if( rk == null )
			{
				return false;
			}
			else
			{
				// The key counts only if the video index value is present. The key itself can
				// exist without it, because the debug log writes to the same key.
				object value = rk.GetValue( REGISTRY_key_value_VideoIdx );
				rk.Close();
				
				if( value != null )
				{
					return true;
				}
				else
					return false;
			}
		}
		
		/// <summary>
		/// Sets & applies the video mode for the registry settings...
		/// </summary>
		private void REGISTRY_GetVideoModeSettings()
		{
			bool video_setting_key_exists = REGISTRY_DoesVideoKeyExist();

			//Check for certain keys pressed...
			KeyboardState keyboardstate = Keyboard.GetState();

			// Holding either Shift key during boot ignores the stored mode and writes the current
			// one back over it. This lets a player recover from a resolution that does not work.
			if( keyboardstate.IsKeyDown( Keys.LeftShift ) == true ||
					keyboardstate.IsKeyDown( Keys.RightShift ) == true )
			{
				video_setting_key_exists = false;
			}
			
			if( video_setting_key_exists == true )
			{
				RegistryKey rk = null;
				try
				{
					rk = Registry.CurrentUser.OpenSubKey( @"Software\Examplesoft\Arcadecraft" );
				}
				catch
				{
					//do nothing
				}

				if( rk != null )
				{
				
					object value = rk.GetValue( REGISTRY_key_value_VideoIdx );
					// The fullscreen value is read as a raw object and kept for the later write.
					// When the stored value is missing, it stays null.
					mRegistryValueFor_Fullscreen = rk.GetValue( REGISTRY_key_value_Fullscreen );
					rk.Close();
					
					
					if( value != null )
					{
						//check for legal values, if not found, reset to default
						//then set the video resolution to that value...
						if( (int)value < 0 ||
							 (int)value >= GetNumVideoResolutionsSupported() )
						{
							// The replacement index is not written back here, so the registry
							// keeps the bad value until REGISTRY_SetVideoModeSettings runs again.
							value = mVideoModeManager.GetInitialVideoModeIdxAtBoot();
							
							bool is_currently_low_res = !ShouldUseHiDefAssets();
							bool apply_changes = false;
							
							bool success = VideoResolutionChanged( (int)value, is_currently_low_res, apply_changes );
							
							if( success == true )
							{
								REGISTRY_DEBUG_SetSetting( "REGISTRY_SetVideoModeSettings" );
							}
						}
						else
						{
							REGISTRY_DEBUG_SetSetting( "\nVideoResolutionChanged() - BEGIN" );
							
							bool is_currently_low_res = !ShouldUseHiDefAssets();
							bool apply_changes = false;
							
							VideoResolutionChanged( (int)value, is_currently_low_res, apply_changes );
							
							REGISTRY_DEBUG_SetSetting( "VideoResolutionChanged() - END\n" );
						}
					}
					else
					{
						// A key that exists without a video index falls through to the write
						// below, which creates the value from the current mode.
						video_setting_key_exists = false;
					}
				}
				else
				{
					video_setting_key_exists = false;
				}
			}

			if( video_setting_key_exists == false )
			{
				REGISTRY_SetVideoModeSettings();
			}
		}
		
		/// <summary>
		/// Sets the video mode settings into the registry key
		/// </summary>
		public void REGISTRY_SetVideoModeSettings()
		{
			RegistryKey rk = null;
			try
			{
				// CreateSubKey opens the key, or creates it if it is missing, with write access.
				// Any registry failure is ignored, so settings are lost silently rather than
				// stopping the game.
				rk = Registry.CurrentUser.CreateSubKey( @"Software\Examplesoft\Arcadecraft" );
				
				if( rk != null )
				{
					rk.SetValue( REGISTRY_key_value_VideoIdx, GetCurrentVideoResolutionIdx() );
					// The fullscreen value is cast to string and written with the String kind.
					// This needs a string value; a value of another type fails the cast, and the
					// exception is swallowed by the catch below.
					rk.SetValue( REGISTRY_key_value_Fullscreen, (string)mRegistryValueFor_Fullscreen, RegistryValueKind.String );
				}
			}
			catch
			{
				//do nothing
			}
			
			if( rk != null )
			{
				rk.Close();
				rk = null;
			}
		}
		
		/// <summary>
		/// Sets the video mode settings into the registry key
		/// </summary>
		public void REGISTRY_SetVideoModeSettings_JustFullscreenValue()
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.CurrentUser.CreateSubKey( @"Software\Examplesoft\Arcadecraft" );
				
				if( rk != null )
				{
					// Only the fullscreen value is rewritten. The stored video index is left as it
					// is.
					rk.SetValue( REGISTRY_key_value_Fullscreen, (string)mRegistryValueFor_Fullscreen, RegistryValueKind.String );
				}
			}
			catch
			{
				//do nothing
			}
			
			if( rk != null )
			{
				rk.Close();
				rk = null;
			}
		}
		
		/// <summary>
		/// sets str into registry key PC user
		/// </summary>
		public void REGISTRY_DEBUG_SetSetting( string str )
		{
			RegistryKey rk = null;
			try
			{
				rk = Registry.CurrentUser.CreateSubKey( @"Software\Examplesoft\Arcadecraft" );
				
				if( rk != null )
				{
					// Each call overwrites the same single debug value, so the registry only ever
					// holds the most recent message. The full history goes to the file below.
					rk.SetValue( REGISTRY_DEBUG_key_value, str );
				}
			}
			catch
			{
				//do nothing
			}
			
			if( rk != null )
			{
				rk.Close();
				rk = null;
			}
		
			AppendRegistryInfoToDebugInfoFile( str );
		}

		/// <summary>
		/// Deletes the debug info text file...
		/// </summary>
		private void DeleteDebugInfoFile()
		{
			try
			{
				string file_path = DEBUG_INFO_FILE_PATH;
				
				if( File.Exists( file_path ) )
				{
			        File.Delete( file_path );
				}
			}
			catch( Exception ex )
			{
			}
		}
		
		public void AppendRegistryInfoToDebugInfoFile( string str )
		{
			//disable while a secondary save/load is ongoing, as can't &/or shouldn't access file
			//until registry has been loaded first!  Then set mAllowWritingToDebugFile to false again!
			if( mAllowWritingToDebugFile == false )
			{
				return;
			}
			
			try
			{
				string file_path = DEBUG_INFO_FILE_PATH;
				
				if( !File.Exists( file_path ) )
				{
					// Create a file to write to. 
				    using( StreamWriter sw = File.CreateText( file_path ) )
				    {
				        sw.WriteLine ( str );
				    }
				}
				else
				{
				    // The whole existing file is read before each append, so each log call costs
				    // time in proportion to the file's size. The lines that are read are not used.
				    string lastline = "";
				    using( StreamReader sr = File.OpenText( file_path ) )
				    {
				        string s = "";
				        while( ( s = sr.ReadLine() ) != null )
				        {
				            lastline += s;
				        }
				    }
				    
				    // Append text to the file
				    using( StreamWriter sw = File.AppendText( file_path ) )
				    {
				        sw.WriteLine ( str );
				    }
				}
			}
			catch( Exception ex )
			{
				// One failed open or write turns file logging off instead of retrying on every
				// later message.
				mAllowWritingToDebugFile = false;
			}
		}
		
		#endregion VIDEO MODE SUPPORT
		
		
		/// <summary>
		/// Gets a value indicating if the game is not suspended
		/// </summary>
		/// <returns></returns>
		public bool IsGameSuspended()
		{
			return mGameSuspended;
		}
		
		private void SuspendGame( bool state )
		{
			mGameSuspended = state;
			// Non-music audio is stopped before everything is paused, so that resuming brings back
			// only the music and the paused cues.
			if( mGameSuspended == true )
			{
				REGISTRY_DEBUG_SetSetting( "Suspending Game" );

				if( mcAudioManager != null )
				{
					try
					{
						mcAudioManager.StopAllAudioExceptMusic();
						mcAudioManager.PauseAllAudio();
					}
					catch
					{
						REGISTRY_DEBUG_SetSetting( "Suspending Game - issue trying to stop/pause all audio!" );
					}
				}
				
				// The trial timer is stopped and started only in the in-game state, so time spent
				// suspended in menus never counts toward it.
				if( mGameState == Actions.GAMESTATE_GAME )
				{
					mTrialModeTimer.Stop();
				}

			}
			else
			{
				REGISTRY_DEBUG_SetSetting( "Un-suspending Game" );

				if( mcAudioManager != null )
				{
					mcAudioManager.ResumeAllAudio();
				}
				
				if( mGameState == Actions.GAMESTATE_GAME )
				{
					mTrialModeTimer.Start();
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether or not we should use HiDef assets.
		/// </summary>
		public bool ShouldUseHiDefAssets()
		{
			// Asset quality depends only on width: anything wider than 1280 uses hi-def assets, so
			// 1280 itself still uses the low-def set.
			return( gScreenSize_Width > 1280 );
		}
		
		/// <summary>
		/// Gets a value indicating whether or not we should use HiDef assets
		/// for text.
		/// </summary>
		public bool ShouldUseHiDefAssets_ForText()
		{
			// Text needs both dimensions above the limits. For example, 1600x900 uses hi-def
			// assets but low-def text, because the height is not greater than 900.
			return( gScreenSize_Width > 1280
					&& gScreenSize_Height > 900 );
		}
		
		/// <summary>
		/// Gets a value indicating if signin is required at boot
		/// </summary>
		/// <returns></returns>
		public bool IsSignInRequired()
		{
			return false;
		
		}
		
		/// <summary>
		/// Check to see if this game has a high score saving that requires
		/// re-save.
		/// </summary>
		/// <returns>
		/// Returns false if there are no unsaved scores.
		/// </returns>
		public bool DoesGameNeedToSaveScores()
		{
			bool value = false;
			
			value = (value && mSaveRequired);
			
			return value;
		}
		
		/// <summary>
		/// Sets the Game's need to save state.
		/// </summary>
		/// <param name="state"></param>
		public void SetGameNeedsToSaveScores( bool state )
		{
			mSaveRequired = state;
		}
		
		/// <summary>
		/// Check's whether the file loaded has been tampered with in anyway...
		/// </summary>
		/// <returns>
		/// True if this file was tampered with
		/// </returns>
		public bool ENCRYPTION_HasFileBeenTamperedWith()
		{
			bool value = false;
			
			value = (value && mFileHasBeenTamperedWith);
			
			return value;
		}
		
		/// <summary>
		/// Sets the state of the file being tampered with.
		/// </summary>
		/// <param name="state"></param>
		public void ENCRYPTION_SetFileBeenTamperedWith( bool state )
		{
			mFileHasBeenTamperedWith = state;
		}
		
		/// <summary>
		/// Toggle's the Fullscreen on PCs only
		/// </summary>
		public void ToggleFullScreen()
		{
			if( this.mGraphics.IsFullScreen == true )
			{
				REGISTRY_DEBUG_SetSetting( "ToggleFullScreen( false )" );
			}
			else
			{
				REGISTRY_DEBUG_SetSetting( "ToggleFullScreen( true )" );
			}
			
			
			// The fullscreen value is taken from IsFullScreen after ApplyChanges, so the registry
			// records the state the device actually reached.
			mGraphics.ToggleFullScreen();
			mGraphics.ApplyChanges();
			
			if( mGraphics.IsFullScreen == true )
			{
				mRegistryValueFor_Fullscreen = "True";
			}
			else
			{
				mRegistryValueFor_Fullscreen = "False";
			}
			
			REGISTRY_SetVideoModeSettings();
			
			// Accessibility shortcut keys are turned off while fullscreen and turned back on in a
			// window.
			if( this.mGraphics.IsFullScreen == true )
			{
				ToggleAccessibilityShortcutKeys( false );
			}
			else
			{
				ToggleAccessibilityShortcutKeys( true );
			}
			
			// The title bar height is recomputed because it changes between windowed and
			// fullscreen, and mouse positions depend on it.
			this.mInputManager.SetTitleBarHeight();
		}

		/// <summary>
		/// Gets the store index of the machine whose key code matches key_code, returns -1 if nothing is found!
		/// </summary>
		/// <param name="key_code"></param>
		/// <returns></returns>
		public int GetMachineIndexThatMatchesKeyCode( string key_code )
		{
			int num_machines = GetNumArcadeMachinesAvailableInStore();
			
			// This is a linear scan in store order, so the first machine whose key code matches
			// wins, and -1 means no match.
			for( int machine = 0; machine < num_machines; machine++ )
			{
				string key_code_for_machine = GetKeyCode_ForMachine( machine );
				
				if( key_code == key_code_for_machine )
				{
					return machine;
				}
			}
			
			return -1;
		}
		
		/// <summary>
		/// Gets the key code for machines_store_index.
		/// </summary>
		public string GetKeyCode_ForMachine( int machines_store_index )
		{
			return mMainMenu.GetKeyCode_ForMachine( machines_store_index );
		}

		/// <summary>
		/// Unlocks the 'Orbitron' machine, loops through machines to find it!
		/// </summary>
		/// <param name="game_time"></param>
		public void UnlockMachine( GameTime game_time )
		{
			
			int num_machines = GetNumArcadeMachinesAvailableInStore();

			// Only the first machine with this title is unlocked. If no machine has the title,
			// nothing happens.
			for( int machine = 0; machine < num_machines; machine++ )
			{
				ArcadeMachineDefinition arcade_machine = GetArcadeMachine_FromStoreIndex( machine );
				
				if( arcade_machine != null &&
						arcade_machine.mFakeGameTitle == "Orbitron" )
				{
					UnlockMachine( game_time, arcade_machine );
					return;
				}
			}
		}
		
		/// <summary>
		/// Unlocks a machine
		/// </summary>
		private void UnlockMachine( GameTime game_time, ArcadeMachineDefinition machine )
		{
			// Machines that are already unlocked are skipped, so repeating the call does not save
			// again or show the message again.
			if( machine != null &&
					machine.mMachineIsLocked == true )
			{
				machine.mMachineIsLocked = false;
				machine.mMachineWasPreviouslyLocked = true;
				
				//temporarily assign the 'Display as New' till game time has elapsed a certain amount
				machine.SetMachineIndicator( ArcadeMachineDefinition.eMachineIndicatorTypes.MACHINE_INDICATOR_TYPE__DISPLAY_AS_NEW );
				
				//save the options because the machine unlocked status has changed.
				SaveGameOptions();
				
				//re-populate since unlocked status changed!
				mStoreManager.ClearAnd_PopulateManufacturersList();
				
				//re-save currently loaded level, as this desync's the store from the saved file possibly!
				string save_file_name = mSaveLoadManager.DoesSaveGameExist();
				
				// The game is re-saved only when a save file exists, meaning the name is neither
				// the invalid marker nor empty.
				if( save_file_name != INVALID_SAVE_FILE_IDENTIFIER &&
						save_file_name != "" )
				{
					SaveGame( game_time );
				}
				
				// The message is only stored here and shown later by the code that reads this
				// field.
				mShowDeferredMessage_MachineUnlocked = "Congratulations!\n" +
														"The arcade machine '" + machine.mFakeGameTitle + "'\n" +
														"from " + machine.mFakeCompanyName + "\n" +
														"is now unlocked!";
			}
		}
		
		/// <summary>
		/// Gets the key code for machines_store_index.
		/// </summary>
		public string GetKeyCode_ForXboxOneUnlockFeature()
		{
			return mMainMenu.GetKeyCode_ForXboxOneUnlockFeature();
		}
		
		/// <summary>
		/// Toggle's the DEBUG Debug Menu
		/// </summary>
		public void ToggleDebugMenu()
		{
			mDebugMenu.Toggle();
		}

		/// <summary>
		/// Toggles display of the frame rate counter
		/// </summary>
		public void ToggleFrameRateCounter()
		{
			mForceFrameRateCounterOn = !mForceFrameRateCounterOn;
		}
		
#region SHADOWS RELATED
		
		/// <summary>
		/// Toggles shadows...
		/// </summary>
		public void ToggleShadows()
		{
			// Shadows are toggled by switching between the slow-running preference set and the
			// default set, using the flag as the current state.
			if( mSunburnSettingsSetForRunningSlowly == false )
			{
				SetSunburnPreferencesBasedOnRunningSlowly();
			}
			else
			{
				SetDefaultSunburnPreferences();
			}
		}
		
#endregion SHADOWS RELATED
		
		/// <summary>
		/// Method invoked when the pause menu is requested by the player
		/// </summary>
		public void PauseMenuRequested()
		{
			// Pause requests are ignored during a fade to black, so no pause sound plays and the
			// menu cannot open over a transition.
			if( IsFadeToBlackSystemActive() == false )
			{
				mcAudioManager.Play3DCue( AUDIO_STRING__SND_Pause, GetAudioCameraObject() );
				
				// Input is flushed before toggling, so the key press that opened the menu is not
				// read again as input inside it.
				FlushKeyboardAndController();
				TogglePauseMenu();
			}
		}
		
		/// <summary>
		/// Returns a value indicating if the controller has become disconnected
		/// </summary>
		public bool IsStorageDeviceDisconnected()
		{
			return mSaveLoadManager.IsStorageDeviceDisconnected();
		}

		/// <summary>
		/// Will draw a string that has a black drop shadow
		/// </summary>
		/// <param name="sprite_batch"></param>
		/// <param name="font"></param>
		/// <param name="text"></param>
		/// <param name="screen_pos"></param>
		/// <param name="color"></param>
		public void DrawStringWithShadow( SpriteBatch sprite_batch, SpriteFont font, string text, 
											Vector2 screen_pos, Color color )
		{
			Color shadow_color = Color.Black;
			// The shadow keeps the text's alpha, so fading text also fades its shadow.
			shadow_color.A = color.A;		//keep same transparent level
			
			//draw shadow first
			screen_pos.X += 2;
			screen_pos.Y += 2;
			
			sprite_batch.DrawString( font, text, screen_pos, shadow_color );

			screen_pos.X -= 2;
			screen_pos.Y -= 2;
			
			sprite_batch.DrawString( font, text, screen_pos, color );
		}
		

		public void SetCenterOfRoomPosition( Vector3 center_pos )
		{
			//need to scale..
			center_pos.X /= 100;
			center_pos.Y /= 100;
			center_pos.Z /= 100;
			
			mCenterOfRoomPosition = center_pos;
		}

		public Vector3 GetCenterOfRoomPosition()
		{
			return mCenterOfRoomPosition;
		}

		/// <summary>
		/// Gets the grid offset position...
		/// </summary>
		/// <returns></returns>
		public Vector3 GetGridOffsetFromCenterOfRoomPosition( bool use_cached_value )
		{
			if( use_cached_value == true )
			{
				return mGridOffsetFromCenterOfRoomPosition;
			}
			else
			{
				return mArcadeRoom.mGridSelector.GetGridOffsetFromCenterOfRoomPosition();
			}

		}
		/// <summary>
		/// Set's grid offset position...
		/// </summary>
		/// <param name="grid_offset"></param>
		public void SetGridOffsetFromCenterOfRoomPosition( Vector3 grid_offset )
		{
			//need to scale..
			grid_offset.X /= GRID_OFFSET_DAMPENING;
			grid_offset.Y /= GRID_OFFSET_DAMPENING;
			grid_offset.Z /= GRID_OFFSET_DAMPENING;
			
			mGridOffsetFromCenterOfRoomPosition = grid_offset;
		}

		/// <summary>
		/// Gets a value indicating whether the menu is currently on the press start button screen
		/// </summary>
		/// <returns></returns>
		public bool IsMenuOnPressStartScreen()
		{
			return( mGameState == ArcadecraftGame.Actions.GAMESTATE_PRESS_START_SCREEN );
		}

		/// <summary>
		/// Resets the main menu to be full again!
		/// </summary>
		public void MainMenu_ResetToFullMenu()
		{
			mMainMenu.ResetToFullMenu();
		}
		
		/// <summary>
		/// Sets the main menu fresh from a save game...
		/// </summary>
		public void MainMenu_SetMainMenuFreshFromASaveGame(GameTime game_time)
		{
			mMainMenu.SetMainMenuFreshFromASaveGame( game_time );
		}
		
		public bool MainMenu_ResumeGameOptionSelected()
		{
			return mMainMenu.ResumeGameOptionSelected();
		}
		
		/// <summary>
		/// Draws the company/fullscreen logo...
		/// </summary>
		/// <param name="sprite_batch"></param>
		public void DrawCompanyFullscreenLogo( SpriteBatch sprite_batch )
		{
			mSplashScreen.DrawCompanyFullscreenLogo( sprite_batch );
		}
		
		/// <summary>
		/// Draws Arcadecraft Logo...
		/// </summary>
		/// <param name="sprite_batch"></param>
		/// <param name="y_start_pos"></param>
		public void DrawArcadecraftLogo( SpriteBatch sprite_batch, float y_start_pos )
		{
			mMainMenu.DrawArcadecraftLogo( sprite_batch, y_start_pos );
		}
		
		/// <summary>
		/// Gets a value indicating whether or not we are in the book keeper tutorial state
		/// </summary>
		/// <returns></returns>
		public bool IsBookKeeperTutorialState()
		{
			if( mMainMenu == null )
				return false;
			return mMainMenu.IsBookKeeperTutorialState();
		}
		
		/// <summary>
		/// Sets the state to the book keeper tutorial state
		/// </summary>
		/// <returns></returns>
		public void SetBookKeeperTutorialState()
		{
			if( mMainMenu == null )
				return;
			mMainMenu.SetBookKeeperTutorialState();
		}
		
		/// <summary>
		/// Gets a value indicating whether or not we are in the name entry state
		/// </summary>
		/// <returns></returns>
		public bool IsNameEntryState()
		{
			if( mMainMenu == null )
				return false;
			return mMainMenu.IsNameEntryState();
		}
		
		/// <summary>
		/// will return the message dialog texture...
		/// </summary>
		/// <returns></returns>
		public Texture2D GetmMessageDialogTexture()
		{
			return mMessageDialog.GetmMessageDialogTexture();
		}
		
		/// <summary>
		/// Gets a value indicating whether or not pressing the button triggered 
		/// the initial state
		/// </summary>
		/// <returns></returns>
		public bool IsInitialButtonPressedOnCleanMenu()
		{
			return mMainMenu.IsInitialButtonPressedOnCleanMenu();
		}
		
		/// <summary>
		/// Enables the year change screen
		/// </summary>
		public void YearChange_Enable()
		{
			mYearChange.Enable();
		}
		
		/// <summary>
		/// Disables the year change screen
		/// </summary>
		public void YearChange_Disable()
		{
			mYearChange.Disable();
		}
		
		/// <summary>
		/// Gets the FadeToBlack_Texture
		/// </summary>
		/// <returns></returns>
		public Texture2D GetFadeToBlackTexture()
		{
			return mFadeToBlackSystem.mFadeToBlackTexture;
		}
		
		/// <summary>
		/// Returns a value indicating if the arcade machine visualizer is 
		/// enabled
		/// </summary>
		/// <returns></returns>
		public bool IsArcadeMachineVisualizerEnabled()
		{
			return mArcadeRoom.IsArcadeMachineVisualizerEnabled();
		}
		
		/// <summary>
		/// Gets the scorebaord texture
		/// </summary>
		/// <returns></returns>
		public Texture2D GetScoreboardTexture()
		{
			return mMainMenu.GetScoreboardTexture();
		}
		
		/// <summary>
		/// Unloads the content manager on the Splashscreen
		/// </summary>
		public void UnloadContentManager_SPLASHSCREEN()
		{
			mSplashScreen.UnLoadContentManager_SPLASHSCREEN();
		}

		/// <summary>
		/// Gets a value indicating if the employees option is locked
		/// </summary>
		/// <returns></returns>
		public bool IsEmployeesOptionLocked()
		{
			return mEmployeesMenu.IsEmployeesOptionLocked();
		}
		
		/// <summary>
		/// Unlocks the Employees option...
		/// </summary>
		public void UnlockEmployeesOption()
		{
			mEmployeesMenu.UnlockEmployeesOption();
		}
		
		/// <summary>
		/// Gets the locked texture
		/// </summary>
		/// <returns></returns>
		public Texture2D GetLockedTexture()
		{
			return mPauseMenu.GetLockedTexture();
		}
		
		/// <summary>
		/// Takes a screen shot next frame...
		/// </summary>
		public void RequestScreenShot()
		{
			if( mTakeScreenShotNextFrame == false )
			{
				mTakeScreenShotNextFrame = true;
			}
		}
		
		/// <summary>
		/// Takes a screen shot of whatever is in the backbuffer and saves it!
		/// </summary>
		public void TakeScreenShot()
		{
			// The flag is cleared before drawing, so the extra Draw call cannot request another
			// shot.
			mTakeScreenShotNextFrame = false;

			//make a draw call to get the current backbuffer
			Draw( new GameTime() );
			
			// Names are numbered from a counter that only grows, so each shot in a session gets
			// its own file name.
			string file_name = "ArcadeCraft Image " + mScreenShotCounter + ".jpg";

			mSaveLoadManager.TakeScreenShot( file_name );
			mScreenShotCounter++;
		}
		
		public float Get_mFESelectorTransparency()
		{
			return mMainMenu.mFESelectorTransparency;
		}
		
		/// <summary>
		/// Invokes the 'Environment1 to Environment2' animation
		/// & will invoke 'BeginTransitionToAnotherScreen' when done
		/// </summary>
		public void TransitionFromEnvironment1ToEnvironment2( GameTime game_time )
		{
			mGameTransitioners.TransitionFromEnvironment1ToEnvironment2( game_time );
		}
		
		/// <summary>
		/// Invokes the 'Environment2 to Environment1' animation
		/// & will invoke 'BeginTransitionToAnotherScreen' when done
		/// </summary>
		public void TransitionFromEnvironment2ToEnvironment1( GameTime game_time )
		{
			mGameTransitioners.TransitionFromEnvironment2ToEnvironment1( game_time );
		}

		#region GUI MANAGER STUFF
		
		/// <summary>
		/// Will hide the cursor during input..
		/// </summary>
		public void HideCursorDuringInput()
		{
			mGUIManager.HideCursorDuringInput();
		}
		
		/// <summary>
		/// Just centers the mouse on the screen
		/// </summary>
		public void CenterMouse()
		{
			mInputManager.CenterMouse();
		}

		/// <summary>
		/// Gets the last widget clicked...
		/// </summary>
		/// <returns></returns>
		public int GetLastWidgetClicked()
		{
			return mGUIManager.GetLastClickedWidget();
		}
		
		/// <summary>
		/// Clear's the last widget clicked
		/// </summary>
		public void ClearLastWidgetClicked()
		{
			if( mGUIManager != null )
			{
				mGUIManager.ClearLastWidgetClicked();
			}
		}

		/// <summary>
		/// Gets a value indicating if the left mouse button has been down for at most
		/// 1/30 of a second, i.e. an initial click...
		/// </summary>
		/// <returns></returns>
		public bool IsInitialMouseClick()
		{
			// 0.033333335 seconds is 1/30 of a second, which is about one frame at 30 fps.
			const float INITIAL_MOUSE_BUTTON_CLICK_TIMER_IN_SECONDS = 0.033333335f;
			
			return( mInputManager.mMouseInfo.mMouseLeftDownTimer.TotalSeconds <= INITIAL_MOUSE_BUTTON_CLICK_TIMER_IN_SECONDS );
		}

		#endregion GUI MANAGER STUFF
		
		#region ACHIEVEMENT MANAGER STUFF
		
		/// <summary>
		/// Invoked to update the GameAchievements manager...
		/// </summary>
		/// <returns></returns>
		public bool Update_Achievements( GameTime game_time )
		{
			return mAchievementManager.Update( game_time );
		}
		
		/// <summary>
		/// Invoked to draw the list of achievements...
		/// </summary>
		/// <param name="sprite_batch"></param>
		public void DrawText_Achievements( SpriteBatch sprite_batch )
		{
			mAchievementManager.DrawText( sprite_batch );
		}
		
		/// <summary>
		/// Resets all achievements... usually only used at the start of a new level!
		/// </summary>
		public void ResetAllAchievements()
		{
			mAchievementManager.ResetAllAchievements();
		}
		
		/// <summary>
		/// Will trigger an achievement, useful for debugging & should be banned from use
		/// by any developers... no cheating!
		/// </summary>
		/// <param name="achievement"></param>
		public void DEBUG_TriggerAchievement( int achievement )
		{
			mAchievementManager.DEBUG_TriggerAchievement( achievement );
		}
		
		/// <summary>
		/// Toggles display of the template descriptions
		/// </summary>
		public void ToggleAchievementScreen()
		{
			mAchievementManager.Toggle();
		}
		
		/// <summary>
		/// Return's current game achievements status...
		/// </summary>
		/// <returns></returns>
		public bool IsAchievementsEnabled()
		{
			return mAchievementManager.IsEnabled();
		}
		
		#endregion
		
		#region WEATHER STUFF
		
		/// <summary>
		/// Enables the weather...
		/// </summary>
		public void EnableWeather()
		{
			mWeatherManager.Enable();
		}
		
		/// <summary>
		/// Disables the weather...
		/// </summary>
		public void DisableWeather()
		{
			mWeatherManager.Disable();
		}
		
		/// <summary>
		/// Shows the 'Press A To Continue' message...
		/// </summary>
		public void Show_PressAToContinueTexture( SpriteBatch sprite_batch )
		{
			mYearChange.Show_PressAToContinueTexture( sprite_batch );
		}

		#endregion WEATHER STUFF
		
		#region NAG SCREEN SUPPORT
		
		/// <summary>
		/// Gets a value indicating if the game is running in trial mode
		/// </summary>
		/// <returns></returns>
		public bool IsTrialMode()
		{
			return false;
		}
		
		/// <summary>
		/// Will toggle the nag screen...
		/// </summary>
		public void ToggleNagScreen_AtEndOfDemo( bool is_end_of_trial_mode )
		{
			if( mNagScreen != null )
			{
				mNagScreen.Toggle( is_end_of_trial_mode );
				
				// Garbage is collected only when the nag screen has just closed, which keeps the
				// pause out of gameplay.
				if( mNagScreen.IsEnabled() == false )
				{
					Do_GarbageCollection();
				}
			}
		
		}
		
		/// <summary>
		/// Will toggle the nag screen...
		/// </summary>
		public void ToggleNagScreen( bool is_end_of_trial_mode )
		{
			// This returns at once whenever IsTrialMode is false. ToggleNagScreen_AtEndOfDemo
			// skips this check.
			if( IsTrialMode() == false )
			{
				return;
			}
				
			if( mNagScreen != null )
			{
				mNagScreen.Toggle( is_end_of_trial_mode );
				
				if( mNagScreen.IsEnabled() == false )
				{
					Do_GarbageCollection();
				}
			}
		
		}
		
		/// <summary>
		/// Return's value indicating if the nag screen is enabled
		/// </summary>
		/// <returns></returns>
		public bool IsNagScreenActive()
		{
			// Before the global assets are loaded, the nag screen counts as inactive even if the
			// object exists.
			if( mGlobalAssetsLoaded == false )
			{
				return false;
			}

			if( mNagScreen == null )
			{
				return false;
			}
			
			return mNagScreen.IsEnabled();
		}
		
		#endregion NAG SCREEN SUPPORT
		
		#region TICKER TAP SUPPORT
		
		public string GetDefaultTickerTapeText()
		{
			string value = "";
			
			// The default text is garbled here because SetCurrentTickerTapeTextToDisplay decodes
			// whatever it receives. Plain text passed straight to the setter would be decoded as
			// if it were garbled.
			value = Encryption.GarbleString_FromStringToInt( "Welcome to Arcadecraft!" );
			
			return value;
		}
		
		/// <summary>
		/// Set's the current ticker tape text to be the default text
		/// </summary>
		public void SetDefaultTickerTapeText()
		{
			string value = GetDefaultTickerTapeText();
			
			SetCurrentTickerTapeTextToDisplay( value );
		}

		/// <summary>
		/// Gets the Current tickertape text
		/// </summary>
		/// <returns></returns>
		public static string GetCurrentTickerTapeTextToDisplay()
		{
			return mCurrentTickerTapeText_DISPLAYED;
		}

		/// <summary>
		/// Sets the Current tickertape text
		/// </summary>
		/// <param name="text"></param>
		public static void SetCurrentTickerTapeTextToDisplay( string text )
		{
			// Once the kill switch has been seen, this flag stays set for the rest of the process
			// because it is static, so every later call clears the text whatever is passed in.
			if( mTickerTapeSystemDisabled == true )
			{
				mCurrentTickerTapeText_DISPLAYED = "";
			}
			else
			if( text != "" )
			{
				// Incoming text is stored garbled and decoded here, so all the checks below
				// compare against the decoded text and never against the raw argument.
				mCurrentTickerTapeText_DISPLAYED = Encryption.GarbleString_FromIntToString( text );
				
				// A decoded text equal to the kill switch shuts the ticker off for good and is
				// never shown itself.
				if( mCurrentTickerTapeText_DISPLAYED == TICKER_TAPE_KILL_SWITCH )
				{
					mTickerTapeSystemDisabled = true;
					mCurrentTickerTapeText_DISPLAYED = "";
				}
				else
				if( mCurrentTickerTapeText_DISPLAYED.Contains( "FUCK" ) == true )
				{
					mCurrentTickerTapeText_DISPLAYED = "";
				}
				else
				if( mCurrentTickerTapeText_DISPLAYED.StartsWith( "Welcome to content update", StringComparison.InvariantCultureIgnoreCase ) == true )
				{
					//stop showing this one...
					mCurrentTickerTapeText_DISPLAYED = "Welcome to Content Update 3";
				}
				
			}
			else
			{
				mCurrentTickerTapeText_DISPLAYED = "";
			}
		}

		/// <summary>
		/// Gets the last tickertape text ENTERED
		/// </summary>
		/// <returns></returns>
		public string GetLastTickerTapeText_ENTERED()
		{
			return mMainMenu.mTickerTape.mLastTickerTapeText_ENTERED;
		}

		/// <summary>
		/// Get's the last tickertape text SENT
		/// </summary>
		/// <returns></returns>
		public string GetLastTickerTapeText_SENT()
		{
			return mMainMenu.mTickerTape.mLastTickerTapeText_SENT;
		}
		
		/// <summary>
		/// Sets the last ticker tape text that was attempted to be sent
		/// </summary>
		/// <param name="text"></param>
		public void SetLastTickerTapeText_ENTERED( string text )
		{
			mMainMenu.mTickerTape.mLastTickerTapeText_ENTERED = text;
		}
		
		/// <summary>
		/// Set's the last ticker tape text that was sent
		/// </summary>
		/// <param name="text"></param>
		public void SetLastTickerTapeText_SENT( string text )
		{
			mMainMenu.mTickerTape.mLastTickerTapeText_SENT = text;
		}
		
		/// <summary>
		/// Sending ticker tape text is not supported; does nothing.
		/// </summary>
		/// <param name="text"></param>
		public void SendTickerTapeText( string text )
		{
		}
		
		#endregion TICKER TAP SUPPORT
		
		#region ONLINE SCORES LIST SUPPORT
		
		public static void Set_IsPlayerAllowedToSeeDetailedOnlineInfo( bool state )
		{
			mIsPlayerAllowedToSeeDetailedOnlineInfo = state;
		}
		
		public static bool Get_IsPlayerAllowedToSeeDetailedOnlineInfo()
		{
			return mIsPlayerAllowedToSeeDetailedOnlineInfo;
		}
		
		/// <summary>
		/// Adds the current score to the highscore list
		/// </summary>
		public void AddScoreToList()
		{
			mMainMenu.GetScoreboards().AddScoreToList();
		}
		
		/// <summary>
		/// Deletes the score file...
		/// </summary>
		public void DEBUG_DeleteScoreFile()
		{
			mSaveLoadManager.DEBUG_DeleteScoreFile();
		}

		/// <summary>
		/// Populates the score entries with random data...
		/// </summary>
		public void DEBUG_PopulateRandomScoreEntries()
		{
			mMainMenu.GetScoreboards().DEBUG_PopulateRandomScoreEntries();
		}

		/// <summary>
		/// Stops sending random scores over time...
		/// </summary>
		public void DEBUG_SendRandomScoresOverTime()
		{
			mDEBUG_SendRandomScoresOverTime = false;
		}
		
		/// <summary>
		/// Preloads all flyers...
		/// </summary>
		public void DEBUG_PreloadAllFlyers()
		{
			mStoreManager.DEBUG_PreloadAllFlyers();
		}
		
		/// <summary>
		/// Clears the high score list...
		/// </summary>
		public void ClearScores()
		{
			// The score list is checked before the boards are used, so clearing or resetting does
			// nothing when no list has been loaded.
			if( GetScores() != null )
			{
				GetScoreboards().ClearScores();
			}
		}
		
		/// <summary>
		/// Resets the high score list...
		/// </summary>
		public void ResetScores()
		{
			if( GetScores() != null )
			{
				GetScoreboards().CreateScores();
			}
		}
		
		/// <summary>
		/// Gets the scoreboard...
		/// </summary>
		public Scoreboards GetScoreboards()
		{
			return mMainMenu.GetScoreboards();
		}
		
		/// <summary>
		/// Gets the desired score list...
		/// </summary>
		public TopScoreListContainerPC GetScores()
		{
			return mMainMenu.GetScoreboards().GetScores();
		}
		
		/// <summary>
		/// Invoke to attempt to save the score
		/// </summary>
		public void SaveScore( bool is_auto_save )
		{
			// The saving message is turned on only for these gamer tags. The score is saved for
			// everyone.
			if( GetSignedInGamerTag() == ARCADECRAFT_SERVER_NAME )
			{
				mDEBUG_ShowSavingMessage = true;
				mDEBUG_ShowSavingMessage_Timer = TimeSpan.Zero;
			}
			else
			if( GetSignedInGamerTag() == ORBITRON_SERVER_NAME )
			{
				mDEBUG_ShowSavingMessage = true;
				mDEBUG_ShowSavingMessage_Timer = TimeSpan.Zero;
			}
			else
			if( GetSignedInGamerTag() == "dev_player" )
			{
				mDEBUG_ShowSavingMessage = true;
				mDEBUG_ShowSavingMessage_Timer = TimeSpan.Zero;
			}
			mSaveLoadManager.SaveScore( is_auto_save );
		}
		
		/// <summary>
		/// Invoke to load the score list...
		/// </summary>
		public bool LoadScores()
		{
			return mSaveLoadManager.LoadScores();
		}
		
		/// <summary>
		/// Set's the server name
		/// </summary>
		/// <param name="server_name"></param>
		public static void SetServerName( string server_name )
		{
			mServerName = server_name;
		}
		
		/// <summary>
		/// Gets the server name
		/// </summary>
		/// <returns></returns>
		public string GetServerName()
		{
			return mServerName;
		}
		
		/// <summary>
		/// Gets the highest score currently stored in the list...
		/// </summary>
		/// <returns></returns>
		public float GetHighestScore()
		{
			float score = 0;
			
			int num_entries = 1;
			int page = 0;
			// A page of one entry from page 0 holds the top entry. When the list is empty, the
			// result falls back to 0.
			TopScoreEntryPC[] the_entries = new TopScoreEntryPC[num_entries];
			
			GetScores().fillPageFromFullList( page, 0, the_entries );
			
			if( the_entries[0] != null )
			{
				score = the_entries[0].BestRevenue;
			}
			
			return score;
		}
		
		/// <summary>
		/// Gets the highest gamertag currently stored in the list...
		/// </summary>
		/// <returns></returns>
		public string GetHighestGamerTag()
		{
			string gamer_tag = "";
			
			int num_entries = 1;
			int page = 0;
			// The gamer tag falls back to an empty string when there is no top entry.
			TopScoreEntryPC[] the_entries = new TopScoreEntryPC[num_entries];
			
			GetScores().fillPageFromFullList( page, 0, the_entries );
			
			if( the_entries[0] != null )
			{
				gamer_tag = the_entries[0].Gamertag;
			}
			
			return gamer_tag;
		}
		
		/// <summary>
		/// Gets the next highest score currently stored in the list...
		/// </summary>
		/// <returns></returns>
		public void GetNextHighestScoreAndGamertagFromUser( int from_score, ref string next_highest_score, ref float next_highest_score_as_value, ref string next_highest_gamer_tag )
		{
			next_highest_score = "";
			next_highest_gamer_tag = "";
			next_highest_score_as_value = 0;
			
			int page = 0;
			
			// With no list loaded, the caller's own score and gamer tag are returned as the next
			// highest.
			if( GetScores() != null )
			{
				next_highest_score_as_value = (float)GetScores().getNextHighestScoreFromScore( page, from_score, GetSignedInGamerTag() );
				// The invariant culture keeps the decimal separator the same whatever the user's
				// locale is.
				next_highest_score = next_highest_score_as_value.ToString( System.Globalization.CultureInfo.InvariantCulture );
				
				next_highest_gamer_tag = GetScores().getNextHighesGamertagFromScore( page, from_score, GetSignedInGamerTag() );
			}
			else
			{
				next_highest_score_as_value = from_score;
				next_highest_score = next_highest_score_as_value.ToString( System.Globalization.CultureInfo.InvariantCulture );
				next_highest_gamer_tag = GetSignedInGamerTag();
			}
		}
		
		/// <summary>
		/// Gets the total revenue currently stored in the list from the gamertag specified..
		/// </summary>
		/// <returns></returns>
		public float GetTotalRevenueFromGamertag( string gamer_tag )
		{
			int page = 0;
			
			if( GetScores() != null )
			{
				float total_revenue = GetScores().getTotalRevenueFromGamertag( page, gamer_tag );
				return total_revenue;
			}
			else
			{
				return 0;
			}
			
		}
		
		/// <summary>
		/// Set's the online system message
		/// </summary>
		/// <param name="message"></param>
		public static void SetOnlineSystemMessage( string message )
		{
			mOnlineSystemMessage = message;
		}
		
		/// <summary>
		/// Gets the online system message, which can then change per server...
		/// </summary>
		/// <returns></returns>
		public string GetOnlineSystemMessage()
		{
			return mOnlineSystemMessage;
		}
		
		/// <summary>
		/// Set's the online system message detailed
		/// </summary>
		/// <param name="message"></param>
		public static void SetOnlineSystemMessage_Detailed( string message )
		{
			mOnlineSystemMessage_Detailed = message;
		}
		
		/// <summary>
		/// Gets the online system message detailed, which can then change per server...
		/// </summary>
		/// <returns></returns>
		public string GetOnlineSystemMessage_Detailed()
		{
			return mOnlineSystemMessage_Detailed;
		}
		
		/// <summary>
		/// This method sets the simulation time for the name entry screen...  We need this so that its
		/// quicker to get to the name entry screen!
		/// </summary>
		public void SetSimTime_ForNameEntryScreen()
		{
			// Sets the simulation clock to 75 seconds, so the name entry screen is reached sooner.
			float seconds = 75;
			mSimEngine.SetCurrentSimTime_Seconds( seconds );
		}
		
		#endregion ONLINE SCORES LIST SUPPORT
	}
}
