/*
 * Loads the table of arcade machine definitions that the store sells, keeps each machine's running
 * purchase price, and owns the store menu and arcade-customizing screens, passing most UI, drawing
 * and save calls through to them. Initialize must run first: it sets the definition paths and
 * creates both child screens. LoadContent and then LoadAllArcadeMachines load the textures, the
 * child content and the definitions. ParseDefinitions reads a tab-separated file in either a plain
 * form or a garbled form, and after a plain load EncryptDefinitions writes the garbled form over
 * the source copy. The price, lookup, release-month shuffling and save/load methods all share the
 * resulting list and address machines by their index in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Arcadecraft
{
    /// <summary>
    /// Holds one definition list, filled once by ParseDefinitions and indexed by store index
    /// everywhere else. The range-checked getters return "", 0, null or do nothing for an
    /// out-of-range index instead of throwing.
    /// </summary>
    public class StoreManager
    {
        private ArcadecraftGame arcadecraft_game;            // the central Game instance
        public ArcadecraftGame ArcadecraftGame { get { return arcadecraft_game; } set { arcadecraft_game = value; } }

        /// <summary>
        /// Panel texture drawn behind both the store and customize menus; SetVarsBasedOnResolution
        /// sets its scaled size and position.
        /// </summary>
        private Texture2D mStoreMenuPanel = null;
        public const string DEFINITIONS_FOLDER_NAME = @"ArcadeMachineDefinitions"; //This has to match the name in the Content folder
        private const string DEFINITIONS_FILE_NAME = @"definitions.txt";
        /// <summary>
        /// Filled once by ParseDefinitions. Once the list is non-null, later ParseDefinitions calls
        /// return at once, so the file is read only on the first call.
        /// </summary>
        private List<ArcadeMachineDefinition> mArcadeMachineDefinitions = null;
        /// <summary>
        /// Set in Initialize to the Content path with three parent folders in front of it;
        /// EncryptDefinitions requires this file to exist and overwrites it.
        /// </summary>
        private string DEFINITIONS_FULL_PATH_SOURCE = null; // includes the definitions.txt file as part of the path name, must be regular text
        /// <summary>
        /// Relative path, resolved against the working directory, that ParseDefinitions reads from.
        /// </summary>
        private string DEFINITIONS_FULL_PATH = null; // includes the definitions.txt file as part of the path name, must be encrypted text                                                                         

        private Texture2D mFE_Selector = null;
        /// <summary>
        /// Alpha change rate for the selector highlight. UpdateFESelectorTransparency flips its
        /// sign at each limit, so its value alternates between +8 and -8.
        /// </summary>
        private float mFE_SELECTOR_TRANSPARENCY_SPEED = 8.0f;
        /// <summary>
        /// Current selector alpha in byte units. It is kept between the MIN and MAX constants below
        /// and cast to a byte when drawn.
        /// </summary>
        private float mFESelectorTransparency = 180;
        private const float MIN_FE_SELECTOR_TRANSPARENCY = 60.0f;
        private const float MAX_FE_SELECTOR_TRANSPARENCY = 180.0f;
        /// <summary>
        /// Scaled selector size, derived from the texture's pixel size by SetVarsBasedOnResolution.
        /// </summary>
        private int mFE_Selector_Height = 0;
        private int mFE_Selector_Width = 0;

        //These are "Max" values for the textures. They will be changed based on resolution size
        public float TEXT_POSITION_X = 0.035f;
        public float TEXT_POSITION_Y = 0.134f;
        public float SELECTOR_POSITION_X = 0.0157f;
        public float SELECTOR_POSITION_Y = 0.126f;
        public float TEXT_LINE_CARRIAGE = 0.066f;
        public float TEXT_POSITION__FOR_COST_X = 0.95f; // 0.95f

        /// <summary>
        /// Child screens created in Initialize. Most store and customize members of this class
        /// forward straight to one of them.
        /// </summary>
        public StoreMenu mStoreMenu;        
        public CustomizeArcade mCustomizeArcade;

        //These are "Max" values for the textures. They will be changed based on resolution size
        private const float TEXTURE_POSITION_X = 0.029f;    // 739 / 25600 
        private const float TEXTURE_POSITION_Y = 0.161f;    // 413 / 2560          
        /// <summary>
        /// Panel rectangle in pixels, computed from the screen and texture sizes. DrawStoreHeader
        /// offsets the header from it, and GetStoreMenuPanelDimensions hands out its size.
        /// </summary>
        public int mStoreMenuPanel_PosX = 0;     
        public int mStoreMenuPanel_PosY = 0;
        public int mStoreMenuPanel_Width = 0;
        public int mStoreMenuPanel_Height = 0;
        /// <summary>
        /// Header offset as a fraction of the panel's width and height, applied in DrawStoreHeader.
        /// </summary>
        private float STORE_MENU_HEADER_X = 0.03f;
        private float STORE_MENU_HEADER_Y = 0.01f;

        #region StoreManager Methods.  
        /// <summary>
        /// Must run before any other member. It stores the game, sets both definition paths, and
        /// creates and initializes the two child screens, passing this manager to each as its
        /// owner.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            //Load Arcade machine definition file "definitions.txt"
            string sdf = "Content\\ArcadeMachineDefinitions\\definitions.txt";
            // Both paths are relative, so they resolve against the process's working directory;
            // the source path climbs three folders above it.
            DEFINITIONS_FULL_PATH = sdf;
            DEFINITIONS_FULL_PATH_SOURCE = (@"..\..\..\" + sdf);

            mStoreMenu = new StoreMenu();
            mStoreMenu.Initialize(this.ArcadecraftGame, this);

            mCustomizeArcade = new CustomizeArcade();
            mCustomizeArcade.Initialize(this.ArcadecraftGame, this);            
        }

        /// <summary>
        /// Loads only this class's own textures. LoadAllArcadeMachines loads the child screen
        /// content and the definitions later.
        /// </summary>
        public void LoadContent()
        {           
            LoadTexturesBasedOnResolution();
        }

        /// <summary>
        /// Loads both textures through the game's loader and then recomputes their on-screen sizes,
        /// so it also serves after a resolution change.
        /// </summary>
        public void LoadTexturesBasedOnResolution()
        {
            this.ArcadecraftGame.JustLoadObjectProperly(ref mStoreMenuPanel, @"Textures/Store/StoreMenuPanel");
            this.ArcadecraftGame.JustLoadObjectProperly(ref mFE_Selector, @"Textures/Store/SelectorStore");

            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Needs both textures already loaded, because it reads their pixel sizes. Positions are
        /// fractions of the screen: on a 1920x1080 screen the panel lands at (int)(1920 * 0.029) =
        /// 55 and (int)(1080 * 0.161) = 173.
        /// </summary>
        private void SetVarsBasedOnResolution()
        {
            // StoreMenuPanel
            mStoreMenuPanel_Height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mStoreMenuPanel.Height);
            // The game's high-res helpers scale the sizes from the texture's own width and height.
            mStoreMenuPanel_Width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mStoreMenuPanel.Width);
            mStoreMenuPanel_PosX = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Width * TEXTURE_POSITION_X));
            mStoreMenuPanel_PosY = (int)(0.0f + (this.ArcadecraftGame.gScreenSize_Height * TEXTURE_POSITION_Y));

            // FESelector
            mFE_Selector_Height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mFE_Selector.Height);
            mFE_Selector_Width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mFE_Selector.Width);
        }

        /// <summary>
        /// Reloads this class's textures first, then lets each child screen respond, passing on
        /// whether textures are being swapped between the high and low sets.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadTexturesBasedOnResolution();
            mStoreMenu.VideoResolutionChanged(is_swapping_hi_low_res_textures);
            mCustomizeArcade.VideoResolutionChanged(is_swapping_hi_low_res_textures);
            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Loads the child screen content first and then the definitions. Returns false if the
        /// definitions file does not exist or the garbled copy cannot be written. Each step first
        /// reports its name through DisplayWhatsBeingLoaded.
        /// </summary>
        public bool LoadAllArcadeMachines(SceneInterface sceneinterface, Matrix worldmatrix)
        {
            this.ArcadecraftGame.DisplayWhatsBeingLoaded("Load Store Menu");
            mStoreMenu.LoadContent();
            this.ArcadecraftGame.DisplayWhatsBeingLoaded("Load Customizable Items");
            mCustomizeArcade.LoadContent();

            this.ArcadecraftGame.DisplayWhatsBeingLoaded("Parse Machine Files");
            // ParseDefinitions sets this from the file's first line. A plain-text result leads to
            // a garbled copy being written below.
            bool definitions_were_encrypted = false;
            bool success = ParseDefinitions(ref definitions_were_encrypted);

            if (success && !definitions_were_encrypted) // do encryption, but only if this is a non-encrypted load
            {

                // Shown on every successful plain-text load, as a reminder tied to the
                // IsNewGameDuringUpgrade check that Serialize uses when reading saves.
                MessageBox.Show("NOTE: when adding new machines, remember to update IsNewGameDuringUpgrade()!");


                // Writes the garbled form over the source copy of the file, not over the Content
                // copy that was just read.
                success = EncryptDefinitions();
            }

            return success;
        }
        #endregion StoreManager Methods. (End)

        // ********************************************
        #region ParseDefinitions Methods
        // *************************************        
        private bool ParseDefinitions(ref bool file_is_encrypted)
        {
            // Reads up to 105 tab-separated rows into the definition list, building one definition
            // per kept row and registering its audio. Returns false only when the file does not
            // exist. A malformed number throws from Convert, and nothing here catches it. The
            // file_is_encrypted flag picks one of two paths for each field: the plain path parses
            // readable text, and the garbled path applies the same GarbleScore or GarbleString
            // calls that EncryptDefinitions applies when writing.
            if (mArcadeMachineDefinitions != null)
                return true;

            // The capacity matches the 105-row cap of the loop below.
            mArcadeMachineDefinitions = new List<ArcadeMachineDefinition>(105); 

            // The problem is reported only on the console; the caller just sees false.
            if (!File.Exists(DEFINITIONS_FULL_PATH))
            {
                Console.WriteLine("{0} does not exist.", DEFINITIONS_FULL_PATH);
                return false;
            }

            // The using block disposes the reader even if a parse throws partway through, and any
            // rows added before the throw stay in the list.
            using (StreamReader sr = File.OpenText(DEFINITIONS_FULL_PATH))
            {
                string line = "";

                #region Determine encryption status
                // The first line is a header and is never parsed as a machine. A plain file's
                // header starts with "Release Year". The file EncryptDefinitions writes starts
                // with "ENCRYPTED", so it tests as garbled. On an empty file ReadLine returns
                // null, and StartsWith then throws.
                line = sr.ReadLine();
                if (line.StartsWith("Release Year"))
                    file_is_encrypted = false;
                else
                    file_is_encrypted = true;
                #endregion

                // Stops at 105 definitions or at the end of the file, whichever comes first.
                // Comment rows and rows dropped by the Include check do not count toward the 105.
                while (mArcadeMachineDefinitions.Count < 105)
                {
                    line = sr.ReadLine();

                    int field = 0;
                    if (line != null)
                    {
                        ArcadeMachineDefinition temp_definition = new ArcadeMachineDefinition();

                        // Every field is read by position, and field advances after each one. The
                        // plain and garbled layouts differ in that a plain row has an extra
                        // Include column just before the lock flag.
                        string[] fields = line.Split('\t');
                        // A row whose first cell is exactly "//" is skipped as a comment.
                        if (fields[field] == "//") // comment
                            continue;

                        #region Field 0.  Release year      Class variable: mReleaseYear
                        // The cell is parsed as an integer on both paths; only the garbled path
                        // then decodes it with GarbleScore.
                        temp_definition.mReleaseYear = Convert.ToInt32(fields[field]);
                        if (file_is_encrypted)
                        {
                            temp_definition.mReleaseYear = FirebaseEncryptionLib.Encryption.GarbleScore(temp_definition.mReleaseYear);
                        }
                        field++;
                        #endregion
                                                                                                                                                
                        #region Field 1.  Release month     Class variable: mReleaseMonth
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            temp_definition.mReleaseMonth = FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                        }
                        else
                        {
                            // A plain file holds the month as a name that must exactly match an
                            // entry of SimEngine.mSIM_Months. A name with no match yields -1,
                            // which the range check below turns into 1.
                            temp_definition.mReleaseMonth = ConvertStringToMonth(fields[field]);
                        }
                        // Any out-of-range month, including the -1 from an unknown name, falls
                        // back to January (1).
                        if ((temp_definition.mReleaseMonth < 1) || (temp_definition.mReleaseMonth > 12)) // January == 1, December == 12
                            temp_definition.mReleaseMonth = 1;

                        // The jostled month starts equal to the real month;
                        // JostleReleaseMonthsForAllMachines may later swap it with another
                        // machine's.
                        temp_definition.mReleaseMonth_Jostled = temp_definition.mReleaseMonth; // init to same
                        
                        field++;
                        #endregion

                        #region Field 2.  Life of machine     Class variable: mDefaulLifeOfMachine                        
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            temp_definition.mDefaulLifeOfMachine = FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                        }
                        else
                        {
                            // Dollar signs and thousands separators are removed before parsing, so
                            // a cell of "$1,200" parses as 1200.
                            fields[field] = fields[field].Replace("$", "");
                            fields[field] = fields[field].Replace(",", "");
                            temp_definition.mDefaulLifeOfMachine = Convert.ToInt32(fields[field]);
                        }
                        field++;
                        #endregion

                        #region Field 3.  Fake Game Title    Class variable: mFakeGameTitle
                        // Titles and company names stay text on both paths. The garbled path
                        // decodes them through GarbleString_FromIntToString. Both paths then trim
                        // them, so the titles used by the lookup methods carry no surrounding
                        // spaces.
                        temp_definition.mFakeGameTitle = fields[field];
                        if (file_is_encrypted)
                        {
                            temp_definition.mFakeGameTitle = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(temp_definition.mFakeGameTitle);
                        }
                        temp_definition.mFakeGameTitle = temp_definition.mFakeGameTitle.Trim();
                        field++;
                        #endregion

                        #region Field 4.  Fake Company Name Class variable:  mFakeCompanyName
                        temp_definition.mFakeCompanyName = fields[field];
                        if (file_is_encrypted)
                        {
                            temp_definition.mFakeCompanyName = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(temp_definition.mFakeCompanyName);
                        }
                        temp_definition.mFakeCompanyName = temp_definition.mFakeCompanyName.Trim();
                        field++;
                        #endregion

                        #region Field 5.  Genre             Class variable: mGenre
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            // On the garbled path, the decoded integer is cast directly to the
                            // enum.
                            temp_definition.mGenre = (ArcadeMachineDefinition.eGenres)FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                        }
                        else
                        {
                            bool is_valid_input = false;
                            // Looks the text up in Genres_Str by exact match, and the matching
                            // position becomes the enum value, so that array's order must follow
                            // eGenres. Text with no match falls back to the shooter genre.
                            for (int i = 0; i < (int)ArcadeMachineDefinition.eGenres.Count; i++)
                            {
                                if (fields[field] == ArcadeMachineDefinition.Genres_Str[i])
                                {
                                    temp_definition.mGenre = (ArcadeMachineDefinition.eGenres)i;
                                    is_valid_input = true;
                                    break;
                                }
                            }
                            if (is_valid_input == false)
                            {
                                temp_definition.mGenre = ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_SHOOTER;
                            }
                        }
                        field++;
                        #endregion

                        #region Field 6.  Control type      Class variable: mControlType
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            temp_definition.mControlType = (ArcadeMachineDefinition.eControlType)FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                        }
                        else
                        {
                            bool is_valid_input = false;
                            // Same lookup against ControlType_Str. Text with no match becomes the
                            // INVALID control type rather than a real one.
                            for (int i = 0; i < (int)ArcadeMachineDefinition.eControlType.Count; i++)
                            {
                                if (fields[field] == ArcadeMachineDefinition.ControlType_Str[i])
                                {
                                    temp_definition.mControlType = (ArcadeMachineDefinition.eControlType)i;
                                    is_valid_input = true;
                                    break;
                                }
                            }
                            if (is_valid_input == false)
                            {
                                temp_definition.mControlType = ArcadeMachineDefinition.eControlType.ARCADE_MACHINE_CONTROL_TYPE_INVALID;
                            }
                        }
                        field++;
                        #endregion

                        #region Field 7.  Display type      Class variable: mDisplayType
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            temp_definition.mDisplayType = (ArcadeMachineDefinition.eDisplayType)FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                        }
                        else
                        {
                            bool is_valid_input = false;
                            // Same lookup against DisplayType_Str, with a fallback to the INVALID
                            // display type.
                            for (int i = 0; i < (int)ArcadeMachineDefinition.eDisplayType.Count; i++)
                            {
                                if (fields[field] == ArcadeMachineDefinition.DisplayType_Str[i])
                                {
                                    temp_definition.mDisplayType = (ArcadeMachineDefinition.eDisplayType)i;
                                    is_valid_input = true;
                                    break;
                                }
                            }
                            if (is_valid_input == false)
                            {
                                temp_definition.mDisplayType = ArcadeMachineDefinition.eDisplayType.DISPLAY_TYPE__INVALID;
                            }
                        }
                        
                        field++;
                        #endregion

                        #region Field 8.  Default purchase price NEW        Class variable: mDefaultPurchasePriceNEW
                        if (file_is_encrypted)
                        {
                            // Decimals are parsed with the invariant culture on both paths, so "."
                            // is the decimal point whatever the machine's locale.
                            // EncryptDefinitions writes them with the same culture.
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                            temp_definition.mDefaultPurchasePriceNEW = (float)Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // For a plain cell of "$12,500.00", the two replacements leave
                            // "12500.00", which parses to 12500.
                            fields[field] = fields[field].Replace("$", "");
                            fields[field] = fields[field].Replace(",", "");
                            temp_definition.mDefaultPurchasePriceNEW = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        field++;
                        #endregion

                        #region Field 9.  Current purchase price        Class variable: mCurrentPurchasePrice
                        // No column feeds the current price. It starts at the new price and is
                        // later changed by depreciation, by Game_StartNew and by loaded saves.
                        temp_definition.mCurrentPurchasePrice = temp_definition.mDefaultPurchasePriceNEW;
                        #endregion

                        #region Field 10.  Default purchase price OLDEST        Class variable: mDefaultPurchasePriceOLDEST
                        if (file_is_encrypted)
                        {
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                            temp_definition.mDefaultPurchasePriceOLDEST = (float)Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            fields[field] = fields[field].Replace("$", "");
                            fields[field] = fields[field].Replace(",", "");
                            temp_definition.mDefaultPurchasePriceOLDEST = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                            
                        }
                        field++;
                        #endregion

                        #region Field 11.  Maximum peak popularity      Class variable: mMaximumPeakPopularity
                        if (file_is_encrypted)
                        {
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);                            
                            temp_definition.mMaximumPeakPopularity =(float) Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            temp_definition.mMaximumPeakPopularity = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        field++;
                        #endregion

                        #region Field 12.  Number of days machine will remain at peak popularity
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            // The garbled path multiplies the decoded value by 30, so a decoded 3
                            // becomes 90. EncryptDefinitions writes the plain value and then
                            // multiplies its in-memory copy by 30, so both load paths end with the
                            // same numbers.
                            temp_definition.mPeakPopularityDuration = FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                            temp_definition.mPeakPopularityDuration = (temp_definition.mPeakPopularityDuration * 30);
                        }
                        else
                        {
                            temp_definition.mPeakPopularityDuration = Convert.ToInt32(fields[field]);
                        }
                        field++;
                        #endregion

                        #region Field 13.  Number of days machine will fall back down to 0 popularity
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            // Same ×30 scaling as the peak duration above, and the same pairing
                            // with EncryptDefinitions.
                            temp_definition.mPeakPopularityTailoffDuration = FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                            temp_definition.mPeakPopularityTailoffDuration = temp_definition.mPeakPopularityTailoffDuration * 30;
                        }
                        else
                        {
                            temp_definition.mPeakPopularityTailoffDuration = Convert.ToInt32(fields[field]);
                        }
                        field++;
                        #endregion

                        #region Field 14.  Default price per play   Class variable: mDefaultPricePerPlay
                        if (file_is_encrypted)
                        {
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                            temp_definition.mDefaultPricePerPlay = (float)Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // For this column, only dollar signs are stripped before parsing.
                            fields[field] = fields[field].Replace("$", "");
                            temp_definition.mDefaultPricePerPlay = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        field++;
                        #endregion

                        #region Field 15.  Default difficulty   Class variable: mDefaultDifficulty
                        if (file_is_encrypted)
                        {
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                            temp_definition.mDefaultDifficulty = (float)Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            temp_definition.mDefaultDifficulty = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        field++;
                        #endregion

                        #region Field 16.  Monthly power fee        Class variable: mMonthlyPowerFee
                        if (file_is_encrypted)
                        {
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                            temp_definition.mMonthlyPowerFee = (float)Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            fields[field] = fields[field].Replace("$", "");
                            fields[field] = fields[field].Replace(",", "");
                            temp_definition.mMonthlyPowerFee = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        field++;
                        #endregion

                        #region Field 17.  Percent damage per month     Class variable: mPercentDamagePerMonth
                        if (file_is_encrypted)
                        {
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                            temp_definition.mPercentDamagePerMonth = (float)Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            temp_definition.mPercentDamagePerMonth = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        field++;
                        #endregion

                        #region Field 18.  Random percent of breakdown per month        Class variable: mRandomPercentOfBreakagePerMonth
                        if (file_is_encrypted)
                        {
                            string decrypted_as_string = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                            temp_definition.mRandomPercentOfBreakagePerMonth = (float)Convert.ToDecimal(decrypted_as_string, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            temp_definition.mRandomPercentOfBreakagePerMonth = (float)Convert.ToDecimal(fields[field], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        field++;
                        #endregion                        

                        #region Field 19.  Asset name       Class variable: mAssetName
                        // On the garbled path, the decoded cell replaces the raw text assigned
                        // here; trimming then applies to either result.
                        temp_definition.mAssetName = fields[field];
                        if (file_is_encrypted)
                        {
                            temp_definition.mAssetName = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                        }
                        temp_definition.mAssetName = temp_definition.mAssetName.Trim();
                        field++;
                        #endregion

                        #region Field 20.  Type             Class variable: mType
                        if (file_is_encrypted)
                        {
                            int encrypted_data = Convert.ToInt32(fields[field]);
                            temp_definition.mType = (ArcadeMachineDefinition.Types)FirebaseEncryptionLib.Encryption.GarbleScore(encrypted_data);
                        }
                        else
                        {
                            // The text must match an enum member name exactly. Anything else
                            // becomes a one-player stand-up machine.
                            if (fields[field] == "ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_POP_MACHINE")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_JUKEBOX")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_CHRISTMAS_TREE")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE;
                            else if (fields[field] == "ARCADE_MACHINE_TYPE_PINBALL_MACHINE")
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE;
                            else
                                temp_definition.mType = ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER;
                        }
                        field++;
                        #endregion

                        #region Field 21.  Grid spaces      Class variable: mGridSpaces
                        temp_definition.mGridSpaces = Convert.ToInt32(fields[field]);
                        if (file_is_encrypted)
                        {
                            temp_definition.mGridSpaces = FirebaseEncryptionLib.Encryption.GarbleScore(temp_definition.mGridSpaces);
                        }
                        field++;
                        #endregion

                        #region Field 22.  Flyer information   Class variable: mFlyerInformation
                        temp_definition.mFlyerInformation = "";
                        if (file_is_encrypted)
                        {
                            // The garbled cell decodes to the whole flyer text at once, newlines
                            // included, because EncryptDefinitions writes the already-joined
                            // string.
                            temp_definition.mFlyerInformation = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(fields[field]);
                        }
                        else
                        {
                            // A plain cell marks line breaks with the two characters backslash and
                            // n. Each piece has its non-breaking spaces turned into ordinary
                            // spaces and is followed by a real newline, so "Fast\nFun" becomes
                            // "Fast", newline, "Fun", newline.
                            string[] flyer_lines_to_load = fields[field].Split(new string[]{ "\\n", }, StringSplitOptions.None);
                         
                            for (int i = 0; i < flyer_lines_to_load.GetLength(0); i++)
                            {
                                if (flyer_lines_to_load[i].Contains("\u00A0"))
                                {
                                    flyer_lines_to_load[i] = flyer_lines_to_load[i].Replace("\u00A0", " ");
                                }

                                temp_definition.mFlyerInformation += flyer_lines_to_load[i];
                                temp_definition.mFlyerInformation += "\n";                                                                                                               
                            }
                        }
                        field++;
                        #endregion

                        #region Field 23.  Sequel             Class variable: mSequelCode
                        // An empty plain cell means no sequel and is stored as -1. On the garbled
                        // path, the number from the cell, which EncryptDefinitions wrote through
                        // GarbleScore with -1 included, is decoded by GarbleScore below.
                        if ((fields[field] == ""))
                        {
                            temp_definition.mSequelCode = -1;
                        }
                        else 
                        {
                            temp_definition.mSequelCode = Convert.ToInt32(fields[field]);
                        }
                        
                        if (file_is_encrypted)
                        {
                            temp_definition.mSequelCode = FirebaseEncryptionLib.Encryption.GarbleScore(temp_definition.mSequelCode);
                        }
                        field++;
                        #endregion

                        //***********************
                        #region Field 24.  Include in game directly        Class variable: mMachineIsLocked
                        if (file_is_encrypted)
                        {
                        }
                        else
                        {
                            // A plain row is dropped without being added unless this cell is
                            // exactly "Include". Only plain rows have this column, so on the
                            // garbled path field stays pointed at the lock flag.
                            if (fields[field] != "Include")        // this is for an automatic TXT file generator.  Be sure to keep it for now!                            
                                continue;
                            field++;
                        }
                        if (file_is_encrypted)
                        {
                            // Garbled rows hold the flag as written by StreamWriter.Write(bool),
                            // that is "True" or "False", which Convert.ToBoolean reads back.
                            temp_definition.mMachineIsLocked = Convert.ToBoolean(fields[field]);
                        }
                        else
                        {
                            // Plain rows need "TRUE" or "FALSE" in capitals; any other text locks
                            // the machine.
                            if (fields[field] == "TRUE")
                                temp_definition.mMachineIsLocked = true;
                            else if (fields[field] == "FALSE")
                                temp_definition.mMachineIsLocked = false;
                            else
                                temp_definition.mMachineIsLocked = true;
                        }

                        field++;
                        #endregion

                        //***********************
                        #region Field 25         
                        string performance_test = fields[field];
                        // The unlock string is optional. An empty cell is kept empty rather than
                        // passed to GarbleString, which matches EncryptDefinitions writing empty
                        // strings as they are.
                        if (file_is_encrypted)
                        {
                            if (performance_test != "")
                            {
                                performance_test = FirebaseEncryptionLib.Encryption.GarbleString_FromIntToString(performance_test);
                            }                            
                        }
                        performance_test = performance_test.Trim();
                        if (performance_test.Length > 0)
                        {
                            VerifyUniqueStringForUnlockingIsActuallyUnique(performance_test);
                        }
                        temp_definition.mUniqueStringForUnlocking = performance_test;
                        field++;
                        #endregion                        

                        #region Finishing
                        // Definitions are appended in file order, so a machine's store index is
                        // its position among the kept rows, and the audio manager is keyed by the
                        // trimmed title.
                        mArcadeMachineDefinitions.Add(temp_definition);

                        //Add this machine's audio clips
                        this.ArcadecraftGame.mcAudioManager.AddMachineAudioInfo(temp_definition.mFakeGameTitle);

                        temp_definition = null;
                        #endregion
                    }
                    else
                        break;
                }//while (mArcadeMachineDefinitions.Count < 105)
                sr.Close();
            }//(StreamReader sr = File.OpenText(DEFINITIONS_FULL_PATH))

            // Returns true even when no rows were kept.
            return true;
        } // ParseDefinitions

        /// <summary>
        /// Writes the in-memory definitions to the source-tree copy of definitions.txt in the
        /// garbled layout that ParseDefinitions reads: an "ENCRYPTED" header line, then one
        /// tab-separated line per definition. Returns false when the list is null or empty, or when
        /// the source copy does not exist; a write failure throws. The column order must stay in
        /// step with ParseDefinitions. The current price is not written, and neither is any Include
        /// column, so the lock flag directly follows the sequel.
        /// </summary>
        private bool EncryptDefinitions()
        {
            if ((mArcadeMachineDefinitions == null) || (mArcadeMachineDefinitions.Count == 0))
                return false;

            if (!File.Exists(DEFINITIONS_FULL_PATH_SOURCE))
            {
                Console.WriteLine("{0} does not exist.", DEFINITIONS_FULL_PATH_SOURCE);
                return false;
            }
            // Create truncates the existing file, so no bytes from the old contents remain.
            FileStream f = File.Open(DEFINITIONS_FULL_PATH_SOURCE, FileMode.Create);
            // Disposing the writer also closes the FileStream it wraps.
            using (StreamWriter sw = new StreamWriter(f))
            {
                string every_tab = "\t";
                // Lines end with a bare "\n", which ReadLine on the read side accepts.
                string every_eol = "\n";
                
                int int_input = 0;
                string string_input = "";

                // This header does not start with "Release Year", and that is what makes
                // ParseDefinitions treat the file as garbled on the next load.
                sw.Write("ENCRYPTED\n");
                {
                    int_input = 0;
                    string_input = "";

                    for (int i = 0; i < mArcadeMachineDefinitions.Count; i++)
                    {
                        #region Field 0.  Release year      Class variable: mReleaseYear
                        int_input = mArcadeMachineDefinitions[i].mReleaseYear;
                        // Integer columns go through GarbleScore, the same call ParseDefinitions
                        // applies when reading them back.
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 1.  Release month     Class variable: mReleaseMonth
                        int_input = mArcadeMachineDefinitions[i].mReleaseMonth;
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 2.  Life of machine     Class variable: mDefaulLifeOfMachine
                        int_input = mArcadeMachineDefinitions[i].mDefaulLifeOfMachine;
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 3.  Fake Game Title    Class variable: mFakeGameTitle
                        string_input = mArcadeMachineDefinitions[i].mFakeGameTitle;
                        // Text columns go through GarbleString_FromStringToInt, which pairs with
                        // GarbleString_FromIntToString on the read side.
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 4.  Fake Company Name Class variable:  mFakeCompanyName
                        string_input = mArcadeMachineDefinitions[i].mFakeCompanyName;
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 5.  Genre             Class variable: mGenre
                        // Enums are written as their integer values, and ParseDefinitions casts
                        // the decoded integer straight back. Reordering an enum therefore changes
                        // what an existing garbled file means.
                        string_input = ((int)(mArcadeMachineDefinitions[i].mGenre)).ToString();
                        int_input = Convert.ToInt32(string_input);
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 6.  Control type      Class variable: mControlType
                        string_input = ((int)(mArcadeMachineDefinitions[i].mControlType)).ToString();
                        int_input = Convert.ToInt32(string_input);
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);                        
                        #endregion

                        #region Field 7.  Display type      Class variable: mDisplayType
                        string_input = ((int)(mArcadeMachineDefinitions[i].mDisplayType)).ToString();
                        int_input = Convert.ToInt32(string_input);
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 8.  Default purchase price NEW.   Class variable: mDefaultPurchasePriceNEW
                        // Floats are written with the invariant culture so that the
                        // invariant-culture decimal parse in ParseDefinitions reads them back with
                        // "." as the point.
                        string_input = mArcadeMachineDefinitions[i].mDefaultPurchasePriceNEW.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        string_input =  FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 9.  Default purchase price OLDEST.Class variable: mDefaultPurchasePriceOLDEST
                        string_input = mArcadeMachineDefinitions[i].mDefaultPurchasePriceOLDEST.ToString(System.Globalization.CultureInfo.InvariantCulture);                                               
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 10.  Maximum peak popularity  Class variable: mMaximumPeakPopularity
                        string_input = (mArcadeMachineDefinitions[i].mMaximumPeakPopularity).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 11.  Number of days machine will remain at peak popularity
                        int_input = mArcadeMachineDefinitions[i].mPeakPopularityDuration;
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        // After writing, the in-memory value is multiplied by 30 to match what a
                        // garbled load produces. A plain value of 3 is written as is and becomes
                        // 90 in memory.
                        mArcadeMachineDefinitions[i].mPeakPopularityDuration = (mArcadeMachineDefinitions[i].mPeakPopularityDuration * 30);
                        #endregion

                        #region Field 12.  Number of days machine will fall back down to 0 popularity    
                        int_input = mArcadeMachineDefinitions[i].mPeakPopularityTailoffDuration;
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        // Same ×30 adjustment as the peak duration, for the same reason.
                        mArcadeMachineDefinitions[i].mPeakPopularityTailoffDuration = (mArcadeMachineDefinitions[i].mPeakPopularityTailoffDuration * 30);                        
                        #endregion

                        #region Field 13.  Default price per play   Class variable: mDefaultPricePerPlay
                        string_input = mArcadeMachineDefinitions[i].mDefaultPricePerPlay.ToString(System.Globalization.CultureInfo.InvariantCulture);                                                
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 14.  Default difficulty       Class variable: mDefaultDifficulty
                        string_input = mArcadeMachineDefinitions[i].mDefaultDifficulty.ToString(System.Globalization.CultureInfo.InvariantCulture);                                                
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 15.  Monthly power fee        Class variable: mMonthlyPowerFee
                        string_input = mArcadeMachineDefinitions[i].mMonthlyPowerFee.ToString(System.Globalization.CultureInfo.InvariantCulture);                                               
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 16.  Percent damage per month Class variable: mPercentDamagePerMonth
                        string_input = mArcadeMachineDefinitions[i].mPercentDamagePerMonth.ToString(System.Globalization.CultureInfo.InvariantCulture);                                                
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 17.  Random percent of breakdown per month  Class variable: mRandomPercentOfBreakagePerMonth
                        string_input = mArcadeMachineDefinitions[i].mRandomPercentOfBreakagePerMonth.ToString(System.Globalization.CultureInfo.InvariantCulture);                                                
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 18.  Asset name       Class variable: mAssetName
                        string_input = mArcadeMachineDefinitions[i].mAssetName;
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 19.  Type             Class variable: mType
                        string_input = ((int)(mArcadeMachineDefinitions[i].mType)).ToString();
                        int_input = Convert.ToInt32(string_input);
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);                        
                        #endregion

                        #region Field 20.  Grid spaces      Class variable: mGridSpaces
                        int_input = mArcadeMachineDefinitions[i].mGridSpaces;
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 21.  Flyer information Class variable: mFlyerInformation
                        // The loaded flyer string already holds real newlines, and the whole
                        // string goes through GarbleString at once.
                        string_input = mArcadeMachineDefinitions[i].mFlyerInformation;
                        string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 22.  Sequel             Class variable: mSequelCode
                        int_input = (mArcadeMachineDefinitions[i].mSequelCode);
                        int_input = FirebaseEncryptionLib.Encryption.GarbleScore(int_input);
                        sw.Write(int_input);
                        sw.Write(every_tab);
                        #endregion

                        //***********************
                        #region Field 23.  Include in game directly        Class variable: mMachineIsLocked
                        sw.Write(mArcadeMachineDefinitions[i].mMachineIsLocked);
                        sw.Write(every_tab);
                        #endregion

                        #region Field 24.  Info unique to the machine that I can check to verify unique guarantees
                        string_input = mArcadeMachineDefinitions[i].mUniqueStringForUnlocking;
                        // An empty unlock string is written empty, which matches the read side
                        // skipping GarbleString for an empty cell.
                        if (string_input != "")
                        {
                            string_input = FirebaseEncryptionLib.Encryption.GarbleString_FromStringToInt(string_input);
                        }
                        sw.Write(string_input);
                        sw.Write(every_tab);
                        #endregion

                        // Each row also ends with a tab before the newline, so splitting a row
                        // yields one extra empty cell after the last field.
                        sw.Write(every_eol);
                    }

                }
                sw.Close();
            }
            return true;
        } // EncryptDefinitions

        /// <summary>
        /// Returns the 1-based month whose name exactly matches month_str, using a case-sensitive
        /// first match in SimEngine.mSIM_Months, or -1 when none matches. For example, the third
        /// entry yields 3.
        /// </summary>
        private int ConvertStringToMonth(string month_str)
        {
            for (int i = 1; i <= 12; i++)
            {
                if (month_str == (SimEngine.mSIM_Months[i - 1]))
                {
                    return i;
                }
            }
            
            return -1;
        }

        private void VerifyUniqueStringForUnlockingIsActuallyUnique(string unique_string)
        {
            for (int p = 0; p < mArcadeMachineDefinitions.Count; p++)
            {
                if (mArcadeMachineDefinitions[p].mUniqueStringForUnlocking == unique_string)
                {
                }
            }
        }

        #endregion Definition Methods. (End)

        // ********************************************************************
        #region Store and Customize Methods
        // ********************************************************************
        public void UnloadContent()
        {
            // Each texture is disposed and then nulled, so a repeated call skips it; the child
            // screens unload their own content.
            if (mStoreMenuPanel != null){ mStoreMenuPanel.Dispose();  mStoreMenuPanel = null; }
            if (mFE_Selector != null) { mFE_Selector.Dispose(); mFE_Selector = null; }

            mStoreMenu.UnloadContent();            
            mCustomizeArcade.UnloadContent();
        }

        /// <summary>
        /// Advances the selector pulse and then both child screens, once per frame.
        /// </summary>
        public void Update(GameTime game_time)
        {
            UpdateFESelectorTransparency(game_time);

            mStoreMenu.Update(game_time);
            mCustomizeArcade.Update(game_time);
        }

        /// <summary>
        /// Pulses the selector alpha between 60 and 180 while no dialog or overlay is open, and
        /// holds it at 60 while one is.
        /// </summary>
        public void UpdateFESelectorTransparency(GameTime game_time)
        {
            if (this.ArcadecraftGame.IsConfirmationDialogEnabled()
                || this.ArcadecraftGame.IsMessageDialogEnabled()
                || this.ArcadecraftGame.IsBookKeeperDialogEnabled()
                || this.ArcadecraftGame.IsSummaryScreenEnabled()
                || this.ArcadecraftGame.IsArcadeRoomInfoEnabled()
                || this.ArcadecraftGame.IsCustomizeArcadeItemSelectionActive())
            {
                // Holding the minimum keeps the selector faint while another window has focus. The
                // next free frame resumes the pulse from 60.
                mFESelectorTransparency = MIN_FE_SELECTOR_TRANSPARENCY;
            }
            else
            {
                // Adds the frame-based step for the current speed. When a step pushes the value
                // past either limit, it is clamped there and the speed's sign flips, so the alpha
                // bounces back and forth between 60 and 180.
                mFESelectorTransparency += this.ArcadecraftGame.GetFrameBasedTimer(game_time, mFE_SELECTOR_TRANSPARENCY_SPEED);
                if (mFESelectorTransparency > MAX_FE_SELECTOR_TRANSPARENCY)
                {
                    mFESelectorTransparency = MAX_FE_SELECTOR_TRANSPARENCY;
                    mFE_SELECTOR_TRANSPARENCY_SPEED = -mFE_SELECTOR_TRANSPARENCY_SPEED;
                }
                else if (mFESelectorTransparency < MIN_FE_SELECTOR_TRANSPARENCY)
                {
                    mFESelectorTransparency = MIN_FE_SELECTOR_TRANSPARENCY;
                    mFE_SELECTOR_TRANSPARENCY_SPEED = -mFE_SELECTOR_TRANSPARENCY_SPEED;
                }
            }
        }
        // ******************************************
        #region DEFINITIONS Access Methods
        // *****************************************


        public int GetNumArcadeMachinesAvailableInStore()
        {
            // Throws if called before ParseDefinitions has created the list.
            return mArcadeMachineDefinitions.Count;
        }

        /// <summary>
        /// An out-of-range index returns an empty string rather than throwing. The other
        /// index-based members below follow the same pattern, with 0, null or no change.
        /// </summary>
        public string GetFakeGameTitle_InStore(int index)
        {
            if ((index >= 0) && (index < mArcadeMachineDefinitions.Count))
            {
                return mArcadeMachineDefinitions[index].mFakeGameTitle;
            }
            return "";
        }

        public string GetUniqueStringForUnlocking_InStore(int index)
        {
            if ((index >= 0) && (index < mArcadeMachineDefinitions.Count))
            {
                return mArcadeMachineDefinitions[index].mUniqueStringForUnlocking;
            }
            return "";
        }

        /// <summary>
        /// Returns the raw new price from the file, unaffected by depreciation.
        /// </summary>
        public float GetDefaultPurchasePriceNEW_FIXED(int index)
        {
            if ((index >= 0) && (index < mArcadeMachineDefinitions.Count))
            {
                return mArcadeMachineDefinitions[index].mDefaultPurchasePriceNEW;
            }
            return 0.0f;
        }
        public float GetDefaultPurchasePriceOLDEST_FIXED(int index)
        {
            if ((index >= 0) && (index < mArcadeMachineDefinitions.Count))
            {
                return mArcadeMachineDefinitions[index].mDefaultPurchasePriceOLDEST;
            }
            return 0.0f;
        }

        /// <summary>
        /// Stores the price as given; GetCurrentPurchasePrice applies rounding only on the way out.
        /// </summary>
        public void SetCurrentPurchasePrice(int index, float price)
        {
            if ((index >= 0) && (index < mArcadeMachineDefinitions.Count))
            {
                mArcadeMachineDefinitions[index].mCurrentPurchasePrice = price;
            }
        }

        /// <summary>
        /// Returns the stored price rounded up to a multiple of 250, or 0 for a bad index. For
        /// example, a stored 4,100 is returned as 4,250.
        /// </summary>
        public float GetCurrentPurchasePrice(int store_definition_index)
        {
            if ((store_definition_index >= 0) && (store_definition_index < mArcadeMachineDefinitions.Count))
            {
                float current_price = mArcadeMachineDefinitions[store_definition_index].mCurrentPurchasePrice;

                //Round up to the nearest....
                float temp = GetCurrentPurchasePrice_RoundedUpTo250(current_price);
                return temp;
            } 
            else
            {
             return 0.0f;   
            }
        }

        /// <summary>
        /// Returns the shared definition object, so changes made through it show up in the store
        /// list.
        /// </summary>
        public ArcadeMachineDefinition GetArcadeMachine_FromStoreIndex(int index)
        {
            if ((index >= 0) && (index < mArcadeMachineDefinitions.Count))
            {
                return mArcadeMachineDefinitions[index];
            }
            return null;
        }

        /// <summary>
        /// Finds the first definition whose title exactly matches game_title (case-sensitive) and
        /// returns null when none matches. Null entries are passed over.
        /// </summary>
        public ArcadeMachineDefinition GetArcadeMachineDefinition_FromGameTitle(string game_title)
        {
            ArcadeMachineDefinition result = null;
            for (int i = 0; i < mArcadeMachineDefinitions.Count; i++)
            {
                if (mArcadeMachineDefinitions[i] != null)
                {
                    if (mArcadeMachineDefinitions[i].mFakeGameTitle == game_title)
                    {
                        result = mArcadeMachineDefinitions[i];
                        break;
                    }
                }
                
            }
            return result;
        }

        /// <summary>
        /// Same search as above, but returns the store index, or -1 when no title matches.
        /// </summary>
        public int GetArcadeMachineStoreIndex_FromGameTitle(string game_title)
        {
            int result = -1;
            for (int i = 0; i < mArcadeMachineDefinitions.Count; i++)
            {
                if (mArcadeMachineDefinitions[i] != null)
                {
                    if (mArcadeMachineDefinitions[i].mFakeGameTitle == game_title)
                    {
                        result = i;
                        break;
                    }
                }

            }
            return result;
        }

        

        /// <summary>
        /// Rounds a price up to the next multiple of 250 by peeling off whole thousands and
        /// rounding the remainder. For 2,340, the loop removes two thousands (2,000 kept, 340
        /// left), and 340 is above 250, so it becomes 500, giving 2,500. An exact 3,000 stays 3,000
        /// because its remainder is 0, and a zero or negative price gives 0.
        /// </summary>
        private float GetCurrentPurchasePrice_RoundedUpTo250(float current_purchase_price)
        {
            float temp = current_purchase_price;
            float thousand_result = 0.0f;

            // The test is > 999 rather than >= 1000. A remainder between 999 and 1000 is therefore
            // also removed as a thousand, leaving a negative remainder that rounds to 0, so 999.5
            // becomes 1,000.
            while (temp > 999.0f)
            {
                thousand_result += 1000.0f;
                temp -= 1000.0f;
            }

            if (temp > 750.0f)
                temp = 1000.0f;
            else if (temp > 500.0f)
                temp = 750.0f;
            else if (temp > 250.0f)
                temp = 500.0f;
            else if (temp > 0.0f)
                temp = 250;
            else 
                temp = 0;

            current_purchase_price = thousand_result + temp;

            return current_purchase_price;
        }

        #endregion DEFINITIONS Access Methods.  (End)

        #region Game/UI Methods
        /// <summary>
        /// Resets every machine's current price to its new price and then starts both child
        /// screens. The existing definitions are reused, not reparsed.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);


            // NOTE: The current purchase price is kept stored. The oldest price is used when the machine is depreciated.
            for (int i = 0; i < mArcadeMachineDefinitions.Count; i++)
            {
                // Any price left from earlier play is discarded here, so depreciation starts again
                // from the new price.
                mArcadeMachineDefinitions[i].mCurrentPurchasePrice = mArcadeMachineDefinitions[i].mDefaultPurchasePriceNEW;
            }

           

            mStoreMenu.Game_StartNew(game_time);
            mCustomizeArcade.Game_StartNew(game_time);
        }

        /// <summary>
        /// Leaves current prices untouched, so whatever Serialize or earlier play put in them is
        /// kept.
        /// </summary>
        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);            

            mStoreMenu.GameResume(game_time);
            mCustomizeArcade.GameResume(game_time);
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
        }  

        /// <summary>
        /// This member and the ones that follow mostly forward to a child screen without adding
        /// logic.
        /// </summary>
        public void ToggleStoreMenu()
        {
            mStoreMenu.Toggle();
        }

        public bool IsStoreMenuEnabled()
        {
            return mStoreMenu.IsEnabled();
        }

        public bool IsManufacturersListActive()
        {
            return mStoreMenu.IsManufacturersListActive();
        }

        public bool IsManufacturersGamesActive()
        {
            return mStoreMenu.IsManufacturersGamesActive();
        }

        public void ToggleCustomizeArcade(GameTime game_time)
        {
            mCustomizeArcade.Toggle(game_time);
        }

        public bool IsCustomizeArcadeEnabled()
        {
            return mCustomizeArcade.IsEnabled();
        }

        public bool IsCustomizeArcadeMenuSelectionActive()
        {
            return mCustomizeArcade.IsCustomizeArcadeMenuSelectionActive();
        }

        public bool IsCustomizeArcadeItemSelectionActive()
        {
            return mCustomizeArcade.IsCustomizeArcadeItemSelectionActive();
        }

        public bool DoesTheCurrentManufacturerHaveAnyAvailableMachines()
        {
            return mStoreMenu.DoesTheCurrentManufacturerHaveAnyAvailableMachines();
        }

        /// <summary>
        /// Draws the shared panel and a header only while the store or customize screen is on. The
        /// header is chosen in this order: manufacturers list, the selected manufacturer's name,
        /// customize, and otherwise STORE. Both child screens are asked to draw on every call
        /// regardless, so each decides for itself whether to show anything.
        /// </summary>
        public void DrawText(SpriteBatch sprite_batch)
        {
            if (IsStoreMenuEnabled() || IsCustomizeArcadeEnabled())
            {
                DisplayStoreMenuPanelBackground(sprite_batch);

                if (IsManufacturersListActive())
                {
                    DrawStoreHeader(sprite_batch, "MANUFACTURERS");
                }
                else if (IsManufacturersGamesActive())
                {
                    // The header shows whatever name the store menu reports as currently selected.
                    string manufacturer_name = mStoreMenu.GetCurrentManufacturerSelected();
                    DrawStoreHeader(sprite_batch, manufacturer_name);
                }
                else if (this.ArcadecraftGame.IsCustomizeArcadeEnabled())
                {
                    DrawStoreHeader(sprite_batch, "CUSTOMIZE");
                }
                else
                {
                    DrawStoreHeader(sprite_batch, "STORE");
                }
            }   
            
                        
            mStoreMenu.DrawText(sprite_batch);
            mCustomizeArcade.DrawText(sprite_batch);            
        }

        /// <summary>
        /// Places the header a fixed fraction into the panel. With the panel at x 55 and 800 pixels
        /// wide, x is (int)(55 + 800 * 0.03) = 79.
        /// </summary>
        private void DrawStoreHeader(SpriteBatch sprite_batch, string text)
        {
            SpriteFont header_font = this.ArcadecraftGame.mcFont_22;
            //Grab the X and Y pos for the top banner
            int x_pos = (int)(mStoreMenuPanel_PosX + ((float)mStoreMenuPanel_Width * STORE_MENU_HEADER_X));
            int y_pos = (int)(mStoreMenuPanel_PosY + ((float)mStoreMenuPanel_Height * STORE_MENU_HEADER_Y));
            this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, header_font, text, new Vector2(x_pos, y_pos), Color.White);
        }
        
        /// <summary>
        /// Draws the selector at the given spot with the pulsing alpha from
        /// UpdateFESelectorTransparency. The positions are truncated to whole pixels.
        /// </summary>
        public void DrawFESelector(SpriteBatch sprite_batch, float x_pos, float y_pos)
        {
            Color color = Color.White;
            // Only the alpha byte varies, and the cast truncates, so an alpha of 179.9 draws as
            // 179.
            color.A = (byte)mFESelectorTransparency;
            sprite_batch.Draw(mFE_Selector, new Rectangle((int)x_pos, (int)y_pos, mFE_Selector_Width, mFE_Selector_Height), null, color);
        }
        
        public void DisplayStoreMenuPanelBackground(SpriteBatch sprite_batch)
        {
            // The texture is stretched to the rectangle that SetVarsBasedOnResolution computed.
            sprite_batch.Draw(mStoreMenuPanel, new Rectangle(mStoreMenuPanel_PosX, mStoreMenuPanel_PosY, mStoreMenuPanel_Width, mStoreMenuPanel_Height), null, Color.White);
        }

        /// <summary>
        /// Reports the scaled panel size through the ref parameters. Both values are 0 until the
        /// textures have been loaded.
        /// </summary>
        public void GetStoreMenuPanelDimensions(ref int width, ref int height)
        {
            width = mStoreMenuPanel_Width;
            height = mStoreMenuPanel_Height;
        }
        
        public bool AreThereNewMachinesInTheStore(ref string manufacturer_name_with_new_game)
        {
            return mStoreMenu.AreThereNewMachinesInTheStore(ref manufacturer_name_with_new_game);
        }

        public void UnmarkAllNewMachinesInStore()
        {
            mStoreMenu.UnmarkAllNewMachinesInStore();
        }

        /// <summary>
        /// Applies one step of CALCULATION_GetAdjustedPurchaseCostForMachine to every machine, so
        /// each call lowers prices by one more step. How often callers invoke it sets how fast
        /// prices fall.
        /// </summary>
        public void AdjustAllMachinesPurchaseCost()
        {
            for (int i = 0; i < mArcadeMachineDefinitions.Count; i++)
            {
                if (mArcadeMachineDefinitions[i] != null)
                {
                    // Each result replaces the stored price, so the next call depreciates from
                    // there.
                    mArcadeMachineDefinitions[i].mCurrentPurchasePrice = CALCULATION_GetAdjustedPurchaseCostForMachine(mArcadeMachineDefinitions[i]);                    
                }
            }
        }

        /// <summary>
        /// Returns the machine's price after one step of straight-line depreciation from its new
        /// price toward its oldest price. Machines that are locked, or were previously locked, keep
        /// their current price. With a new price of 5,000, an oldest price of 2,000 and a 24-month
        /// life, each step subtracts (int)(3000 / 24 + 0.5) = 125 until the price would drop below
        /// 2,000, where it is clamped.
        /// </summary>
        public float CALCULATION_GetAdjustedPurchaseCostForMachine(ArcadeMachineDefinition machine_definition)
        {
            if (machine_definition == null)
                return 0f;

            float new_purchase_cost = machine_definition.mCurrentPurchasePrice;

            if (machine_definition.mMachineIsLocked || machine_definition.mMachineWasPreviouslyLocked)
            {
                return new_purchase_cost;
            }

            float cost_new = machine_definition.mDefaultPurchasePriceNEW;
            
            float cost_oldest = machine_definition.mDefaultPurchasePriceOLDEST;                        

            // The game computes the remaining life from the jostled month, so a shuffled release
            // date shifts when depreciation starts. Below zero, the price jumps straight to the
            // oldest price. At or above the full life, the price is returned unchanged.
            int remaining_life_in_months = this.ArcadecraftGame.GetLifeRemainingOnMachineInStore_InMonths(machine_definition.mReleaseYear, machine_definition.mReleaseMonth_Jostled, machine_definition.mDefaulLifeOfMachine);
            if (remaining_life_in_months < 0)
            {
                //fully depreciated
                new_purchase_cost = machine_definition.mDefaultPurchasePriceOLDEST;
            }
            else if (remaining_life_in_months < machine_definition.mDefaulLifeOfMachine)
            {
                //not fully depreciated, still new
                float difference = (cost_new - cost_oldest);
                float depreciation_amount = difference / machine_definition.mDefaulLifeOfMachine;

                // For positive steps, adding 0.5 and truncating rounds to the nearest whole
                // amount, so 125.5 becomes 126.
                new_purchase_cost -= (int)(depreciation_amount + 0.5f);
                // The clamp keeps repeated steps from going below the oldest price.
                if (new_purchase_cost < machine_definition.mDefaultPurchasePriceOLDEST)
                {
                    new_purchase_cost = machine_definition.mDefaultPurchasePriceOLDEST;
                }               
            }

            return new_purchase_cost;
        }
        #endregion Game/UI Methods. (End)







        #region FUNCTION TO PASS OFF TO CustomizeArcade.cs
        public bool BuyCustomizedItemConfirmed(GameTime game_time)
        {
            return mCustomizeArcade.BuyCustomizedItemConfirmed(game_time);
        }

        public CustomizeArcade.eCustomizeOptions GetCurrentCustomizeOption()
        {
            return mCustomizeArcade.mCurrentCustomize_Option;
        }

        public void DisableAllCustomizedItems()
        {
            // This call always passes true for the unset-texture-only flag.
            bool unset_texture_only = true;
            
            mCustomizeArcade.DisableAllCustomizedItems(unset_texture_only);
        }

        public void DisableAndResetAllCustomizedItems_ExceptSeasonal()
        {
            mCustomizeArcade.DisableAndResetAllCustomizedItems_ExceptSeasonal();
        }

        public void UnloadAllCustomizedContentManagers()
        {
            mCustomizeArcade.UnloadAllCustomizedContentManagers();
        }

        public void EnableAllCustomizedItemsOwned(GameTime game_time, bool from_a_load_game)
        {
            mCustomizeArcade.EnableAllCustomizedItemsOwned(game_time, from_a_load_game);
        }

        public bool EnableCustomizedItem_NEON_IfOwned(GameTime game_time, bool from_a_load_game)
        {
            bool result = false;
            result = mCustomizeArcade.EnableCustomizedItem_NEON_IfOwned(game_time, from_a_load_game);
            return result;
        }

        public void DisableCustomizeMenu(GameTime game_time)
        {
            mCustomizeArcade.Disable(game_time);
        }


        #region Store and customize pass-through
        public void ClearAnd_PopulateManufacturersList()
        {
            mStoreMenu.ClearAnd_PopulateManufacturersList();
        }

        public bool IsPopularityIncreaseTimerEnabledFor_Floors()
        {
            return mCustomizeArcade.IsPopularityIncreaseTimerEnabledFor_Floors();
        }
        public bool IsPopularityIncreaseTimerEnabledFor_Graphics()
        {
            return mCustomizeArcade.IsPopularityIncreaseTimerEnabledFor_Graphics();
        }
        public bool IsPopularityIncreaseTimerEnabledFor_Neon()
        {
            return mCustomizeArcade.IsPopularityIncreaseTimerEnabledFor_Neon();
        }
        public bool IsPopularityIncreaseTimerEnabledFor_Pillars()
        {
            return mCustomizeArcade.IsPopularityIncreaseTimerEnabledFor_Pillars();
        }
        public bool IsPopularityIncreaseTimerEnabledFor_Walls()
        {
            return mCustomizeArcade.IsPopularityIncreaseTimerEnabledFor_Walls();
        }

        


        public TimeSpan GetPopularityIncreaseTimerFor_Floors()
        {
            return mCustomizeArcade.GetPopularityIncreaseTimerFor_Floors();
        }
        public TimeSpan GetPopularityIncreaseTimerFor_Graphics()
        {
            return mCustomizeArcade.GetPopularityIncreaseTimerFor_Graphics();
        }        
        public TimeSpan GetPopularityIncreaseTimerFor_Neon()
        {
            return mCustomizeArcade.GetPopularityIncreaseTimerFor_Neon();
        }
        public TimeSpan GetPopularityIncreaseTimerFor_Pillars()
        {
            return mCustomizeArcade.GetPopularityIncreaseTimerFor_Pillars();
        }
        public TimeSpan GetPopularityIncreaseTimerFor_Walls()
        {
            return mCustomizeArcade.GetPopularityIncreaseTimerFor_Walls();
        }

        public bool DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(GameTime game_time, ArcadeMachineDefinition machine_definition, float purchase_price, ref int height, ref int width, ref float rotation, ref float cost_of_machine)
        {
            return mStoreMenu.DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(game_time, machine_definition, purchase_price, ref height, ref width, ref rotation, ref cost_of_machine);
        }

        public void Salesman_LoadMachineFlyer(ArcadeMachineDefinition machine_definition)
        {
            mStoreMenu.Salesman_LoadMachineFlyer(machine_definition);
        }
        public void Salesman_UnloadMachineFlyer()
        {
            mStoreMenu.Salesman_UnloadMachineFlyer();
        }
        public void Salesman_DrawMachineFlyer(SpriteBatch sprite_batch)
        {
            mStoreMenu.Salesman_DrawMachineFlyer(sprite_batch);
        }
        public void DrawFlyerBackground(SpriteBatch sprite_batch, ref int background_x_pos, ref int background_y_pos, ref int background_height, ref int background_width)
        {
            mStoreMenu.DrawFlyerBackground(sprite_batch, ref background_x_pos, ref background_y_pos, ref background_height, ref background_width);
        }

        public void DEBUG_PreloadAllFlyers()
        {
            mStoreMenu.DEBUG_PreloadAllFlyers();
        }

        
        public bool DoesUserOwnAtLeastOneOfEachCustomizedItem()
        {
            bool do_they = mCustomizeArcade.DoesUserOwnAtLeastOneOfEachCustomizedItem();            
            return do_they;
        }

        /// <summary>
        /// Shuffles release months within each year. A machine's jostled month is swapped with that
        /// of another machine from the same year that sits on a randomly drawn month, and the real
        /// release months are never changed. All jostled months are reset first, so repeated calls
        /// start from the file's dates rather than compounding earlier shuffles.
        /// </summary>
        public void JostleReleaseMonthsForAllMachines()
        {
            //Reset all to Jostled to original release month
            for(int indexA=0; indexA < mArcadeMachineDefinitions.Count; indexA++)
            {
                mArcadeMachineDefinitions[indexA].mReleaseMonth_Jostled = mArcadeMachineDefinitions[indexA].mReleaseMonth;
            }

            _DoSanityCheckForReleaseMonths();

            //Shuffle/Jostle all of the months around except for the first one
            for (int indexA = 0; indexA < mArcadeMachineDefinitions.Count; indexA++)
            {
                // Pop machines, jukeboxes and locked machines do not start a swap of their own.
                if ((mArcadeMachineDefinitions[indexA].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE)                    
                  || (mArcadeMachineDefinitions[indexA].mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                  || (mArcadeMachineDefinitions[indexA].mMachineIsLocked == true))
                {
                    continue;
                }

                // A machine released in January 1980 stays put. For other 1980 machines the random
                // month starts at 2, so no 1980 machine moves itself into January.
                if ((mArcadeMachineDefinitions[indexA].mReleaseYear == 1980) && (mArcadeMachineDefinitions[indexA].mReleaseMonth == 1))
                {
                    continue;
                }

                #region Initial Variables Setup
                // The month given away is the machine's current jostled month, which an earlier
                // swap in this pass may already have changed.
                int year_0 = mArcadeMachineDefinitions[indexA].mReleaseYear;
                int month_0 = mArcadeMachineDefinitions[indexA].mReleaseMonth_Jostled;
                int month_start = 1;
                if (year_0 == 1980)
                    month_start = 2;
                #endregion

                int month_1 = RNG.GetRandomInt(month_start, 12);
                
                #region Swap with the game at the target date
                // If the draw lands on the current month, or on a month with no other machine from
                // that year, this machine is unchanged for this pass.
                if (month_1 == month_0)
                {
                    continue;
                }

                // Searches by jostled month, so it finds whichever machine holds that month after
                // earlier swaps.
                int index_b = _GetGameInSpecificDate(indexA, year_0, month_1);
                if (index_b == -1)
                {
                    continue;
                }
                #endregion

                // The two months are exchanged, so the number of machines per month within a year
                // stays the same. A machine moved earlier can be moved again when its partner's
                // turn comes.
                mArcadeMachineDefinitions[indexA].mReleaseMonth_Jostled = month_1;
                mArcadeMachineDefinitions[index_b].mReleaseMonth_Jostled = month_0;                
                
            }

            _DoSanityCheckForReleaseMonths();

        }

        /// <summary>
        /// Returns the first machine other than index_to_ignore whose year and jostled month both
        /// match, or -1 if none does. It does not filter by type or lock state.
        /// </summary>
        private int _GetGameInSpecificDate(int index_to_ignore, int year, int month)
        {
            for (int i = 0; i < mArcadeMachineDefinitions.Count; i++)
            {
                if ((i != index_to_ignore) && (mArcadeMachineDefinitions[i].mReleaseYear == year) && (mArcadeMachineDefinitions[i].mReleaseMonth_Jostled == month))
                {
                    return i;
                }
            }

            return -1;
        }

        private void _DoSanityCheckForReleaseMonths()
        {
        }
        #endregion
        #endregion FUNCTION TO PASS OFF TO CustomizeArcade.cs










        //***********************************
        // SERIALIZATION
        //***********************************
        public bool Serialize(GameTime game_time, BinaryReader reader, BinaryWriter writer, string version_number)
        {
            // Saves or loads this class's per-machine state in one method: a non-null writer means
            // save, and otherwise the reader is used. The layout is the tag "STORE_MANAGER", a
            // count, and then for each machine a float current price and a bool previously-locked
            // flag, so reads must follow the same order. Any exception or a mismatched tag makes
            // the result false, and the child screens are then not serialized.
            bool success = false;
            // The tag is written first and checked on load, so reading a stream positioned at some
            // other block fails instead of misreading prices.
            string uniqueify = "STORE_MANAGER";
            try
            {
                if (writer != null)  //writing
                {
                    writer.Write(uniqueify);

                    int count = mArcadeMachineDefinitions.Count;
                    writer.Write(count);

                    for (int i = 0; i < count; i++)
                    {
                        if (mArcadeMachineDefinitions[i] != null)
                        {                            
                            writer.Write(mArcadeMachineDefinitions[i].mCurrentPurchasePrice);                            
                            writer.Write(mArcadeMachineDefinitions[i].mMachineWasPreviouslyLocked);
                        }
                    }

                    success = true;
                }
                else  //reading
                {
                    string  temp_str = reader.ReadString();
                    if (temp_str == uniqueify)
                    {
                        // The stored count is read to move past it, then replaced by the number of
                        // loaded definitions, so the loop walks the current list in store order.
                        int count = reader.ReadInt32();
                        count = mArcadeMachineDefinitions.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (mArcadeMachineDefinitions[i] != null)
                            {
                                // Machines that IsNewGameDuringUpgrade flags for this save's
                                // version are skipped without reading, so they keep the values
                                // from the definitions file. The reads that follow assume the save
                                // has no entry for them.
                                if (this.ArcadecraftGame.IsNewGameDuringUpgrade(version_number, mArcadeMachineDefinitions[i].mFakeGameTitle))
                                {
                                    continue;
                                }

                                mArcadeMachineDefinitions[i].mCurrentPurchasePrice = reader.ReadSingle();
                                
                                mArcadeMachineDefinitions[i].mMachineWasPreviouslyLocked = reader.ReadBoolean();                                
                            }
                        }

                        success = true;
                    }
                }
            }
            catch
            {
                // Any exception in the block above, such as reading past the end of the stream,
                // becomes a false result.
                success = false;
            }



            // The child screens are serialized after this class's block, in the fixed order store
            // menu then customize, and reading must follow the same order.
            if (success)
            {
                // The customize part is serialized only when the store menu's part succeeded.
                success = mStoreMenu.Serialize(reader, writer, version_number);
                if (success)
                    success = mCustomizeArcade.Serialize(game_time, reader, writer, version_number);

            }


            return success;
        }
        #endregion Store and Customize Methods. (End)
    }// class
}
