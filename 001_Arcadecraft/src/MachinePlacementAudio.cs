using System;
using System.Collections.Generic;
using System.Linq;


using EasyStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;


namespace Arcadecraft
{
    //  Plays custom audio for particular named machines when they are placed.
    //
    public class MachinePlacementAudio
    {
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        //  We have this many GR-18 cabs, such as Wacky Board Wall and so forth.
        //
        const int MAX_NUMBER_OF_CUSTOM_MACHINES_SUPPORTED = 4;
        /// <summary>
        /// Index 1 is the first clip for each name; clip names count upward from it.
        /// </summary>
        const int FIRST_CUSTOM_AUDIO_FILE_INDEX = 1;

        //  Every custom audio file has this prefix, then the machines name, then an
        //      iterating index for each sound effect
        //
        const string CUSTOM_FILE_NAME_PREFACE = "CUSTOM_";

        //  These are structs for tracking audio-related stuff for each machine
        //
        public struct tMachinePlacementAudioInfo
        {
            public string mMachineName;
            public int mCurrentAudioIndex;

            public void Init()
            {
                mMachineName = "";
                mCurrentAudioIndex = FIRST_CUSTOM_AUDIO_FILE_INDEX;
            }
        };

        //  This is kind of an obvious one
        //
        private AudioManager mAudioManager;

        //  Tracking how many machines we've added as a particular type (so a certain
        //      number of them get custom effects about their customizations to that machine)
        //
        int mNumMachinesAddedAsCustom = 0;

        //  This is a list of each machine's name and an iteration index that tells which particular
        //      variation of that machine to play.
        //
        List<tMachinePlacementAudioInfo> mMachinePlacementAudioInfo =
                new List<tMachinePlacementAudioInfo>( MAX_NUMBER_OF_CUSTOM_MACHINES_SUPPORTED );


        //  Preliminary constructor
        //
        public MachinePlacementAudio()
        {
        }

        //  Setup this controller with references to other objects it needs access to, and turn it on / initialize
        //      it.
        //
        public void Initialize( ArcadecraftGame arcadecraft_game, AudioManager audio_manager )
        {   
            this.ArcadecraftGame = arcadecraft_game;

            //  Simple setters
            //
            mAudioManager = audio_manager;
            // The info list itself is not cleared here, so entries from before a second Initialize
            // remain.
            mNumMachinesAddedAsCustom = 0;
        }

        //  This just makes sure that the particular machine Name is in the list of those machines we support custom
        //      audio for.
        //
        private bool IsMachineOnTheListOfCustomAudio( string machine_name )
        {
            if ( machine_name == "Angry Star" || machine_name == "Evil Void" || 
                 machine_name == "Fuel Injection" || machine_name == "Pentathlon Gold"
            )
            {
                return true;
            }
            return false;
        }

        //  This happens when we confirm a GR-17 machine (using the ANY TACKY NAME menu)
        //
        public void AddMachineAudioInfo( string machine_name )
        {
            //  This function tries to add audio info for a particular custom machine - but 
            //      only if its name is in the list
            //
            if ( IsMachineOnTheListOfCustomAudio( machine_name ) )
            {

                // An empty name never passes the name check above, so this branch cannot run.
                if ( machine_name == "" )
                {
                    //  Reject these empty audio file tacky names from being added
                    //
                    return;
                }
                else
                {
                    //  Okay, it was named appropriately. Let's add it
                    //
                    tMachinePlacementAudioInfo temp;
                    temp = new tMachinePlacementAudioInfo( );
                    temp.Init( );

                    //  Save the name and set the index so we don't play the first,
                    //    default, sound (besides what would look wierd later, it was 
                    //    already played once when the user selected an index+1
                    //
                    temp.mMachineName = machine_name;
                    // Starts at 2 since clip 1 has already been heard at this point.
                    temp.mCurrentAudioIndex = FIRST_CUSTOM_AUDIO_FILE_INDEX + 1;

                    // No duplicate check: adding the same name twice gives two entries, and
                    // lookups only ever reach the first.
                    mMachinePlacementAudioInfo.Add( temp );

                    //  Keep tracking the number of machines we've added
                    //
                    ++mNumMachinesAddedAsCustom;

                }
            }
        }

        //  This is called when the user drops a machine and we confirm the GR-17 with the custom
        //      sound ...if it's one I want to play the thing for.
        //
        public void DropMachine( ArcadeMachineEntity arcade_machine )
        {
            //  Linear search through the list
            //
            bool dropped_machine_is_one_of_our_custom_audio_things = false;
            for ( int i = 0; i < mMachinePlacementAudioInfo.Count; i++ )
            {
                // Only the first entry with a matching name is reset to clip 1.
                if ( mMachinePlacementAudioInfo[ i ].mMachineName == arcade_machine.GetFakeGameTitle_FIXED() )
                {
                    tMachinePlacementAudioInfo temp = mMachinePlacementAudioInfo[ i ];
                    temp.mCurrentAudioIndex = FIRST_CUSTOM_AUDIO_FILE_INDEX;
                    mMachinePlacementAudioInfo[ i ] = temp;

                    dropped_machine_is_one_of_our_custom_audio_things = true;

                    break;
                }
            }

            //  Play the first one in the first spot
            //
            if ( dropped_machine_is_one_of_our_custom_audio_things )
            {

                PlayMachineSpecificAudio( arcade_machine.GetFakeGameTitle_FIXED(), arcade_machine );
            }
        }

        //  This is a function to play the next custom audio iteration of a machine - if the machine has one.
        //
        public void PlayMachineSpecificAudio( string machine_name, IAudioEmitter emitter )
        {
            //  Skip playing anything, we are not a machine with spin-off audio
            //
            if ( !IsMachineOnTheListOfCustomAudio( machine_name ) )
            {
                return;
            }

            //  Linear search through the list
            //
            for ( int i = 0; i < mMachinePlacementAudioInfo.Count; i++ )
            {
                //  Verify this through the machine-name
                //
                if ( mMachinePlacementAudioInfo[ i ].mMachineName == machine_name )
                {

                    //  Custom sounds play at valid times to play arcade machine sounds, or when
                    //      a supergamer is attached to the machine.
                    //
                    bool condition_for_custom_sound_now = true;

                    // Outside normal audio times the sound still plays if the machine has a
                    // supergamer; the list position i is passed as the machine index.
                    if ( !this.ArcadecraftGame.IsValidTimeToPlayMachineAudio() )
                    {
                        condition_for_custom_sound_now = false;

                        if ( this.ArcadecraftGame.DoesMachineHaveSuperGamerAttached( i ) )
                        {
                            condition_for_custom_sound_now = true;
                        }
                    }


                    if ( condition_for_custom_sound_now == false )
                    {
                        // Moves on to later entries; entries with another name never match.
                        continue;
                    }

                    //  Play custom audio in correct unique style
                    //

                    tMachinePlacementAudioInfo temp = mMachinePlacementAudioInfo[ i ];

                    string file_name_for_custom_audio = "";

                    bool play_worked = false;

                        //  Make way for our melodic sound of macines...
                        //
                        mAudioManager.StopAnyCustomAudioPlaying();

                        file_name_for_custom_audio = CUSTOM_FILE_NAME_PREFACE + machine_name + "_" + temp.mCurrentAudioIndex;

                        try
                        { 
                            if ( !mAudioManager.IsPlaying( file_name_for_custom_audio ) )
                            {
                                mAudioManager.Play3DCue( file_name_for_custom_audio, emitter );
                            }
                            // Advances only if no exception was thrown, so each call plays the
                            // next clip: 1, then 2, then 3.
                            ++temp.mCurrentAudioIndex;
                        }
                        catch
                        {
                            //  For some reason - we didn't find that file - Go back to the first index, then we stop
                            //
                            if ( temp.mCurrentAudioIndex > FIRST_CUSTOM_AUDIO_FILE_INDEX )
                            {

                                //  Set that index back to the first playable - as 1 is not valid
                                //
                                    temp.mCurrentAudioIndex = FIRST_CUSTOM_AUDIO_FILE_INDEX + 1;

                                    file_name_for_custom_audio = CUSTOM_FILE_NAME_PREFACE + machine_name + "_" + temp.mCurrentAudioIndex;

                                    try
                                    {
                                        if ( !mAudioManager.IsPlaying( file_name_for_custom_audio ) )
                                        {
                                            mAudioManager.Play3DCue( file_name_for_custom_audio, emitter );
                                        }
                                        ++temp.mCurrentAudioIndex;
                                    }
                                    catch
                                    {
                                    }

                            }
                        }
                    
                    // The struct is a copy, so it must be written back for the new index to
                    // persist.
                    mMachinePlacementAudioInfo[ i ] = temp;

                    
                    //  Regardless, we've found the played machine, so let's exit, since we
                    //      don't have duplicates in our list
                    //
                    return;
                }
            }
        }
    }
}
