/*
 * Persists the game's data through an EasyStorage save device: the main saved arcade, scores,
 * options, achievements, debug cameras and screenshots, each as its own file in one save folder.
 * Initialize must be called first, then InitializeEasyStorage, which creates the device, adds it
 * to the game's components and prompts the player to choose storage. Update polls the device each
 * frame and, once it is ready, triggers the game's one-time LoadAllData. Every save and load first
 * checks IsSaveDeviceReady and does nothing when the device is missing or not ready. The binary
 * files begin with an int major and minor version, and the text options file begins with one line
 * each; the readers branch on these.
 */
using System;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using EasyStorage;

using FirebaseEncryptionLib;

namespace Arcadecraft
{
    public class SaveLoadManager
    {
        //
        // Constants
        //
        private const string SAVE_FILE_NAME_FOR_MAIN_GAME   = "ArcadeGame.txt";
        /// <summary>
        /// Each file name below is used with SAVE_FOLDER_NAME, so all files share one folder on the
        /// chosen device.
        /// </summary>
        private const string SAVE_FILE_NAME_FOR_SCORES      = "Scores.txt";
        private const string SAVE_FILE_NAME_FOR_OPTIONS     = "Options.txt";
        private const string SAVE_FILE_NAME_FOR_ACHIEVEMENTS= "Milestones.txt";
        private const string SAVE_FILE_NAME_FOR_DEBUG_CAMERAS = "DebugCameras.txt";
        private const string SAVE_FILE_NAME_FOR_GUI_DATA   = "GUIData.txt";


        //
        // Constants
        //
        private const string INVALID_MACHINE_UNLOCK_CODE = "-1";

        /// <summary>
        /// Written as the trial-state line of the options file; LoadGameOptions parses that line
        /// back as an int.
        /// </summary>
        private const int OPTIONS_FILE__GAME_IS_IN_TRIAL_MODE = 41;
        private const int OPTIONS_FILE__GAME_IS_NOT_IN_TRIAL_MODE = 42;

        //
        // ZERO Member Data
        //
        private ArcadecraftGame arcadecraft_game = null;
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




        /// <summary>
        /// Stores the game, drops any previous save device reference and clears the component
        /// index. Reset then clears mInitialized, so the next InitializeEasyStorage does not try to
        /// remove an old component.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            ArcadecraftGame = arcadecraft_game;



            saveDevice = null;
            mPlayerSaveDevice_ComponentIndex = -1;



            Reset();
        }




        /// <summary>
        /// Creates a fresh player save device and shows the storage prompt. It can be called again
        /// later: when mInitialized is already true, the previously added device component is
        /// removed first so only one device is registered with the game.
        /// </summary>
        public void InitializeEasyStorage()
        {
            if (mInitialized == true)
            {
                //remove the old easy storage drive so that we can create a new one
                if (this.ArcadecraftGame.Components.Count > 0 && mPlayerSaveDevice_ComponentIndex >= 0)
                {
                    // The stored index is the component count right after the Add, which is one
                    // past the device's position, hence the minus one. For example, adding to a
                    // collection of 3 components puts the device at position 3 and stores 4.
                    if (this.ArcadecraftGame.Components[mPlayerSaveDevice_ComponentIndex - 1] != null)
                    {
                        this.ArcadecraftGame.Components.RemoveAt(mPlayerSaveDevice_ComponentIndex - 1);
                        mPlayerSaveDevice_ComponentIndex = -1;
                    }
                }
            }



            // Language settings are applied before the PlayerSaveDevice is created so they are in
            // place when its prompts are shown.
            EasyStorageSettings.SetSupportedLanguages(EasyStorage.Language.English);



            PlayerSaveDevice save_device = new PlayerSaveDevice(this.ArcadecraftGame.GetPlayerIndex());
            this.ArcadecraftGame.Components.Add(save_device);
            // Recorded so a later call can find and remove this component; see the minus-one
            // adjustment above.
            mPlayerSaveDevice_ComponentIndex = this.ArcadecraftGame.Components.Count;

            saveDevice = save_device;

            // we need to call PromptForSaveDevice or no one will get shown the storage prompt
            save_device.DeviceSelectorCanceled += (s, e) => e.Response = SaveDeviceEventResponse.Retry;
            // Both handlers answer Retry, so cancelling the selector or pulling the device brings
            // the prompt back instead of leaving the game with no storage.
            save_device.DeviceDisconnected += (s, e) => e.Response = SaveDeviceEventResponse.Retry;

            save_device.PromptForDevice();

            // This handler is attached after PromptForDevice, and its body is empty, so finished
            // async saves trigger no further work here.
            saveDevice.SaveCompleted += saveDevice_SaveCompleted;


            // Marks that a device component now exists and must be removed before a new one is
            // added.
            mInitialized = true;
        }




        /// <summary>
        /// Only clears mInitialized. It does not remove the component or null saveDevice;
        /// Initialize does the latter before calling this.
        /// </summary>
        public void Reset()
        {
            mInitialized = false;
        }




        /// <summary>
        /// Polled every frame. The game's initial load waits until the player has picked a device
        /// and it reports ready, then LoadAllData runs once and the flag is cleared so it is not
        /// repeated.
        /// </summary>
        public void Update(GameTime game_time)
        {
            //
            // SaveLoadManager update code
            //
            if (this.ArcadecraftGame.mInitialLoadingOfGameOptionsRequired == true)
            {
                if (this.ArcadecraftGame.IsSaveDeviceReady() == true)
                {
                    this.ArcadecraftGame.LoadAllData();

                    this.ArcadecraftGame.mInitialLoadingOfGameOptionsRequired = false;
                }
            }

            
        }




        public void LoadContent()
        {
            // Feels like it's really useful to have this function, but so far I've used it
            // only once or twice.  A lot of logic doesn't need to be put into LoadContent,
            // Initialize is more than adequate.

        }




        public void UnloadContent()
        {
            // Same thing as my comment for LoadContent, feels like a good idea to
            // include it, but it hasn't been required in code so far...

        }




        /// <summary>
        /// False both when InitializeEasyStorage has not yet created a device and when the device
        /// exists but the player has not finished choosing storage.
        /// </summary>
        public bool IsSaveDeviceReady()
        {
            bool value_to_return = false;
            if (saveDevice != null)
            {
                if (saveDevice.IsReady == true)
                {
                    value_to_return = true;
                }
            }
            return (value_to_return);
        }



        /// <summary>
        /// As written this always returns false, so the disconnected early returns in the save and
        /// load methods below are not taken.
        /// </summary>
        public bool IsStorageDeviceDisconnected()
        {
            return (false);
        }


        public void SetStorageDeviceDisconnectedState(bool state)
        {
            
        }



        private void saveDevice_SaveCompleted(object sender, FileActionCompletedEventArgs args)
        {
        }




        /// <summary>
        /// Reads the device directly with no null check, so call it only after
        /// InitializeEasyStorage has created the device.
        /// </summary>
        public bool IsBusy()
        {
            return (saveDevice.IsBusy);
        }



        /// <summary>
        /// Writes the scores file as binary: int major 1, int minor 0, then whatever the
        /// scoreboards write. LoadScores accepts only that 1.0 header, so the two numbers here and
        /// the check there must change together.
        /// </summary>
        public void SaveScore(bool is_auto_save)
        {
            // Game options are saved first, unless this is an automatic save.
            if (is_auto_save == false)
            {
                SaveGameOptions();
            }



            if (IsStorageDeviceDisconnected() == true)
            {
                return;
            }



            bool success = false;



            // The write goes through SaveAsync, so the callback and its success flag run later,
            // and the method itself reports nothing.
            if (IsSaveDeviceReady() == true)
            {
                saveDevice.SaveAsync(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_SCORES, (Stream stream) =>
                {
                    try
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            writer.Write(1);

                            writer.Write(0);


                            this.ArcadecraftGame.GetScoreboards().SaveScores(writer);


                            success = true;
                        }
                    }
                    catch
                    {
                        success = false;
                    }
                });
            }
        }




        /// <summary>
        /// Loads the scores file into the scoreboards, and on any failure rebuilds default scores
        /// and writes them straight back. When the device is ready it always ends up returning
        /// true.
        /// </summary>
        public bool LoadScores()
        {
            // FAILSAFE!
            if (IsStorageDeviceDisconnected() == true)
            {
                // Only reached when the disconnected check is true; the scoreboards are given
                // fresh scores if the game has none, so callers are never left without them.
                if (this.ArcadecraftGame.GetScores() == null)
                {
                    this.ArcadecraftGame.GetScoreboards().CreateScores();
                }
                return (false);
            }



            bool success = false;
            bool save_immediately_after_creation = false;



            if (IsSaveDeviceReady() == true)
            {
                // When the file is absent, the block is skipped and success stays false, which
                // falls through to creating and saving default scores below.
                if (saveDevice.FileExists(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_SCORES) == true)
                {
                    // Load is the synchronous call, so the success flag set in the callback has
                    // its final value by the time it is tested below.
                    saveDevice.Load(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_SCORES, (Stream stream) =>
                    {
                        try
                        {
                            using (BinaryReader reader = new BinaryReader(stream))
                            {
                                int major_version = reader.ReadInt32();
                                int minor_version = reader.ReadInt32();
                                // Only a 1.0 header is accepted. Any other version, a truncated
                                // file or an exception from the reader leaves success false, and
                                // the file is then replaced with defaults.
                                if (major_version == 1 && minor_version == 0)
                                {


                                    this.ArcadecraftGame.GetScoreboards().CreateScores(reader, major_version, minor_version);


                                    success = true;
                                }
                                else
                                {
                                    success = false;
                                }
                            }
                        }
                        catch
                        {
                            success = false;
                        }
                    });
                }
            }


            // Passing true as is_auto_save makes SaveScore skip SaveGameOptions, so recreating
            // scores does not also rewrite the options file.
            if (success == false)
            {
                //
                // We failed to load the scores from disk, so Create them.
                //
                this.ArcadecraftGame.GetScoreboards().CreateScores();
                save_immediately_after_creation = true;
                SaveScore(save_immediately_after_creation);
                success = true;
            }


            return (success);
        }




        /// <summary>
        /// Deletes the scores file, then writes a freshly created empty set back at once, so a
        /// scores file exists again after this runs.
        /// </summary>
        public void DEBUG_DeleteScoreFile()
        {
            if (IsSaveDeviceReady() == true)
            {
                saveDevice.Delete(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_SCORES);

                // Setup the Scoreboards with no pre-existing (or in this case, needing
                // to be preserved) scores!
                this.ArcadecraftGame.GetScoreboards().CreateScores();

                bool save_immediately_after_creation = true;
                SaveScore(save_immediately_after_creation);
            }
        }



        /// <summary>
        /// Returns the arcade name stored near the start of the main game file, or an empty string
        /// when the device is not ready, the file does not exist or reading fails. An empty result
        /// therefore doubles as "no saved game".
        /// </summary>
        public string DoesSaveGameExist()
        {
            // FAILSAFE!
            if (IsStorageDeviceDisconnected() == true)
            {
                return ("");
            }



            bool success = false;

            string arcade_name = "";


            if (IsSaveDeviceReady() == true)
            {
                try
                {
                    if (saveDevice.FileExists(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME) == true)
                    {
                        saveDevice.Load(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME, (Stream stream) =>
                        {
                            try
                            {
                                using (BinaryReader reader = new BinaryReader(stream))
                                {
                                    // Both version numbers are read only to move past the header;
                                    // the name that follows is read for every version.
                                    int major_version = reader.ReadInt32();
                                    int minor_version = reader.ReadInt32();

                                    arcade_name = reader.ReadString();


                                    success = true;
                                }
                            }
                            catch
                            {
                                success = false;
                            }
                        });
                    }
                }
                catch
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }


            // Only the name is returned; the success flag does not affect the result.
            return (arcade_name);
        }



        /// <summary>
        /// Writes the main game file synchronously in format 1.1: int major, int minor, the arcade
        /// name as a length-prefixed string, the current environment as an int, then the game's own
        /// serialized state. LoadGame and LoadGamesCurrentEnviornment read the fields back in this
        /// order.
        /// </summary>
        public bool SaveGame(GameTime game_time)
        {
            // FAILSAFE!
            if (IsStorageDeviceDisconnected() == true)
            {
                return (false);
            }



            bool success = false;



            try
            {
                if (IsSaveDeviceReady() == true)
                {
                    // Save, unlike SaveAsync, runs the callback before it returns, so the success
                    // flag reflects the write when it is returned.
                    saveDevice.Save(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME, (Stream stream) =>
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            writer.Write(1);

                            writer.Write(1);

                            writer.Write(this.ArcadecraftGame.GetArcadeName());
                            writer.Write((int)this.ArcadecraftGame.mEnvironmentManager.GetCurrentEnvironment());

                            // Serialize takes a reader and a writer and is called here with the
                            // reader null, which selects the writing direction.
                            this.ArcadecraftGame.Serialize(game_time, null, writer);

                            success = true;
                        }
                    });
                }
                else
                {
                    // When no device is ready the player hears the "OptionNotAvailable" cue and
                    // the method returns false.
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", this.ArcadecraftGame.GetAudioCameraObject());

                    success = false;
                }
            }
            catch
            {
                success = false;
            }

            return (success);
        }




        /// <summary>
        /// Reads back a main game file written by SaveGame. The version numbers are read but not
        /// checked, so the name and environment fields are always expected after them.
        /// </summary>
        public bool LoadGame(GameTime game_time)
        {
            // FAILSAFE!
            if (IsStorageDeviceDisconnected() == true)
            {
                return (false);
            }



            bool success = false;



            if (IsSaveDeviceReady() == true)
            {
                try
                {
                    if (saveDevice.FileExists(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME) == true)
                    {
                        saveDevice.Load(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME, (Stream stream) =>
                        {
                            try
                            {
                                using (BinaryReader reader = new BinaryReader(stream))
                                {
                                    int major_version = reader.ReadInt32();
                                    int minor_version = reader.ReadInt32();

                                    // The name is read only to move past it; DoesSaveGameExist is
                                    // the method that returns it.
                                    String game_name = reader.ReadString();
                                    int arcade_int_from_enum = reader.ReadInt32();
                                    // The environment is set before the game state is
                                    // deserialized, so Serialize reads into the saved environment,
                                    // not the one that was active before.
                                    this.ArcadecraftGame.mEnvironmentManager.SetCurrentEnvironment((EnvironmentManager.eEnvironments)arcade_int_from_enum);

                                    // A null writer with a reader selects the reading direction of
                                    // Serialize.
                                    this.ArcadecraftGame.Serialize(game_time, reader, null);


                                    success = true;
                                }
                            }
                            catch
                            {
                                success = false;
                            }
                        });
                    }
                }
                catch
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }


            return (success);
        }



        /// <summary>
        /// Reads only the header and environment of the main game file, without loading the game.
        /// ENVIRONMENT_INVALID is returned when the device is not ready, the file is missing or
        /// reading throws; a missing file never reaches the callback, so the initial value is kept.
        /// </summary>
        public EnvironmentManager.eEnvironments LoadGamesCurrentEnviornment(GameTime game_time)
        {
            // FAILSAFE!
            if (IsStorageDeviceDisconnected() == true)
            {
                return (EnvironmentManager.eEnvironments.ENVIRONMENT_INVALID);
            }



            EnvironmentManager.eEnvironments current_enviornment = EnvironmentManager.eEnvironments.ENVIRONMENT_INVALID;



            if (IsSaveDeviceReady() == true)
            {
                try
                {
                    if (saveDevice.FileExists(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME) == true)
                    {
                        saveDevice.Load(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME, (Stream stream) =>
                        {
                            try
                            {
                                using (BinaryReader reader = new BinaryReader(stream))
                                {
                                    int major_version = reader.ReadInt32();
                                    int minor_version = reader.ReadInt32();


                                    // For version 1.0 the environment field is not read here and
                                    // ENVIRONMENT_1 is returned. Other versions, such as the 1.1
                                    // that SaveGame writes, have their stored value cast back to
                                    // the enum.
                                    if (major_version == 1 && minor_version == 0)
                                    {
                                        current_enviornment = EnvironmentManager.eEnvironments.ENVIRONMENT_1;
                                    }
                                    else
                                    {
                                        String game_name = reader.ReadString();
                                        int arcade_int_from_enum = reader.ReadInt32();
                                        current_enviornment = (EnvironmentManager.eEnvironments)arcade_int_from_enum;
                                    }
                                }
                            }
                            catch
                            {
                                current_enviornment = EnvironmentManager.eEnvironments.ENVIRONMENT_INVALID;
                            }
                        });
                    }
                }
                catch
                {
                    current_enviornment = EnvironmentManager.eEnvironments.ENVIRONMENT_INVALID;
                }
            }
            else
            {
                current_enviornment = EnvironmentManager.eEnvironments.ENVIRONMENT_INVALID;
            }


            return (current_enviornment);
        }




        /// <summary>
        /// Requests deletion through DeleteAsync, so true means the request was made while the
        /// device was ready, not that the file is already gone.
        /// </summary>
        public bool DeleteGame()
        {
            bool success = false;

            // FAILSAFE!
            if (IsStorageDeviceDisconnected() == true)
            {
                return (success);
            }


            try
            {
                if (IsSaveDeviceReady() == true)
                {
                    saveDevice.DeleteAsync(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_MAIN_GAME, null);

                    success = true;
                }
            }
            catch
            {

            }


            return (success);
        }




        /// <summary>
        /// Writes the options file as text, one value per line, in an order that LoadGameOptions
        /// reads back line by line. Fields must be added or removed in both methods together, and
        /// the minor version raised when the layout changes. Every exception, including those
        /// thrown while queuing the save, is swallowed.
        /// </summary>
        public void SaveGameOptions()
        {
            try
            {
                if (IsStorageDeviceDisconnected() == true)
                {
                    return;
                }



                if (IsSaveDeviceReady() == true)
                {
                    saveDevice.SaveAsync(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_OPTIONS, (Stream stream) =>
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            //
                            // Write our format number to this save file (so we can verify that it's in
                            // sync with our internal save game file structure)
                            //
                            writer.WriteLine(1);    // Major version

                            writer.WriteLine(1);    // Minor version


                            //
                            // Tells us who "owns" the scores if they get out of sync...
                            //
                            writer.WriteLine(this.ArcadecraftGame.GetSignedInGamerTag());


                            //
                            // Save out the user preferences
                            //
                            writer.WriteLine(this.ArcadecraftGame.GetUserPreferences_MusicVolume());
                            // Floats and bools are written with the current culture's formatting;
                            // LoadGameOptions parses them with float.Parse and bool.Parse, which
                            // use the same culture, so the file relies on both running under
                            // matching settings.
                            writer.WriteLine(this.ArcadecraftGame.GetUserPreferences_EffectsVolume());
                            writer.WriteLine(this.ArcadecraftGame.GetUserPreferences_PlayUsersMusic());
                            writer.WriteLine(this.ArcadecraftGame.GetUserPreferences_InvertXAxis());
                            writer.WriteLine(this.ArcadecraftGame.GetUserPreferences_ControllerVibration());


                            // One of the two marker constants records the trial state as a plain
                            // integer line.
                            if (this.ArcadecraftGame.IsTrialMode() == true)
                            {
                                writer.WriteLine(OPTIONS_FILE__GAME_IS_IN_TRIAL_MODE);
                            }
                            else
                            {
                                writer.WriteLine(OPTIONS_FILE__GAME_IS_NOT_IN_TRIAL_MODE);
                            }


                            //
                            // What arcade machines are unlocked?
                            //
                            for (int index = 0; index < this.ArcadecraftGame.GetNumArcadeMachinesAvailableInStore(); index++)
                            {
                                // A line is written only for machines whose key code is not empty.
                                // An unlocked machine gets its key code, and a locked one gets
                                // INVALID_MACHINE_UNLOCK_CODE, so the loader finds a non-matching
                                // value and leaves it as it is.
                                string unlock_code = this.ArcadecraftGame.GetKeyCode_ForMachine(index);

                                if (unlock_code != "")
                                {
                                    ArcadeMachineDefinition machine_def = this.ArcadecraftGame.GetArcadeMachine_FromStoreIndex(index);         // NOTE: index is the current store index, so GetArcadeMachine_FromIndex adjusts the index accordingly...
                                    if (machine_def != null)
                                    {
                                        if (machine_def.mMachineIsLocked == false)
                                        {
                                            writer.WriteLine(this.ArcadecraftGame.GetKeyCode_ForMachine(index));
                                        }
                                        else
                                        {
                                            writer.WriteLine(INVALID_MACHINE_UNLOCK_CODE);
                                        }
                                    }
                                }
                            }


                            //
                            // Saved ticker tape information...
                            //
                            writer.WriteLine(ArcadecraftGame.mTickerTapeSystemDisabled);
                            // Three ticker lines are always written after the disabled flag,
                            // filled or empty, so the loader can always read exactly three lines
                            // there.
                            if (ArcadecraftGame.mTickerTapeSystemDisabled == false)
                            {
                                string tickerString = "";
                                if (this.ArcadecraftGame.IsTrialMode() == true)
                                {
                                    tickerString = "";
                                }
                                else
                                {
                                    // In trial mode the display line is written empty; otherwise
                                    // the current display text is passed through the encryption
                                    // library's GarbleString_FromStringToInt before being written.
                                    tickerString = Encryption.GarbleString_FromStringToInt(ArcadecraftGame.GetCurrentTickerTapeTextToDisplay());
                                }
                                writer.WriteLine(tickerString);
                                writer.WriteLine(this.ArcadecraftGame.GetLastTickerTapeText_ENTERED());
                                writer.WriteLine(this.ArcadecraftGame.GetLastTickerTapeText_SENT());
                            }
                            else
                            {
                                writer.WriteLine("");
                                writer.WriteLine("");
                                writer.WriteLine("");
                            }


                            // The checksum input is built here the same way LoadGameOptions builds
                            // it, Temp formatted with the invariant culture, and the two must stay
                            // identical for a saved file to pass the check on load.
                            double Temp = 0.0f;

                            // Write out the checksum for what we've written so far in the file...
                            string sChecksum = "";
                            if (this.ArcadecraftGame.ENCRYPTION_HasFileBeenTamperedWith() == true)
                            {
                                // The file was found to be tampered with, so write out an
                                // invalid checksum.
                                sChecksum = ".";
                            }
                            else
                            {
                                sChecksum = FirebaseEncryptionLib.Encryption.getChecksum(Temp.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }

                            // Write, not WriteLine, so the checksum is the final text in the file
                            // with no trailing line break; the loader's ReadLine still returns it
                            // as the last line.
                            writer.Write(sChecksum);
                        }
                    });
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Outcome of LoadGameOptions. GAMERTAG_CHANGED is also a successful load in which every
        /// option was read; it only reports that the stored owner differs from the signed-in
        /// player.
        /// </summary>
        public enum eLoadGameResults
        {
            LOAD_GAME_RESULT__SUCCESS,

            LOAD_GAME_RESULT__STORAGE_DEVICE_NOT_CONNECTED,

            LOAD_GAME_RESULT__FAIL_LOADING,

            LOAD_GAME_RESULT__GAMERTAG_CHANGED,
        };


        /// <summary>
        /// Reads the options file written by SaveGameOptions and applies each value to the game as
        /// it is read. A missing file leaves the starting SUCCESS in place, an exception while
        /// parsing gives FAIL_LOADING, and a device that is not ready gives
        /// STORAGE_DEVICE_NOT_CONNECTED.
        /// </summary>
        public eLoadGameResults LoadGameOptions()
        {
            eLoadGameResults load_game_results = eLoadGameResults.LOAD_GAME_RESULT__SUCCESS;
            if (IsStorageDeviceDisconnected() == true)
            {
                return (eLoadGameResults.LOAD_GAME_RESULT__STORAGE_DEVICE_NOT_CONNECTED);
            }



            if (IsSaveDeviceReady() == true)
            {
                try
                {
                    if (saveDevice.FileExists(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_OPTIONS) == true)
                    {
                        saveDevice.Load(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_OPTIONS, (Stream stream) =>
                        {
                            try
                            {
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    //
                                    // Read our format number from the save file, to verify that it's up to date...
                                    //
                                    int major_version = int.Parse(reader.ReadLine());
                                    // int.Parse throws on a missing or non-numeric line, and the
                                    // inner catch then turns that into FAIL_LOADING.
                                    int minor_version = int.Parse(reader.ReadLine());

                                    //
                                    // Load the gamertag that last saved the scores...
                                    //
                                    string old_gamertag = reader.ReadLine();
                                    // An empty stored gamertag is not treated as a change. For
                                    // example, a stored tag that differs from the signed-in tag
                                    // gives GAMERTAG_CHANGED, and the rest of the file is still
                                    // read and applied.
                                    if (old_gamertag != "" && old_gamertag != this.ArcadecraftGame.GetSignedInGamerTag())
                                    {
                                        //
                                        // Record the fact that the scores don't belong to the currently signed in player
                                        //
                                        load_game_results = eLoadGameResults.LOAD_GAME_RESULT__GAMERTAG_CHANGED;
                                    }


                                    //
                                    // Read game options here
                                    //
                                    this.ArcadecraftGame.SetUserPreferences_MusicVolume(float.Parse(reader.ReadLine()));
                                    this.ArcadecraftGame.SetUserPreferences_EffectsVolume(float.Parse(reader.ReadLine()));
                                    this.ArcadecraftGame.SetUserPreferences_PlayUsersMusic(bool.Parse(reader.ReadLine()));


                                    // Version 1.0 files are read without the invert-axis and
                                    // vibration lines. Any other version reads two more lines here.
                                    if (major_version == 1 && minor_version == 0)
                                    {

                                    }
                                    else
                                    {
                                        //
                                        // This data doesn't exist in earlier format files.
                                        //
                                        this.ArcadecraftGame.SetUserPreferences_InvertXAxis(bool.Parse(reader.ReadLine()));
                                        this.ArcadecraftGame.SetUserPreferences_ControllerVibration(bool.Parse(reader.ReadLine()));
                                    }


                                    // The trial-state line has to be read here to keep the reader
                                    // aligned with the machine lines that follow.
                                    int bool_is_game_in_trial_mode = int.Parse(reader.ReadLine());
 

                                    // Lines are consumed only for machines with a non-empty key
                                    // code, mirroring the save loop, so the store's machine count
                                    // and key codes must match those in use when the file was
                                    // written.
                                    for (int index = 0; index < this.ArcadecraftGame.GetNumArcadeMachinesAvailableInStore(); index++)
                                    {
                                        //
                                        // Correction for version 1.0 option files.
                                        //
                                        if (major_version == 1 && minor_version == 0 &&
                                            this.ArcadecraftGame.GetArcadeMachine_FromStoreIndex(index).mFakeGameTitle == "Bad Caterpillar")
                                        {
                                            continue;
                                        }


                                        //
                                        // Grab the key pair first
                                        //
                                        string unlock_code = this.ArcadecraftGame.GetKeyCode_ForMachine(index);  // NOTE: index is the current store index, so GetKeyCode_ForMachine does NOT need to adjust the index accordingly...
                                        if (unlock_code != "")
                                        {
                                            //
                                            // And the data!
                                            //
                                            string saved_unlock_code = reader.ReadLine();

                                            ArcadeMachineDefinition machine_def = this.ArcadecraftGame.GetArcadeMachine_FromStoreIndex(index);
                                            // A match unlocks the machine and marks it as
                                            // previously locked. A mismatch, such as the saved
                                            // "-1" for a locked machine, changes nothing, so
                                            // loading never re-locks a machine.
                                            if (saved_unlock_code == unlock_code)
                                            {
                                                //
                                                // This machine was unlocked when the options were saved.
                                                //
                                                if (machine_def != null)
                                                {
                                                    machine_def.mMachineIsLocked = false;
                                                    machine_def.mMachineWasPreviouslyLocked = true;
                                                }
                                            }
                                        }
                                    }



                                    //
                                    // Load the information about the saved ticker tape...
                                    //
                                    ArcadecraftGame.mTickerTapeSystemDisabled = bool.Parse(reader.ReadLine());

                                    // When the ticker is enabled, the first ticker line is read at
                                    // this point so the entered and sent lines follow in order.
                                    // When disabled, all three lines are still read, and the
                                    // ticker display and texts are cleared.
                                    if (ArcadecraftGame.mTickerTapeSystemDisabled == false)
                                    {
                                        //
                                        // Fixup for the last ticker tape we sent...
                                        //
                                        string tickerString = reader.ReadLine();
                                        tickerString = tickerString.Replace(" ", "\n");

                                        this.ArcadecraftGame.SetLastTickerTapeText_ENTERED(reader.ReadLine());
                                        this.ArcadecraftGame.SetLastTickerTapeText_SENT(reader.ReadLine());
                                    }
                                    else
                                    {
                                        string tickerString = reader.ReadLine();
                                        tickerString = reader.ReadLine();
                                        tickerString = reader.ReadLine();

                                        ArcadecraftGame.SetCurrentTickerTapeTextToDisplay("");

                                        this.ArcadecraftGame.SetLastTickerTapeText_ENTERED("");
                                        this.ArcadecraftGame.SetLastTickerTapeText_SENT("");
                                    }

                                    
                                    //
                                    // Check the File-Locking from the Encryptor!
                                    //
                                    double Temp = 0.0;
                                    // The last line of the file is compared with a checksum
                                    // rebuilt from the same input SaveGameOptions uses; the tamper
                                    // flag is set on a mismatch and cleared on a match, so each
                                    // load overwrites its previous value.
                                    string sChecksumToMatchAgain = reader.ReadLine();
                                    string sChecksumAgain        = Encryption.getChecksum(Temp.ToString(System.Globalization.CultureInfo.InvariantCulture));

                                    if (sChecksumToMatchAgain != sChecksumAgain)
                                    {
                                        this.ArcadecraftGame.ENCRYPTION_SetFileBeenTamperedWith(true);
                                    }
                                    else
                                    {
                                        this.ArcadecraftGame.ENCRYPTION_SetFileBeenTamperedWith(false);
                                    }

                                    // SUCCESS is applied only if the gamertag check did not
                                    // already set GAMERTAG_CHANGED, so that result survives to the
                                    // return.
                                    if (load_game_results != eLoadGameResults.LOAD_GAME_RESULT__GAMERTAG_CHANGED)
                                    {
                                        load_game_results = eLoadGameResults.LOAD_GAME_RESULT__SUCCESS;
                                    }
                                }
                            }
                            catch
                            {
                                load_game_results = eLoadGameResults.LOAD_GAME_RESULT__FAIL_LOADING;
                            }
                        });
                    }
                }
                catch
                {
                    load_game_results = eLoadGameResults.LOAD_GAME_RESULT__FAIL_LOADING;
                }
            }
            else
            {
                load_game_results = eLoadGameResults.LOAD_GAME_RESULT__STORAGE_DEVICE_NOT_CONNECTED;
            }


            return (load_game_results);
        }




        /// <summary>
        /// Writes five debug cameras as thirty text lines, each camera as position X, Y, Z and then
        /// rotation X, Y, Z. LoadDebugCameras reads the same count and order.
        /// </summary>
        public void SaveDebugCameras()
        {
            if (IsStorageDeviceDisconnected() == true)
            {
                return;
            }



            try
            {
                if (IsSaveDeviceReady() == true)
                {
                    saveDevice.SaveAsync(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_DEBUG_CAMERAS, (Stream stream) =>
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            for (int index = 0; index < 5; index++)
                            {
                                Vector3 debug_camera_position = Vector3.Zero;
                                Vector3 debug_camera_rotation = Vector3.Zero;

                                this.ArcadecraftGame.GetDebugCamera(index, ref debug_camera_position, ref debug_camera_rotation);


                                writer.WriteLine(debug_camera_position.X);
                                writer.WriteLine(debug_camera_position.Y);
                                writer.WriteLine(debug_camera_position.Z);

                                writer.WriteLine(debug_camera_rotation.X);
                                writer.WriteLine(debug_camera_rotation.Y);
                                writer.WriteLine(debug_camera_rotation.Z);
                            }
                        }
                    });
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Reads the five cameras back and applies each one as soon as its six lines parse. For
        /// example, a file holding only twelve lines sets cameras 0 and 1, then the next parse
        /// throws and the method returns false with those two already changed.
        /// </summary>
        public bool LoadDebugCameras()
        {
            if (IsStorageDeviceDisconnected() == true)
            {
                return (false);
            }

            

            bool success = false;



            if (IsSaveDeviceReady() == true)
            {
                try
                {
                    if (saveDevice.FileExists(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_DEBUG_CAMERAS) == true)
                    {
                        saveDevice.Load(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_DEBUG_CAMERAS, (Stream stream) =>
                        {
                            try
                            {
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    for (int index = 0; index < 5; index++)
                                    {
                                        Vector3 debug_camera_position = Vector3.Zero;
                                        debug_camera_position.X = float.Parse(reader.ReadLine());
                                        debug_camera_position.Y = float.Parse(reader.ReadLine());
                                        debug_camera_position.Z = float.Parse(reader.ReadLine());

                                        Vector3 debug_camera_rotation = Vector3.Zero;
                                        debug_camera_rotation.X = float.Parse(reader.ReadLine());
                                        debug_camera_rotation.Y = float.Parse(reader.ReadLine());
                                        debug_camera_rotation.Z = float.Parse(reader.ReadLine());


                                        this.ArcadecraftGame.SetDebugCamera(index, debug_camera_position, debug_camera_rotation);


                                        success = true;
                                    }
                                }
                            }
                            catch
                            {
                                success = false;
                            }
                        });
                    }
                }
                catch
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }


            return (success);
        }




        /// <summary>
        /// May return null before InitializeEasyStorage has run.
        /// </summary>
        public IAsyncSaveDevice GetSaveDevice()
        {
            return (saveDevice);
        }




        /// <summary>
        /// Copies the current back buffer into a new texture and saves it as a JPEG named filename
        /// in the save folder. The int array holds one element per pixel, w * h in all, which
        /// matches back buffer formats of 32 bits per pixel.
        /// </summary>
        public void TakeScreenShot(string filename)
        {
            if (IsSaveDeviceReady() == true)
            {
                int w = this.ArcadecraftGame.GraphicsDevice.PresentationParameters.BackBufferWidth;
                int h = this.ArcadecraftGame.GraphicsDevice.PresentationParameters.BackBufferHeight;

                //copy the image off the backbuffer
                int[] backbuffer = new int[w * h];
                this.ArcadecraftGame.GraphicsDevice.GetBackBufferData(backbuffer);


                //make a temporary texture and set it to the backbuffer data
                Texture2D texture = new Texture2D(this.ArcadecraftGame.GraphicsDevice, w, h, false, this.ArcadecraftGame.GraphicsDevice.PresentationParameters.BackBufferFormat);
                texture.SetData(backbuffer);

                // The pixels are captured before SaveAsync, so the saved image is the back buffer
                // as it was at this call, even though the write happens later.
                saveDevice.SaveAsync(SAVE_FOLDER_NAME, filename, (stream) =>
                {
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        texture.SaveAsJpeg(stream, w, h);
                    }
                });
            }
        }




        /// <summary>
        /// Set by InitializeEasyStorage and cleared by Reset; it decides whether an earlier device
        /// component has to be removed.
        /// </summary>
        private bool mInitialized = false;
        private IAsyncSaveDevice saveDevice = null;

        /// <summary>
        /// The folder name includes the same 1 and 0 used as the scores version, and every file in
        /// this class is stored inside it.
        /// </summary>
        private string SAVE_FOLDER_NAME         = "Arcadecraft Save " + 1 + "_" + 0;
        /// <summary>
        /// Holds the component count right after the device was added, which is the device's
        /// position plus one, or -1 when no device component is tracked.
        /// </summary>
        private int mPlayerSaveDevice_ComponentIndex = -1;




        /// <summary>
        /// Writes achievements synchronously through the achievement manager; nothing is saved
        /// while the game is in trial mode. The readiness check is inside the try, so a missing
        /// device ends in the empty catch.
        /// </summary>
        public void SaveAchievements()
        {
            if (this.ArcadecraftGame.IsTrialMode() == true)
            {
                return;
            }



            if (IsStorageDeviceDisconnected() == true)
            {
                return;
            }



            try
            {
                if (saveDevice.IsReady == true)
                {
                    saveDevice.Save(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_ACHIEVEMENTS, (Stream stream) =>
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            this.ArcadecraftGame.mAchievementManager.SaveAchievements(writer);
                        }
                    });
                }
            }
            catch
            {

            }
        }



        /// <summary>
        /// Loads achievements from the local file and returns the manager's result. When the device
        /// is ready but no file exists, remote achievements are copied to the local store and the
        /// method still returns false. The END debug setting is written on every path except the
        /// early disconnected return.
        /// </summary>
        public bool LoadAchievements()
        {
            this.ArcadecraftGame.REGISTRY_DEBUG_SetSetting("SaveLoadManager::LoadAchievements() - BEGIN");
            bool success = true;



            if (IsStorageDeviceDisconnected() == true)
            {
                return (false);
            }



            success = false;


            if (IsSaveDeviceReady() == true)
            {
                try
                {
                    if (saveDevice.FileExists(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_ACHIEVEMENTS) == true)
                    {
                        saveDevice.Load(SAVE_FOLDER_NAME, SAVE_FILE_NAME_FOR_ACHIEVEMENTS, (Stream stream) =>
                        {
                            try
                            {
                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    // The manager's own return value becomes the result, so a file
                                    // that reads without throwing can still report failure.
                                    success = this.ArcadecraftGame.mAchievementManager.LoadAchievements(reader);
                                }
                            }
                            catch
                            {
                                success = false;
                            }
                        });
                    }
                    else
                    {
                        //
                        // No local achievements file, so copy the Steam achievements to the local store.
                        //
                        this.ArcadecraftGame.mAchievementManager.CopySteamAchievementsToLocal();
                    }
                }
                catch
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }


            this.ArcadecraftGame.REGISTRY_DEBUG_SetSetting("SaveLoadManager::LoadAchievements() - END.  success = " + success);
            return (success);
        }
        
    }
}
