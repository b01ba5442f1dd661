/*
 * Blends one named scene light between keyframes read from numbered ".scene" files as the
 * simulation clock advances. Initialize looks the light up by name in the scene's light manager
 * and records which kind of light it is. LoadContent then reads the files "Lights01", "Lights02"
 * and so on into mLightsInfo, using the line-by-line parser for that kind and stopping at the
 * first file that fails. Each Update maps the current week and sim time onto a position between
 * two neighbouring keyframes, interpolates colour and intensity (and direction for a directional
 * light), and writes the result onto the light. Initialize must run before LoadContent, because
 * the choice of parser depends on the stored light type, and both must run before Update reads
 * mLightsInfo and mNumberOfLightFiles.
 */
namespace Arcadecraft
{
   #region Using Statements
   using System;
   using System.IO;
   using System.Collections.Generic;
   using System.Linq;

   using Microsoft.Xna.Framework;
   using Microsoft.Xna.Framework.Audio;
   using Microsoft.Xna.Framework.Content;
   using Microsoft.Xna.Framework.Graphics; 
   using Microsoft.Xna.Framework.Input;
   using Microsoft.Xna.Framework.Net;

   using SynapseGaming.LightingSystem.Core;
   using SynapseGaming.LightingSystem.Effects;
   using SynapseGaming.LightingSystem.Lights;
   using SynapseGaming.LightingSystem.Rendering;   
   using SkinnedModel;
   #endregion




   public class LightingSystem
   {
#region PUBLIC ENUMS
      public enum Actions
      {
         SIM_ENGINE_STATE_INACTIVE,
         SIM_ENGINE_STATE_ACTIVE,
         Count
      };

      /// <summary>
      /// Selects which typed light field Initialize fills and which parser LoadContent uses;
      /// INVALID is the value until Initialize stores a real type.
      /// </summary>
      public enum eGameplayLightType
      {
         GAMEPLAY_LIGHT_TYPE__INVALID,
         GAMEPLAY_LIGHT_TYPE__DIRECTIONAL,
         GAMEPLAY_LIGHT_TYPE__AMBIENT,
         GAMEPLAY_LIGHT_TYPE__POINT,

         /// <summary>
         /// Count is not a light kind; no branch in Initialize or ParseLightFiles handles it, so it
         /// selects no parser and fills no typed field.
         /// </summary>
         Count
      };
#endregion

#region PRIVATE DATA STRUCTS

#region tLightInfo
      /// <summary>
      /// Keyframe data from one light file; Update interpolates between two of these, and each
      /// parser writes into the slot at index mNumberOfLightFiles while that file is being read.
      /// </summary>
      public struct tLightInfo
      {
         /// <summary>
         /// Set by ParseLightFiles only after its type-specific parser returns true, so it names
         /// the file that filled this slot.
         /// </summary>
         public string                 mDEBUG_FileName;

         /// <summary>
         /// Filled only by the directional parser and read by Update only when the gameplay light
         /// is directional; for ambient and point lights it stays zero.
         /// </summary>
         public Vector3                mDirection;
         /// <summary>
         /// X, Y and Z hold red, green and blue, taken in that order from the X, Y and Z lines
         /// under DiffuseColor.
         /// </summary>
         public Vector3                mColor;
         public float                  mIntensity;

         // Inits all fields in this structure
         public void Init()
         {
            // Clearing the slot keeps values from an earlier LoadContent from surviving a reload;
            // the name becomes an empty string rather than null.
            mDEBUG_FileName = "";

            mDirection = Vector3.Zero;
            mColor = Vector3.Zero;
            mIntensity = 0;
         }
      }
#endregion

#endregion

#region PRIVATE STATIC DATA

      /// <summary>
      /// Size of mLightsInfo; since LoadContent starts counting at 1, it reads at most six files
      /// (Lights01 to Lights06), and slot 6 is never written by a parser.
      /// </summary>
      private const int MAX_LIGHT_FILES = 7;


      /// <summary>
      /// Decides both the cast in Initialize and the parser in ParseLightFiles, so it must be set
      /// before LoadContent runs.
      /// </summary>
      private eGameplayLightType mGameplayLightType = eGameplayLightType.GAMEPLAY_LIGHT_TYPE__INVALID;

      /// <summary>
      /// Type-neutral handle that Update writes colour and intensity through; while it is null,
      /// Update returns at once and the light is never touched.
      /// </summary>
      private ILight mGameplayLight = null;
      /// <summary>
      /// Only the field that matches mGameplayLightType is set; it stays null if the found light is
      /// of another class and the "as" cast fails.
      /// </summary>
      public DirectionalLight mGameplayDirectionalLight = null;
      public AmbientLight mGameplayAmbientLight = null;
      public PointLight mGameplayPointLight = null;

      /// <summary>
      /// Number of files loaded so far, and also the slot index the parsers write into during
      /// loading; LoadContent advances it only after a file parses.
      /// </summary>
      private int mNumberOfLightFiles = 0;
      private int mLights_Trailer_Index = -1;
      /// <summary>
      /// Keyframes in file order: slot 0 holds Lights01, slot 1 holds Lights02, and so on; only the
      /// first mNumberOfLightFiles slots hold parsed data.
      /// </summary>
      private tLightInfo[] mLightsInfo = new tLightInfo[MAX_LIGHT_FILES];

      /// <summary>
      /// Source and destination are recomputed on every Update from the sim clock; the destination
      /// is the next slot, wrapping to 0 after the last loaded file.
      /// </summary>
      private int mCurrentSourceLightFileIndex = 0;
      private int mCurrentDestinationLightFileIndex = 0;
      /// <summary>
      /// Length of sim time one keyframe-to-keyframe blend takes; Update recomputes it every frame
      /// as 150 divided by (loaded files - 1).
      /// </summary>
      private float mNumberOfSecondsPerLightFile = 0;

      /// <summary>
      /// Fraction from 0 to just under 1 describing how far the current sim time lies between the
      /// source and the destination keyframe.
      /// </summary>
      private float mPercentageFromSourceToDestination = 0;

      /// <summary>
      /// These pairs cache the two keyframes being blended; Update overwrites them each frame
      /// before using them.
      /// </summary>
      private float mCurrentSourceIntensity = 0;
      private float mCurrentDestinationIntensity = 0;

      private Vector3 mCurrentSourceColor = Vector3.Zero;
      private Vector3 mCurrentDestinationColor = Vector3.Zero;

      private Vector3 mCurrentSourceDirection = Vector3.Zero;
      private Vector3 mCurrentDestinationDirection = Vector3.Zero;

      private float LIGHT_INFO_POSITION_X = 0.02f;
      private float LIGHT_INFO_POSITION_Y = 0.40f;
#endregion

#region PUBLIC PROPERTIES   

#region ArcadecraftGame
      private ArcadecraftGame arcadecraft_game;
      public ArcadecraftGame ArcadecraftGame
      {
         get { return arcadecraft_game; }
         set { arcadecraft_game = value; }
      }
#endregion

#endregion

#region PUBLIC METHODS

#region Initialize
      /// <summary>
      /// Must be called before LoadContent; it binds the scene light and stores its type, and
      /// clears the interpolation state without touching the loaded keyframes.
      /// </summary>
      public void Initialize(ArcadecraftGame arcadecraft_game, string gameplay_light_string, eGameplayLightType gameplay_light_type)
      {
         // Store Arcadecraft Game Instance
         this.ArcadecraftGame = arcadecraft_game; 

         // Store Gameplay Light Type
         mGameplayLightType = gameplay_light_type;

         // Find Gameplay Generic Light Based On String
         this.ArcadecraftGame.mSceneInterface.LightManager.Find(gameplay_light_string, false, out mGameplayLight);

         // Got It?
         if (mGameplayLight != null)
         {
            // Typecast To Correct Light Types
            if (mGameplayLightType == eGameplayLightType.GAMEPLAY_LIGHT_TYPE__DIRECTIONAL)
            {
               mGameplayDirectionalLight = mGameplayLight as DirectionalLight;
            }
            else if (mGameplayLightType == eGameplayLightType.GAMEPLAY_LIGHT_TYPE__AMBIENT)
            {
               mGameplayAmbientLight = mGameplayLight as AmbientLight;
            }
            else if (mGameplayLightType == eGameplayLightType.GAMEPLAY_LIGHT_TYPE__POINT)
            {
               mGameplayPointLight = mGameplayLight as PointLight;
            }
            else
            {
               // We forgot to handle this light type
            }
         }

         // Init Gameplay Information
         mCurrentSourceLightFileIndex = 0;
         mCurrentDestinationLightFileIndex = 0;
         mPercentageFromSourceToDestination = 0;
         mCurrentSourceIntensity = 0;
         mCurrentDestinationIntensity = 0;
         mCurrentSourceColor = Vector3.Zero;
         mCurrentDestinationColor = Vector3.Zero;
         mCurrentSourceDirection = Vector3.Zero;
         mCurrentDestinationDirection = Vector3.Zero;
      }
#endregion

#region LoadContent
      /// <summary>
      /// Resets every slot, then tries Lights01, Lights02 and so on in order, counting a file only
      /// when it parses, so the count is the length of the unbroken run of valid files starting at
      /// Lights01.
      /// </summary>
      public void LoadContent(string content_repository_path)
      {
         // Init Array Containing List Of Lights
         for (int i = 0; i < MAX_LIGHT_FILES; i++)
         {
            // Each slot is cleared, including slot 6, which the loop below never reaches.
            mLightsInfo[i].Init();
         }

         // Reset Counters
         mNumberOfLightFiles = 0;
         
         // Load In All Light File Information
         for (int i = 1; i < MAX_LIGHT_FILES; i++)
         {
            // First Two Characters Of Lights Folders
            string on_off_string = "";
            // i runs only from 1 to 6, so this is always true and the name always gets two digits,
            // for example i = 3 gives "Lights03".
            if (i < 10)
            {
               on_off_string = "0";
            }

            // Stitch Together File Name
            string lights_file_name = "Lights" + on_off_string + i;

            // Parse In These Light Files
            if (ParseLightFiles(lights_file_name, content_repository_path) == false)
            {
               // First File Was Missing, Assume No Lighting Files Were Loaded
               break;
            }

            // Track Number Of Lights Loaded In
            mNumberOfLightFiles++;
         }
      }

      /// <summary>
      /// Runs the parser for the stored light type and turns any exception into false, so
      /// LoadContent sees one boolean per file.
      /// </summary>
      private bool ParseLightFiles(string lights_file_name, string content_repository_path)
      {      
         // Exceptions come from reading the file or from number conversion; for example, a value
         // that is not a plain decimal makes Convert.ToDecimal throw, and the file counts as not
         // loaded.
         try
         {
            // Parse Gameplay Specific Light Type
            if (mGameplayLightType == eGameplayLightType.GAMEPLAY_LIGHT_TYPE__DIRECTIONAL)
            {
               // On a false result, any values the parser already stored stay in slot
               // mNumberOfLightFiles, but LoadContent stops without counting that slot.
               if (ParseLightFiles_DIRECTIONAL(lights_file_name, content_repository_path) == false)
               {
                   // Something Wrong With Light File... E.g. Missing File Or Corrupt File
                   return false;
               }
            }
            else if (mGameplayLightType == eGameplayLightType.GAMEPLAY_LIGHT_TYPE__AMBIENT)
            {
               if (ParseLightFiles_AMBIENT(lights_file_name, content_repository_path) == false)
               {
                  // Something Wrong With Light File... E.g. Missing File Or Corrupt File
                  return false;
               }
            }
            else if (mGameplayLightType == eGameplayLightType.GAMEPLAY_LIGHT_TYPE__POINT)
            {
               if (ParseLightFiles_POINT(lights_file_name, content_repository_path) == false)
               {
                  // Something Wrong With Light File... E.g. Missing File Or Corrupt File
                  return false;
               }
            }
            else
            {
               // We forgot to handle this light type
            }
           

               // mNumberOfLightFiles has not been advanced yet, so this writes the same slot the
               // parser just filled.
               mLightsInfo[mNumberOfLightFiles].mDEBUG_FileName  = lights_file_name;
         }
         catch
         {
            // Any kind of exception... File missing, bad parameters, etc...
            return false;
         }

         // Light File Successfully Parsed In
         return true;
      }
#endregion

#region VideoResolutionChanged
      public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
      {
      }
#endregion

#region UnloadContent
      public void UnloadContent()
      {
      }
#endregion

#region Update
      /// <summary>
      /// Called once per frame; it returns early unless the light exists, neither debug setting
      /// applies and at least two keyframes were loaded, and otherwise blends between the two
      /// keyframes around the current sim time.
      /// </summary>
      public void Update(GameTime game_time)
      {
         // The light was not found by name in Initialize, so there is nothing to drive.
         if(mGameplayLight == null)
         {
            // Early Bail... Light Not Part Of Level
            return;
         }

         // In trailer mode, Use_Lights_Trailer is the only thing that runs, so no interpolation is
         // done this frame.
         if(this.ArcadecraftGame.IsDebugMenu_IsUsing_Lights_Trailer())
         {
            // Early Bail... Using Lights From Trailer Mode
            Use_Lights_Trailer();
            return;
         }

         // The light keeps whatever colour, intensity and direction were last written to it.
         if(this.ArcadecraftGame.IsDebugMenu_IsLightingSystemDisabled())
         {
            // We Paused Sim Engine, Show Same Lights, Early Bail
            return;
         }

         // If We Only Have 1 Light, No Need To Update Lighting
         if (mNumberOfLightFiles == 1)
         {
            // Only One Light, No Need To Check For Lighting Changes Every Frame
            return;
         }

         // Also covers zero files, and guards the division by (mNumberOfLightFiles - 1) below,
         // which would divide by zero when only one file was loaded.
         if(mNumberOfLightFiles < 2)
         {
            // Early Bail... 0 or 1 Light Files, No Need To Change Light
            // Every Frame!
            return;
         }

         // Calculate Total Minutes Per Sim Time
         int current_week = this.ArcadecraftGame.GetCurrentWeek() - 1;

         // Sim engine doesn't recycle time in between weeks, where 37.5 is number of seconds in 1 week
         float total_sim_time_in_seconds = current_week * 37.5f + (float)this.ArcadecraftGame.GetCurrentSimTime().TotalSeconds;

         // Determine Our Source And Destination Light Indices (Always In Sequence From One To The Next)
         mNumberOfSecondsPerLightFile = (150.0f/(mNumberOfLightFiles - 1));

         // Sim time is stitched across weeks at 37.5 s per week, and all keyframes together span
         // 150 s, which is four weeks; with 6 files each blend lasts 150/5 = 30 s, so t = 45 gives
         // 45/30 = source 1.
         mCurrentSourceLightFileIndex = (int)total_sim_time_in_seconds / (int)mNumberOfSecondsPerLightFile;

         // When the segment length has a fraction, the integer division uses a truncated divisor
         // and can overshoot; with 5 files the segment is 37.5 s, so t = 74 gives 74/37 = 2 while
         // 74/37.5 = 1.97, and the check steps the index back to 1.
         float float_version_of_source_index = total_sim_time_in_seconds / mNumberOfSecondsPerLightFile;
         if ((float)mCurrentSourceLightFileIndex > float_version_of_source_index)
         {
            mCurrentSourceLightFileIndex--;
         }

         // The final segment blends back toward the first keyframe; with 6 files and t = 160, the
         // source is 5 and the destination wraps to 0.
         mCurrentDestinationLightFileIndex = mCurrentSourceLightFileIndex + 1;
         if (mCurrentDestinationLightFileIndex >= mNumberOfLightFiles)
         {
            mCurrentDestinationLightFileIndex = 0;
         }

         // Determine Percentage Of How Far Light Is Transitioning From Source To Destination
         float source_index_total_seconds = mCurrentSourceLightFileIndex * mNumberOfSecondsPerLightFile;
         // The divisor always equals one segment length, so the result is (t - source * length) /
         // length; for 6 files and t = 45 it is (45 - 30) / 30 = 0.5, and for t = 160 it is (160 -
         // 150) / 30 = 0.33.
         float destination_index_total_seconds = (mCurrentSourceLightFileIndex + 1) * mNumberOfSecondsPerLightFile;
         mPercentageFromSourceToDestination = (total_sim_time_in_seconds - source_index_total_seconds) / (destination_index_total_seconds - source_index_total_seconds);

         // Store Directional Light Information From File
         if (mGameplayDirectionalLight != null && mGameplayLightType == eGameplayLightType.GAMEPLAY_LIGHT_TYPE__DIRECTIONAL)
         {
            // Direction is blended one component at a time and the result is not renormalized; for
            // example, halfway between (1,0,0) and (0,1,0) it gives (0.5,0.5,0).
            mCurrentSourceDirection = mLightsInfo[mCurrentSourceLightFileIndex].mDirection;
            mCurrentDestinationDirection = mLightsInfo[mCurrentDestinationLightFileIndex].mDirection;
            float final_x = MathHelper.Lerp(mCurrentSourceDirection.X, mCurrentDestinationDirection.X, mPercentageFromSourceToDestination);
            float final_y = MathHelper.Lerp(mCurrentSourceDirection.Y, mCurrentDestinationDirection.Y, mPercentageFromSourceToDestination);
            float final_z = MathHelper.Lerp(mCurrentSourceDirection.Z, mCurrentDestinationDirection.Z, mPercentageFromSourceToDestination);
            mGameplayDirectionalLight.Direction = new Vector3(final_x, final_y, final_z);
         }

         // Store Color Information From File (All Light Types);
         mCurrentSourceColor = mLightsInfo[mCurrentSourceLightFileIndex].mColor;
         // Colour goes through the type-neutral handle, so it is blended for every light type,
         // including when the typed field is null.
         mCurrentDestinationColor = mLightsInfo[mCurrentDestinationLightFileIndex].mColor;
         float final_r = MathHelper.Lerp(mCurrentSourceColor.X, mCurrentDestinationColor.X, mPercentageFromSourceToDestination);
         float final_g = MathHelper.Lerp(mCurrentSourceColor.Y, mCurrentDestinationColor.Y, mPercentageFromSourceToDestination);
         float final_b = MathHelper.Lerp(mCurrentSourceColor.Z, mCurrentDestinationColor.Z, mPercentageFromSourceToDestination);
         mGameplayLight.DiffuseColor = new Vector3(final_r, final_g, final_b);

         // Store Intensity Information From File (All Light Types)
         mCurrentSourceIntensity = mLightsInfo[mCurrentSourceLightFileIndex].mIntensity;
         // Intensity is interpolated with the same fraction, so colour, intensity and direction
         // all stay in step within a segment.
         mCurrentDestinationIntensity = mLightsInfo[mCurrentDestinationLightFileIndex].mIntensity;
         mGameplayLight.Intensity = MathHelper.Lerp(mCurrentSourceIntensity, mCurrentDestinationIntensity, mPercentageFromSourceToDestination);
      }

      private void Use_Lights_Trailer()
      {
      }
#endregion

#region LightParsing

#region ParseLightFiles_DIRECTIONAL
      /// <summary>
      /// Reads one directional-light keyframe into slot mNumberOfLightFiles and returns true only
      /// if every expected line was found in order; it reads lines, not XML, so each tag must sit
      /// on its own line.
      /// </summary>
      private bool ParseLightFiles_DIRECTIONAL(string lights_file_name, string content_repository_path)
      {
         // Determine File Path
         string file_path = content_repository_path + "Lights/" + lights_file_name + ".scene";
         // Drops the first three characters of the joined path, such as a leading "../", so the
         // path is taken relative to the working directory.
         file_path = file_path.Remove(0, 3); // Remove Root Directory .../

         // Make Sure File Exists
         if (File.Exists(file_path) == false)
         {
            // Light File Doesn't Exist Here
            System.Console.WriteLine("{0} does not exist.", file_path);
            // Returns before opening anything, so no exception is raised for a missing file and
            // the slot stays untouched.
            return false;
         }

         // Use "Light" Flags To Determine If Light File Is Valid
         bool found_opening_lighting_tag = false;
         // These flags form a sequential state machine: each flag is set only after all earlier
         // ones are, and the final check requires all fourteen.
         bool found_opening_directional_light_tag = false;
         bool found_opening_direction_vector_tag = false;
         bool found_X_tag = false;
         bool found_Y_tag = false;
         bool found_Z_tag = false;
         bool found_gameplay_tag = false;
         bool found_opening_color_tag = false;
         bool found_opening_vector3_tag = false;
         bool found_r_tag = false;
         bool found_g_tag = false;
         bool found_b_tag = false;
         bool found_intensity_tag = false;
         bool found_closing_lighting_tag = false;

         // Open The File
         using (StreamReader sr = File.OpenText(file_path))
         {
         string line;
         string trimmedLine;
         int lineNumber = 0;

         // Go Through Line By Line
         while ((line = sr.ReadLine()) != null)
         { 
               lineNumber++;

               // Trimming makes indentation irrelevant; checks that use "==" still need the whole
               // trimmed line to equal the tag exactly.
               trimmedLine = line.Trim();

               // Only the first unset flag is tested on each line, so tags are accepted strictly
               // in this order, and any line that does not match the expected tag is skipped.
               if (found_opening_lighting_tag == false)
               {
                  // <Lights>
                  if (trimmedLine == "<Lights>")
                  {
                     found_opening_lighting_tag = true;
                  }
               }
               else if (found_opening_directional_light_tag == false)
               {
                  // <DirectionalLight>
                  if (trimmedLine == "<DirectionalLight>")
                  {
                     found_opening_directional_light_tag = true;
                  }
               }
               else if (found_opening_direction_vector_tag == false)
               {
                  // <Direction> 
                  if (trimmedLine == "<Direction>")
                  {
                     found_opening_direction_vector_tag = true;
                  }
               }
               else if (found_X_tag == false)
               {
                  // <X> -0.595</X>     
                  if (trimmedLine.Contains("<X>"))
                  {
                     // The direction values come from the first Direction block after the first
                     // DirectionalLight line, whichever light that block belongs to.
                     found_X_tag = true;
                     trimmedLine = trimmedLine.Replace("<X>", "");
                     trimmedLine = trimmedLine.Replace("</X>", "");
                     // After both tags are removed, something like " -0.595" is left;
                     // invariant-culture decimal parsing accepts the surrounding spaces and a "."
                     // separator but rejects exponent forms, which throw and fail the file.
                     mLightsInfo[mNumberOfLightFiles].mDirection.X = (float) Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
               }
               else if (found_Y_tag == false)
               {
                  // <Y> -0.768</Y>            
                  if (trimmedLine.Contains("<Y>"))
                  {
                     found_Y_tag = true;
                     trimmedLine = trimmedLine.Replace("<Y>", "");
                     trimmedLine = trimmedLine.Replace("</Y>", "");
                     mLightsInfo[mNumberOfLightFiles].mDirection.Y = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
               }
               else if (found_Z_tag == false)
               {
                  // <Z>  0.235</Z>
                  if (trimmedLine.Contains("<Z>"))
                  {
                     found_Z_tag = true;
                     trimmedLine = trimmedLine.Replace("<Z>", "");
                     trimmedLine = trimmedLine.Replace("</Z>", "");
                     mLightsInfo[mNumberOfLightFiles].mDirection.Z = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
               }
               else if (found_gameplay_tag == false)
               {
                  // <Name>SunGameplay</Name>
                  if (trimmedLine == "<Name>SunGameplay</Name>")
                  {
                     // The name line must match exactly; it gates only the later colour and
                     // intensity search, so those are read from the block that follows this name.
                     found_gameplay_tag = true;
                  }
               }
               else if (found_opening_color_tag == false)
               {
                  // <DiffuseColor>
                  if (trimmedLine == "<DiffuseColor>")
                  {
                     // The colour block must begin after the name line; an earlier DiffuseColor
                     // line is ignored because the name flag is still unset.
                     found_opening_color_tag = true;
                  }
               }
               else if (found_opening_vector3_tag == false)
               {
                  // <Vector3>
                  if (trimmedLine == "<Vector3>")
                  {
                     found_opening_vector3_tag = true;
                  }
               }
               else if (found_r_tag == false)
               {
                  // <X>0.444120431</X> 
                  if (trimmedLine.Contains("<X>"))
                  {
                     // Red comes from the first line holding "<X>" after the Vector3 line; any
                     // line containing that tag is accepted, not only one that equals it.
                     found_r_tag = true;
                     trimmedLine = trimmedLine.Replace("<X>", "");
                     trimmedLine = trimmedLine.Replace("</X>", "");
                     mLightsInfo[mNumberOfLightFiles].mColor.X = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
               }
               else if (found_g_tag == false)
               {
                  // <Y>0.444120437</Y>   
                  if (trimmedLine.Contains("<Y>"))
                  {
                     found_g_tag = true;
                     trimmedLine = trimmedLine.Replace("<Y>", "");
                     trimmedLine = trimmedLine.Replace("</Y>", "");
                     mLightsInfo[mNumberOfLightFiles].mColor.Y = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
               }
               else if (found_b_tag == false)
               {                
                  // <Z>0.444120437</Z> 
                  if (trimmedLine.Contains("<Z>"))
                  {
                     found_b_tag = true;
                     trimmedLine = trimmedLine.Replace("<Z>", "");
                     trimmedLine = trimmedLine.Replace("</Z>", "");
                     mLightsInfo[mNumberOfLightFiles].mColor.Z = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
               }
               else if (found_intensity_tag == false)
               {
                  // <Intensity>0.982420445</Intensity>
                  if (trimmedLine.Contains("<Intensity>"))
                  {
                     // Intensity is matched with Contains, so text around the tag on that line is
                     // also passed to the converter.
                     found_intensity_tag = true;
                     trimmedLine = trimmedLine.Replace("<Intensity>", "");
                     trimmedLine = trimmedLine.Replace("</Intensity>", "");
                     mLightsInfo[mNumberOfLightFiles].mIntensity = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
               }
               else if (found_closing_lighting_tag == false)
               {
                  // </DirectionalLight>
                  if (trimmedLine.Contains("</DirectionalLight>"))
                  {
                     // Reading stops at the first closing tag seen after intensity, so the rest of
                     // the file is never examined.
                     found_closing_lighting_tag = true;
                     break;
                  }
               }
         }
         sr.Close();
      }

         // Make Sure All Fields Were Found Within File. If Not, File Is Corrupt Or Does Not Exist
         bool light_file_parsed_in_successfully = (found_opening_lighting_tag && found_opening_directional_light_tag && 
                                                      found_opening_direction_vector_tag && found_X_tag && found_Y_tag && 
                                                      found_Z_tag && found_gameplay_tag && found_opening_color_tag && 
                                                      found_opening_vector3_tag && found_r_tag && found_g_tag && 
                                                      found_b_tag && found_intensity_tag && found_closing_lighting_tag);
         // A file that ends before any stage is reached returns false, with any values parsed so
         // far left in the slot.
         return light_file_parsed_in_successfully;
      }
#endregion

#region ParseLightFiles_AMBIENT
      /// <summary>
      /// Same line-by-line state machine as the directional parser, without the direction and name
      /// stages; it reads the colour and intensity of the first AmbientLight block.
      /// </summary>
      private bool ParseLightFiles_AMBIENT(string lights_file_name, string content_repository_path)
      {
         // Determine File Path
         string file_path = content_repository_path + "Lights/" + lights_file_name + ".scene";
         // Same path rule as the directional parser: the first three characters of the joined path
         // are removed.
         file_path = file_path.Remove(0, 3); // Remove Root Directory .../

         // Make Sure File Exists
         if (File.Exists(file_path) == false)
         {
            // Light File Doesn't Exist Here
            System.Console.WriteLine("{0} does not exist.", file_path);
            // A missing file is reported on the console and fails the load without opening
            // anything.
            return false;
         }

         // Use "Light" Flags To Determine If Light File Is Valid
         bool found_opening_lighting_tag = false; 
         // Nine flags are used here, all required by the final check.
         bool found_opening_ambient_light_tag = false;
         bool found_opening_color_tag = false;
         bool found_opening_vector3_tag = false;
         bool found_r_tag = false;
         bool found_g_tag = false;
         bool found_b_tag = false;
         bool found_intensity_tag = false;
         bool found_closing_lighting_tag = false;

         // Open The File
         using (StreamReader sr = File.OpenText(file_path))
         {
         string line;
         string trimmedLine;
         int lineNumber = 0;

         // Go Through Line By Line
         while ((line = sr.ReadLine()) != null)
         { 
            lineNumber++;

                  trimmedLine = line.Trim();

            // Lines before the Lights tag are skipped, so leading content in the file does no
            // harm.
            if (found_opening_lighting_tag == false)
            {
               // <Lights>
               if (trimmedLine == "<Lights>")
               {
                  found_opening_lighting_tag = true;
               }
            }
            else if (found_opening_ambient_light_tag == false)
            {
               // <AmbientLight>
               if (trimmedLine == "<AmbientLight>")
               {
                  found_opening_ambient_light_tag = true;
               }
            }
            else if (found_opening_color_tag == false)
            {
                  // <DiffuseColor>
                  if (trimmedLine == "<DiffuseColor>")
                  {
                     found_opening_color_tag = true;
                  }
            }
            else if (found_opening_vector3_tag == false)
            {
                  // <Vector3>
                  if (trimmedLine == "<Vector3>")
                  {
                     found_opening_vector3_tag = true;
                  }
            }
            else if (found_r_tag == false)
            {
                  // <X>0.444120431</X> 
                  if (trimmedLine.Contains("<X>"))
                  {
                     found_r_tag = true;
                     trimmedLine = trimmedLine.Replace("<X>", "");
                     trimmedLine = trimmedLine.Replace("</X>", "");
                     // Colour values are written into the shared slot as soon as they are read,
                     // before the file is known to be complete.
                     mLightsInfo[mNumberOfLightFiles].mColor.X = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_g_tag == false)
            {
                  // <Y>0.444120437</Y>   
                  if (trimmedLine.Contains("<Y>"))
                  {
                     found_g_tag = true;
                     trimmedLine = trimmedLine.Replace("<Y>", "");
                     trimmedLine = trimmedLine.Replace("</Y>", "");
                     mLightsInfo[mNumberOfLightFiles].mColor.Y = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_b_tag == false)
            {
                  // <Z>0.444120437</Z> 
                  if (trimmedLine.Contains("<Z>"))
                  {
                     found_b_tag = true;
                     trimmedLine = trimmedLine.Replace("<Z>", "");
                     trimmedLine = trimmedLine.Replace("</Z>", "");
                     mLightsInfo[mNumberOfLightFiles].mColor.Z = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_intensity_tag == false)
            {
                  // <Intensity>0.982420445</Intensity>
                  if (trimmedLine.Contains("<Intensity>"))
                  {
                     found_intensity_tag = true;
                     trimmedLine = trimmedLine.Replace("<Intensity>", "");
                     trimmedLine = trimmedLine.Replace("</Intensity>", "");
                     mLightsInfo[mNumberOfLightFiles].mIntensity = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_closing_lighting_tag == false)
            {
                  // </AmbientLight>
                  if (trimmedLine.Contains("</AmbientLight>"))
                  {
                     // Stops at the first closing AmbientLight tag seen after intensity; later
                     // blocks are never read.
                     found_closing_lighting_tag = true;
                     break;
                  }
            }
         }
         sr.Close();
         }

         // Make Sure All Fields Were Found Within File. If Not, File Is Corrupt Or Does Not Exist
         bool light_file_parsed_in_successfully = (found_opening_lighting_tag && found_opening_ambient_light_tag
                                                      && found_opening_color_tag && found_opening_vector3_tag && found_r_tag &&
                                                      found_g_tag && found_b_tag && found_intensity_tag && found_closing_lighting_tag);
         // False whenever the file ends before every stage is reached, even if colour values were
         // already stored.
         return light_file_parsed_in_successfully;
      }
#endregion

#region ParseLightFiles_POINT
      /// <summary>
      /// Same state machine as the ambient parser, keyed on PointLight tags; only colour and
      /// intensity are read, so the point light's other settings are never changed by a keyframe.
      /// </summary>
      private bool ParseLightFiles_POINT(string lights_file_name, string content_repository_path)
      {
         // Determine File Path
         string file_path = content_repository_path + "Lights/" + lights_file_name + ".scene";
         // Same path rule: the first three characters of the joined path are removed.
         file_path = file_path.Remove(0, 3); // Remove Root Directory .../

         // Make Sure File Exists
         if (File.Exists(file_path) == false)
         {
            // Light File Doesn't Exist Here
            System.Console.WriteLine("{0} does not exist.", file_path);
            // A missing file here also ends LoadContent's loop, since it stops at the first
            // failure.
            return false;
         }

         // Use "Light" Flags To Determine If Light File Is Valid
         bool found_opening_lighting_tag = false;
         // Nine flags, all required by the final check.
         bool found_opening_point_light_tag = false;
         bool found_opening_color_tag = false;
         bool found_opening_vector3_tag = false;
         bool found_r_tag = false;
         bool found_g_tag = false;
         bool found_b_tag = false;
         bool found_intensity_tag = false;
         bool found_closing_lighting_tag = false;

         // Open The File
         using (StreamReader sr = File.OpenText(file_path))
         {
         string line;
         string trimmedLine;
         int lineNumber = 0;

         // Go Through Line By Line
         while ((line = sr.ReadLine()) != null)
         { 
            lineNumber++;

                  trimmedLine = line.Trim();

            // Tags must appear in the order of this chain; a line out of order is skipped rather
            // than treated as an error.
            if (found_opening_lighting_tag == false)
            {
               // <Lights>
               if (trimmedLine == "<Lights>")
               {
                  found_opening_lighting_tag = true;
               }
            }
            else if (found_opening_point_light_tag == false)
            {
               // <PointLight>
               if (trimmedLine == "<PointLight>")
               {
                  found_opening_point_light_tag = true;
               }
            }
            else if (found_opening_color_tag == false)
            {
                  // <DiffuseColor>
                  if (trimmedLine == "<DiffuseColor>")
                  {
                     found_opening_color_tag = true;
                  }
            }
            else if (found_opening_vector3_tag == false)
            {
                  // <Vector3>
                  if (trimmedLine == "<Vector3>")
                  {
                     found_opening_vector3_tag = true;
                  }
            }
            else if (found_r_tag == false)
            {
                  // <X>0.444120431</X> 
                  if (trimmedLine.Contains("<X>"))
                  {
                     found_r_tag = true;
                     trimmedLine = trimmedLine.Replace("<X>", "");
                     trimmedLine = trimmedLine.Replace("</X>", "");
                     // Convert.ToDecimal produces a decimal, which is then cast to float; a
                     // malformed value throws and is turned into a failed load by ParseLightFiles.
                     mLightsInfo[mNumberOfLightFiles].mColor.X = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_g_tag == false)
            {
                  // <Y>0.444120437</Y>   
                  if (trimmedLine.Contains("<Y>"))
                  {
                     found_g_tag = true;
                     trimmedLine = trimmedLine.Replace("<Y>", "");
                     trimmedLine = trimmedLine.Replace("</Y>", "");
                     mLightsInfo[mNumberOfLightFiles].mColor.Y = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_b_tag == false)
            {
                  // <Z>0.444120437</Z> 
                  if (trimmedLine.Contains("<Z>"))
                  {
                     found_b_tag = true;
                     trimmedLine = trimmedLine.Replace("<Z>", "");
                     trimmedLine = trimmedLine.Replace("</Z>", "");
                     mLightsInfo[mNumberOfLightFiles].mColor.Z = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_intensity_tag == false)
            {
                  // <Intensity>0.982420445</Intensity>
                  if (trimmedLine.Contains("<Intensity>"))
                  {
                     found_intensity_tag = true;
                     trimmedLine = trimmedLine.Replace("<Intensity>", "");
                     trimmedLine = trimmedLine.Replace("</Intensity>", "");
                     mLightsInfo[mNumberOfLightFiles].mIntensity = (float)Convert.ToDecimal(trimmedLine, System.Globalization.CultureInfo.InvariantCulture);
                  }
            }
            else if (found_closing_lighting_tag == false)
            {
                  // </PointLight>
                  if (trimmedLine.Contains("</PointLight>"))
                  {
                     // The closing tag ends the scan; anything after it, including further
                     // PointLight blocks, is ignored.
                     found_closing_lighting_tag = true;
                     break;
                  }
            }
         }
         sr.Close();
         }

         // Make Sure All Fields Were Found Within File. If Not, File Is Corrupt Or Does Not Exist
         bool light_file_parsed_in_successfully = (found_opening_lighting_tag && found_opening_point_light_tag &&
                                                      found_opening_color_tag && found_opening_vector3_tag && found_r_tag &&
                                                      found_g_tag && found_b_tag && found_intensity_tag && found_closing_lighting_tag);
         // True only when all nine stages were reached, which LoadContent counts as one loaded
         // keyframe.
         return light_file_parsed_in_successfully;
      }
#endregion

#endregion 

#region DrawText
      /// <summary>
      /// Passes only the sprite batch on; the graphics device manager is not used here.
      /// </summary>
      public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
      {
         DrawLightInfo(sprite_batch);
      }

      private void DrawLightInfo(SpriteBatch sprite_batch)
      {
      }
#endregion

#endregion
   }
}
