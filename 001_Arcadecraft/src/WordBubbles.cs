/*
 * Shows short text bubbles above arcade customers. A tab-separated text file supplies, for each
 * situation category, a display frequency, a text colour and up to twelve words, and any word
 * missing from the built-in list turns the whole feature off. Initialize must run before
 * LoadContent, since parsing fills the category array that Initialize allocates. GetWordBubbleText
 * picks a category from the avatar and machine, then rolls against that category's frequency to
 * return a word or an empty string. Update counts down each avatar's delay before its bubble
 * appears, and DrawText draws the bubbles whose delay has reached zero, projected from world to
 * screen space.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using DPSF;
using DPSF.ParticleSystems;

using System;
using System.Globalization;
using System.IO;

namespace Arcadecraft
{
    public class WordBubbles
    {
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }


        /// <summary>
        /// Reference list of allowed bubble words. DetectTampering compares each parsed word with
        /// these entries by exact, case-sensitive equality, so a file word such as "Barf!" or "barf
        /// !" would not match "Barf !" and would disable bubbles.
        /// </summary>
        static readonly private string[] mWordBubbleText = new string[]
        {
            "Hmmm...",
            "Yum",
            "Sugar!",
            "Yes!",
            "Volume!",
            "Bangin'",
            "Jams",
            "Rockin'",
            "Lame!",
            "Barf !",
            "Mental",
            "Scam!",
            "Ripoff!",
            "Bummer",
            "Ouch!",
            "Arrg!",
            "Yikes!",
            "Warped",
            "Whoa!",
            "Spaz!",
            "Ancient",
            "Oldie",
            "Relic",
            "Vintage",
            "Highest!",
            "Radical!",
            "Fun",
            "Winning",
            "Fire!",
            "Ace!",
            "Gnarly",
            "Boss",
            "Cool!",
            "Mega",
            "Rad",
            "Sweet!",
            "Neato!"
        };

        /// <summary>
        /// Vertical placement of the text inside the bubble, as a fraction of the scaled bubble
        /// height; SetVarsBasedOnResolution picks one of the two.
        /// </summary>
        private const float WORD_BUBBLE_TEXT_OFFSET_Y__LOW_RES = 0.25f;
        private const float WORD_BUBBLE_TEXT_OFFSET_Y__HIGH_RES = 0.30f;


        #region WORD_BUBBLE_TYPES_AND_INFO

        /// <summary>
        /// Values start at 1, so Count is 8 and the category array gets eight slots, with slot 0
        /// never filled by parsing; INVALID sits after Count, outside the array's range.
        /// </summary>
        public enum eCategoryType
        {
            CATEGORY_TYPE__POP_MACHINE = 1,
            CATEGORY_TYPE__JUKEBOX,
            CATEGORY_TYPE__MACHINE_PRICE_TOO_HIGH,
            CATEGORY_TYPE__MACHINE_DIFFICULTY_TOO_HIGH,
            CATEGORY_TYPE__MACHINE_IS_OLD,
            CATEGORY_TYPE__SUPER_GAMER,
            CATEGORY_TYPE__MACHINE_DEFAULT,
            
            Count,
            CATEGORY_TYPE__INVALID
        }

        /// <summary>
        /// Parsed data for one category. Because it is a struct held in an array, code writes
        /// through mWordBubbles[index] directly; copying an element into a local and changing that
        /// would leave the array unchanged.
        /// </summary>
        private struct tWordBubbleInfo
        {
            public eCategoryType                        mCategoryType;
            public float                                mHowOftenToDisplay;
            public Color                                mTextColor;       
            public string[]                             mText;
            public int                                  mNumWordsFound;

            /// <summary>
            /// Gives the element a fresh array of MAX_WORDS_PER_CATEGORY_TYPE empty strings, so
            /// slots past mNumWordsFound hold "" rather than null.
            /// </summary>
            public void Init()
            {
                mCategoryType = eCategoryType.CATEGORY_TYPE__INVALID;
                mHowOftenToDisplay = 0.0f;
                mTextColor = Color.Black;
                mText = new string[MAX_WORDS_PER_CATEGORY_TYPE];
                for (int i = 0; i < MAX_WORDS_PER_CATEGORY_TYPE; ++i)
                {
                    mText[i] = "";
                }
                mNumWordsFound = 0;
            }
        };


        /// <summary>
        /// Capacity of each category's word array; ParseCategoryType also reuses it as the limit on
        /// lines read while looking for a category header.
        /// </summary>
        private const int MAX_WORDS_PER_CATEGORY_TYPE = 12;

        /// <summary>
        /// Header names that the first cell of each category's header line must contain.
        /// </summary>
        private const string CATEGORY_TYPE__POP_MACHINE = "CATEGORY_TYPE__POP_MACHINE";
        private const string CATEGORY_TYPE__JUKEBOX = "CATEGORY_TYPE__JUKEBOX";
        private const string CATEGORY_TYPE__MACHINE_PRICE_TOO_HIGH = "CATEGORY_TYPE__MACHINE_PRICE_TOO_HIGH";
        private const string CATEGORY_TYPE__MACHINE_DIFFICULTY_TOO_HIGH = "CATEGORY_TYPE__MACHINE_DIFFICULTY_TOO_HIGH";
        private const string CATEGORY_TYPE__MACHINE_IS_OLD = "CATEGORY_TYPE__MACHINE_IS_OLD";
        private const string CATEGORY_TYPE__SUPER_GAMER = "CATEGORY_TYPE__SUPER_GAMER";
        private const string CATEGORY_TYPE__MACHINE_DEFAULT = "CATEGORY_TYPE__MACHINE_DEFAULT";

        private Texture2D                               mWordBubbleTexture = null;
        private int                                     mWordBubbleTexture_Height = 0;
        private int                                     mWordBubbleTexture_Width = 0;
        private SpriteFont                              mWordBubble_FontToUse;

        
        /// <summary>
        /// World-space heights added to the avatar position so the bubble sits above a standing or
        /// a seated player.
        /// </summary>
        private float WORD_BUBBLE_TEXTURE_OFFSET_FOR_STANDUPS_Y = 2.2f;
        private float WORD_BUBBLE_TEXTURE_OFFSET_FOR_SITDOWNS_Y = 1.6f;

        /// <summary>
        /// Set by SetVarsBasedOnResolution to one of the two text offset constants.
        /// </summary>
        private float                                   mWordBubbleTextOffset_Y = 0.0f;
        
        private ArcadecraftGame                         arcadecraft_game; 
        private AvatarManagerBase                       mAvatarManagerBase;

        /// <summary>
        /// Indexed by (int)eCategoryType; allocated in Initialize and filled by ParseCategoryType.
        /// </summary>
        private tWordBubbleInfo[]                       mWordBubbles = null;

        /// <summary>
        /// Cleared by a failed parse or by DetectTampering; Update and DrawText do nothing while it
        /// is false.
        /// </summary>
        private bool                                    mWordBubbleSystemEnabled = true;

        #endregion



        #region CONTENT_MANAGEMENT
        
        /// <summary>
        /// Allocates mWordBubbles, which parsing writes into, so it has to come before LoadContent;
        /// calling it again discards previously parsed words.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, AvatarManagerBase avatar_manager)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mAvatarManagerBase = avatar_manager;

            mWordBubbles = new tWordBubbleInfo[(int)eCategoryType.Count];

            mWordBubbleSystemEnabled = true;
        }

        /// <summary>
        /// Order matters: SetVarsBasedOnResolution reads the texture loaded just before it, and
        /// DetectTampering scans the freshly parsed words and can only turn the feature off, never
        /// back on.
        /// </summary>
        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
            mWordBubbleSystemEnabled = ParseWordBubbleText();
            DetectTampering();
        }

        /// <summary>
        /// Walks every category, including slot 0 whose word count stays 0, and disables bubbles at
        /// the first non-empty word that is not in mWordBubbleText.
        /// </summary>
        void DetectTampering()
        {
            for (int cur_type_int = 0; cur_type_int < (int)eCategoryType.Count; ++cur_type_int)
            {
                for (int cur_word_index = 0; cur_word_index < mWordBubbles[cur_type_int].mNumWordsFound; ++cur_word_index)
                {
                    if (mWordBubbles[cur_type_int].mText[cur_word_index] != "")
                    {
                        if (!_IsWordBubbleTextInSystem(mWordBubbles[cur_type_int].mText[cur_word_index]))
                        {
                            mWordBubbleSystemEnabled = false;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear exact-match search of the built-in word list.
        /// </summary>
        bool _IsWordBubbleTextInSystem(string word_bubble_text)
        {
            for (int i = 0; i < mWordBubbleText.Length; ++i)
            {
                if (mWordBubbleText[i] == word_bubble_text)
                {
                    return true;
                }
            }
         
            return false;
        }

        /// <summary>
        /// Loads the bubble texture, then recomputes the size, font and text offset that depend on
        /// it.
        /// </summary>
        void LoadTexturesBasedOnResolution()
        {
            ArcadecraftGame.JustLoadObjectProperly(ref mWordBubbleTexture, "Textures/HUD/WordBubble");

            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Reloads the texture and recomputes the derived values; the flag argument does not change
        /// what happens.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadTexturesBasedOnResolution();
        }

        /// <summary>
        /// Scales the texture's pixel size through the game's resolution helpers. It starts from
        /// mcFont_12 with the low-res offset and switches to mcFont_17 with the high-res offset
        /// when hi-def text is in use.
        /// </summary>
        void SetVarsBasedOnResolution()
        {
            mWordBubbleTexture_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mWordBubbleTexture.Height);
            mWordBubbleTexture_Width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mWordBubbleTexture.Width);

            mWordBubble_FontToUse = ArcadecraftGame.mcFont_12;

            mWordBubbleTextOffset_Y = WORD_BUBBLE_TEXT_OFFSET_Y__LOW_RES;

            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                mWordBubble_FontToUse = ArcadecraftGame.mcFont_17;
                mWordBubbleTextOffset_Y = WORD_BUBBLE_TEXT_OFFSET_Y__HIGH_RES;
            }
        }


        /// <summary>
        /// Disposes the texture and clears the reference, so a second call finds null and does
        /// nothing.
        /// </summary>
        public void UnloadContent()
        {
            if (mWordBubbleTexture != null)
            {
                mWordBubbleTexture.Dispose();
                mWordBubbleTexture = null;
            }
        }
        #endregion


        #region UPDATE
        /// <summary>
        /// Only advances bubble delays; choosing the text is left to callers of GetWordBubbleText.
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (mWordBubbleSystemEnabled)
            {
                UpdateAllWordBubbles(game_time);
            }
        }


        /// <summary>
        /// Reads the file from a path relative to the working directory. After discarding one
        /// header line it parses the seven categories in enum order; the file must list them in
        /// that order because each call checks its own header, and the first failure stops the
        /// chain and returns false.
        /// </summary>
        bool ParseWordBubbleText()
        {
            bool result = false;

            string strWordBubbleInfoFilePath = "Content\\WordBubbleInfo\\WordBubbleInfo.txt";

            if (!File.Exists(strWordBubbleInfoFilePath))
            {
                Console.WriteLine("{0} does not exist.", strWordBubbleInfoFilePath);
                return false;
            }

            using (StreamReader sr = File.OpenText(strWordBubbleInfoFilePath))
            {
                string input = "";

                // skip the header line
                bool bSkipTwoLines = true;

                 // The line read here is the file's column header and is discarded; an empty file
                 // returns false.
                 if( bSkipTwoLines == true )
                {
                    input = sr.ReadLine();
                    if (input == null)
                    {
                        return false;
                    }
                }

                result = ParseCategoryType(sr, eCategoryType.CATEGORY_TYPE__POP_MACHINE, CATEGORY_TYPE__POP_MACHINE);
                if(result==true) result = ParseCategoryType(sr, eCategoryType.CATEGORY_TYPE__JUKEBOX, CATEGORY_TYPE__JUKEBOX);
                if (result == true) result = ParseCategoryType(sr, eCategoryType.CATEGORY_TYPE__MACHINE_PRICE_TOO_HIGH, CATEGORY_TYPE__MACHINE_PRICE_TOO_HIGH);
                if (result == true) result = ParseCategoryType(sr, eCategoryType.CATEGORY_TYPE__MACHINE_DIFFICULTY_TOO_HIGH, CATEGORY_TYPE__MACHINE_DIFFICULTY_TOO_HIGH);
                if (result == true) result = ParseCategoryType(sr, eCategoryType.CATEGORY_TYPE__MACHINE_IS_OLD, CATEGORY_TYPE__MACHINE_IS_OLD);
                if (result == true) result = ParseCategoryType(sr, eCategoryType.CATEGORY_TYPE__SUPER_GAMER, CATEGORY_TYPE__SUPER_GAMER);
                if (result == true) result = ParseCategoryType(sr, eCategoryType.CATEGORY_TYPE__MACHINE_DEFAULT, CATEGORY_TYPE__MACHINE_DEFAULT);


                sr.Close();

            }//end using

            return result;
        }

        /// <summary>
        /// Parses one category block. Lines made of exactly three tabs are skipped first, and at
        /// most 12 reads are allowed, so more than 11 such lines before the header fail. The header
        /// line is name, frequency, colour, first word, separated by tabs; e.g.
        /// "CATEGORY_TYPE__JUKEBOX\t0.25\tRED\tJams" gives frequency 0.25, red text and the word
        /// "Jams".
        /// </summary>
        bool ParseCategoryType(StreamReader sr, eCategoryType category_type, string header)
        {
            int line_count = 0;

            // skip empty separator lines
            string input = "";
            do
            {
                input = sr.ReadLine();
                ++line_count;
                if (line_count > MAX_WORDS_PER_CATEGORY_TYPE)
                {
                    return false;
                }
            } while (input != null && input == "\t\t\t");

            // Init runs before the header check, so a wrong header still leaves this slot reset
            // with no words.
            mWordBubbles[(int)category_type].Init();

            mWordBubbles[(int)category_type].mCategoryType = category_type;
            mWordBubbles[(int)category_type].mNumWordsFound = 0;

            string[] words = input.Split('\t');

            int cur_index = 0;
            // Uses Contains rather than equality, so extra text in the first cell is tolerated.
            if (!words[cur_index].Contains(header))
            {
                return false;
            }

            cur_index++;
            // figure out how often word bubbles of this type will appear
            mWordBubbles[(int)category_type].mHowOftenToDisplay = (float)Convert.ToDecimal(words[cur_index], CultureInfo.InvariantCulture);
            cur_index++;
            // Only BLACK, RED and GREEN are recognised; any other name keeps the Black set by
            // Init.
            if (words[cur_index] == "BLACK")
                mWordBubbles[(int)category_type].mTextColor = Color.Black;
            else if (words[cur_index] == "RED")
                mWordBubbles[(int)category_type].mTextColor = Color.Red;
            else if (words[cur_index] == "GREEN")
                mWordBubbles[(int)category_type].mTextColor = Color.Green;

            cur_index++;

            // The header line itself carries the first word, in its fourth cell.
            string cur_word = words[cur_index].Trim();
            int array_index = 0;
            mWordBubbles[(int)category_type].mText[array_index] = cur_word;
            mWordBubbles[(int)category_type].mNumWordsFound = 1;

            // Each following line holds one word in its fourth cell (index 3). A line whose fourth
            // cell is blank after trimming, such as the three-tab separator, ends the block and is
            // consumed here; end of file also ends it.
            do
            {
                cur_word = sr.ReadLine();
                if (cur_word != null)
                {
                    words = cur_word.Split('\t');
                    cur_word = words[3];
                    cur_word = cur_word.Trim();

                    if (cur_word != "")
                    {
                        ++array_index;
                        // Past the last slot the whole parse fails, so a block holds at most 12
                        // words counting the one on the header line.
                        if (array_index >= MAX_WORDS_PER_CATEGORY_TYPE)
                        {
                            return false;
                        }

                        mWordBubbles[(int)category_type].mText[array_index] = cur_word;
                        ++mWordBubbles[(int)category_type].mNumWordsFound;
                    }
                }
                // if we haven't got a text block or we are at the end of a text block...
            } while (cur_word != null && cur_word != "");

            return true;
        }


         bool Parse(string lights_file_name)
        {
            string strLightFilePath = "Content\\Lights\\" + lights_file_name + ".scene";

            if (!File.Exists(strLightFilePath))
            {
                Console.WriteLine("{0} does not exist.", strLightFilePath);
                return false;
            }



            using (StreamReader sr = File.OpenText(strLightFilePath))
            {
                string input;
                int num_lights = 0;

                while ((input = sr.ReadLine()) != null)
                {

                    if (input != null)
                    {
                        num_lights++;
                        input = input.Trim();
                    }
                    else
                    {
                        break;
                    }
                }
                sr.Close();

            }//end using

            return true;
        }

        #endregion

        #region DRAW

        /// <summary>
        /// Draws nothing while the feature is disabled.
        /// </summary>
        public void DrawText(SpriteBatch sprite_batch)
        {
            if (mWordBubbleSystemEnabled)
            {
                DrawAllWordBubbles(sprite_batch);
            }
        }

        /// <summary>
        /// For avatars with bubble text, counts the delay down by the frame's elapsed time and
        /// clamps it at zero. The clamp matters because DrawAllWordBubbles draws only when the
        /// delay equals zero exactly; e.g. 10 ms left minus a 16 ms frame would give -6 ms, and
        /// that bubble would never be drawn.
        /// </summary>
        private void UpdateAllWordBubbles(GameTime game_time)
        {
            for (int avatar_index = 0; avatar_index < mAvatarManagerBase.mAvatars.Count; ++avatar_index)
            {
                if (mAvatarManagerBase.mAvatars[avatar_index].mWordBubbleText != "")
                {
                    // if we have a word bubble about to show, decrement our timer
                    if (mAvatarManagerBase.mAvatars[avatar_index].mTimeUntilWordBubbleActive != TimeSpan.Zero)
                    {
                        // The element is read into a local, changed and assigned back below so the
                        // new delay reaches mAvatars.
                        AvatarManagerBase.tAvatarInfo cur_avatar = mAvatarManagerBase.mAvatars[avatar_index];

                        cur_avatar.mTimeUntilWordBubbleActive -= game_time.ElapsedGameTime;
                        if (cur_avatar.mTimeUntilWordBubbleActive <= TimeSpan.Zero)
                        {
                            cur_avatar.mTimeUntilWordBubbleActive = TimeSpan.Zero;
                        }

                        mAvatarManagerBase.mAvatars[avatar_index] = cur_avatar;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a category by fixed priority: a missing machine gives "", then super gamer, pop
        /// machine, jukebox and expired machine, then price or difficulty above the machine's
        /// defaults, otherwise the default category. The chosen category can still return "" from
        /// its frequency roll, and text_color is written only when text is returned.
        /// </summary>
        public string GetWordBubbleText(int avatar_index, int machine_index, ref Color text_color)
        {
            ArcadeMachineEntity machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (machine == null)
            {
                return "";
            }

            // if this avatar is the super gamer, return that word bubble text
            if (avatar_index == ArcadecraftGame.GetSuperGamerAvatarIndex())
            {
                return GetWordBubbleText_Helper(eCategoryType.CATEGORY_TYPE__SUPER_GAMER, ref text_color);
            }

            // if this is a pop machine, then get its word bubbles
            if (ArcadecraftGame.IsMachineAPopMachine(machine_index))
            {
                return GetWordBubbleText_Helper(eCategoryType.CATEGORY_TYPE__POP_MACHINE, ref text_color);
            }

            // if this is a jukebox, then get its word bubbles
            if (ArcadecraftGame.IsMachineAJukeBox(machine_index))
            {
                return GetWordBubbleText_Helper(eCategoryType.CATEGORY_TYPE__JUKEBOX, ref text_color);
            }

            // if the machine has been on the floor too long, they should notice and make a comment
            if (ArcadecraftGame.HasMachineOnFloorExpired(machine))
            {
                return GetWordBubbleText_Helper(eCategoryType.CATEGORY_TYPE__MACHINE_IS_OLD, ref text_color);
            }

            // else, choose a word bubble based on the situation
            bool is_price_too_high = machine.GetCurrentPricePerPlay() > machine.GetDefaultPricePerPlay_FIXED();
            bool is_difficulty_too_high = machine.GetCurrentDifficulty() > machine.GetDefaultDifficulty_FIXED();

            // Used only when both price and difficulty are raised: a draw of 0.5 or more picks the
            // price category, below 0.5 the difficulty category.
            float rand = RNG.GetRandomFloat(0.0f, 1.0f);
            if ((is_price_too_high && !is_difficulty_too_high) ||
                ((is_price_too_high && is_difficulty_too_high) && rand >= 0.5f))
            {
                return GetWordBubbleText_Helper(eCategoryType.CATEGORY_TYPE__MACHINE_PRICE_TOO_HIGH, ref text_color);
            }
            else if ((!is_price_too_high && is_difficulty_too_high) ||
                ((is_price_too_high && is_difficulty_too_high) && rand < 0.5f))
            {
                return GetWordBubbleText_Helper(eCategoryType.CATEGORY_TYPE__MACHINE_DIFFICULTY_TOO_HIGH, ref text_color);
            }

            return GetWordBubbleText_Helper(eCategoryType.CATEGORY_TYPE__MACHINE_DEFAULT, ref text_color);
        }

        /// <summary>
        /// Rolls one random float against the category's frequency. On success it sets the colour
        /// and returns the word at an index from GetRandomInt over 0 to mNumWordsFound - 1;
        /// otherwise it returns "" and leaves the colour untouched.
        /// </summary>
        private string GetWordBubbleText_Helper(eCategoryType category_type, ref Color text_color)
        {
            float how_often_to_display = mWordBubbles[(int)category_type].mHowOftenToDisplay;

            if (RNG.GetRandomFloat(0.0f, 1.0f) < how_often_to_display)
            {
                text_color = mWordBubbles[(int)category_type].mTextColor;
                int index_to_choose = RNG.GetRandomInt(0, mWordBubbles[(int)category_type].mNumWordsFound - 1);
                return mWordBubbles[(int)category_type].mText[index_to_choose];
            }

            return "";
        }


        /// <summary>
        /// Draws a bubble for each avatar whose text is set and whose delay has reached zero. The
        /// bubble's top-left corner sits at the projected screen point, and the text is centred
        /// horizontally on the bubble; e.g. a 128x64 bubble at (300, 200) with offset 0.25 centres
        /// the text at x 364, y 216, so text 40 pixels wide starts at x 344.
        /// </summary>
        void DrawAllWordBubbles(SpriteBatch sprite_batch)
        {
            for (int avatar_index = 0; avatar_index < mAvatarManagerBase.mAvatars.Count; ++avatar_index)
            {
                if (mAvatarManagerBase.mAvatars[avatar_index].mWordBubbleText != "" &&
                    mAvatarManagerBase.mAvatars[avatar_index].mTimeUntilWordBubbleActive == TimeSpan.Zero)
                {
                    Vector3 pos = mAvatarManagerBase.mAvatars[avatar_index].mPosition;

                    // you need to account for the difference in where you draw the texture based on 
                    // whether or not they are sitting down (to play) or not
                    if (mAvatarManagerBase.mAvatars[avatar_index].mCurrentAnimationType == AvatarAnimatorBase.AnimationType.Cocktail_Joystick_Play ||
                        mAvatarManagerBase.mAvatars[avatar_index].mCurrentAnimationType == AvatarAnimatorBase.AnimationType.Sitdown_Wheel_Play)
                    {
                        pos.Y += WORD_BUBBLE_TEXTURE_OFFSET_FOR_SITDOWNS_Y;
                    }
                    else
                    {
                        pos.Y += WORD_BUBBLE_TEXTURE_OFFSET_FOR_STANDUPS_Y;
                    }

                    // if we are drawing this word bubble for the player, then it should come out the bathroom vs. above their head
                    if (avatar_index == mAvatarManagerBase.mSignedInPlayerIndex)
                    {
                        // Replaces the position rather than offsetting it, so the seated or
                        // standing offset above has no effect for this avatar.
                        pos = ArcadecraftGame.mEnvironmentManager.WASHROOM_DOOR_POSITION_FOR_WORD_BUBBLE;
                    }

                    // Identity world matrix because pos is already in world space.
                    Vector3 v3Loc = ArcadecraftGame.GetViewPort().Project(pos,
                        ArcadecraftGame.msProjectionMatrix, ArcadecraftGame.msViewMatrix, Matrix.Identity);

                    // A projected depth outside 0..1 means the point is behind the camera or past
                    // the far plane, so this avatar's bubble is skipped.
                    if ((v3Loc.Z < 0) || (v3Loc.Z > 1))
                    {
                        continue;
                    }

                    int x_pos = (int)v3Loc.X;
                    int y_pos = (int)v3Loc.Y;

                    // first draw the texture of word bubble
                    Color alpha_color = Color.White;
                    // Both the bubble and its text get alpha 96 when the sim engine is not
                    // enabled.
                    if (!ArcadecraftGame.IsSimEngineEnabled())
                    {
                        alpha_color.A = 96;
                    }
                    sprite_batch.Draw(mWordBubbleTexture, new Rectangle(x_pos, y_pos, mWordBubbleTexture_Width, mWordBubbleTexture_Height), null, alpha_color);

                    int word_bubble_x = (x_pos + (mWordBubbleTexture_Width / 2));
                    int word_bubble_y = (y_pos + (int)((float)mWordBubbleTexture_Height * mWordBubbleTextOffset_Y));

                    Vector2 v2WordBubbleTextPosition = new Vector2((float)word_bubble_x, (float)word_bubble_y);

                    // now draw the text
                    Vector2 string_size = mWordBubble_FontToUse.MeasureString(mAvatarManagerBase.mAvatars[avatar_index].mWordBubbleText);
                    // Shifts left by half the measured width so the string is centred on
                    // word_bubble_x.
                    v2WordBubbleTextPosition.X -= string_size.X / 2.0f;

                    alpha_color = mAvatarManagerBase.mAvatars[avatar_index].mWordBubbleTextColor;
                    if (!ArcadecraftGame.IsSimEngineEnabled())
                    {
                        alpha_color.A = 96;
                    }
                    sprite_batch.DrawString(mWordBubble_FontToUse, mAvatarManagerBase.mAvatars[avatar_index].mWordBubbleText, v2WordBubbleTextPosition, alpha_color);
                }
            }
        }

        #endregion
    }
}
