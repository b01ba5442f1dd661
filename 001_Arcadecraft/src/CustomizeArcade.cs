/*
 * Runs the arcade customization store as a two-level menu. The player first picks one of seven
 * categories (pillars, floors, walls, graphics, neon, power, seasonal), then buys an item in it or
 * switches to one already owned. Each category's data and 3D content live in its own helper
 * object, and this class routes input, drawing, purchases, enabling, timers and save data to the
 * helper that matches mCurrentCustomize_Option. Enable opens the menu and Disable restores the dim
 * screen, sim engine and GUI screen that Enable found. Update advances the helper timers whether
 * or not the menu is open.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Globalization;
using System.Linq;
using System.IO;

namespace Arcadecraft
{
    /// <summary>
    /// Expected call order: Initialize, then LoadContent, then Update and DrawText each frame.
    /// Enable or Toggle opens the menu, and Disable or Toggle closes it. Most category-specific
    /// operations below are an if-chain on mCurrentCustomize_Option that forwards to the matching
    /// helper object.
    /// </summary>
    public class CustomizeArcade : IAudioEmitter
    {
////////////////////////////////////////////////////////////////////////////////////////////////
//                                                                                            //
//                                      variables                                             //
//                                                                                            //
////////////////////////////////////////////////////////////////////////////////////////////////
      private const float MIN_FE_SELECTOR_TRANSPARENCY        = 128.0f;
      private const float MAX_FE_SELECTOR_TRANSPARENCY        = 255.0f;
      /// <summary>
      /// Size of every mItems array and the capacity of the item grid, which holds three slots per
      /// row. SetupGUI disables widget indices from a category's item count up to this bound, and
      /// ProcessInput_Items uses it to compute wrap offsets.
      /// </summary>
      public const  int   MAX_ITEMS_PER_OPTION                = 9;
      /// <summary>
      /// Marks a category with no chosen item. When ProcessInput_Menu opens such a category, it
      /// puts the cursor on ITEM_INDEX__NONE.
      /// </summary>
      public const  int   INVALID_CUSTOMIZED_ITEM_CHOSEN      = -1;
      /// <summary>
      /// Slot 0. For every category except seasonal, choosing it makes
      /// DisableLastItemAndEnableCurrentItem disable the category rather than enable an item.
      /// </summary>
      public const  int   ITEM_INDEX__NONE                    = 0;
      /// <summary>
      /// Position handed to DrawCloseBoxWidget, written as thousandths, so 517/1000 is 0.517.
      /// </summary>
      private const float CLOSE_BOX_X                         = 517.0f / 1000.0f;
      private const float CLOSE_BOX_Y                         = 166.0f / 1000.0f;
      /// <summary>
      /// Top-left of the item grid as fractions of the screen size. DisplayCurrentCustomize_Items
      /// multiplies them by gScreenSize_Width and gScreenSize_Height, so at 1280x720 the first icon
      /// lands at (723, 170).
      /// </summary>
      private const float ICON_X_START_POS                    = 565.0f / 1000.0f;
      private const float ICON_Y_START_POS                    = 237.0f / 1000.0f;
      /// <summary>
      /// Column and row step in the same screen fractions. At 1280x720 one column is about 140
      /// pixels and one row about 150.
      /// </summary>
      private const float ICON_SPACING_X                      = 0.11f;
      private const float ICON_SPACING_Y                      = 0.209f;
      private const float ITEM_TEXT_OFFSET_Y                  = 0;
      /// <summary>
      /// Alpha applied to the item grid when it is drawn while the category list has input.
      /// </summary>
      private const float TRANS                               = 128.0f;
      /// <summary>
      /// Pixel offsets. The selector box is drawn this far up and left of an icon's position. The
      /// caption is centred SELECTOR_OFFSET_X left of the box middle and raised DETAILS_OFFSET_Y
      /// from the box bottom.
      /// </summary>
      private const float SELECTOR_OFFSET_X                   = 6.0f;
      private const float SELECTOR_OFFSET_Y                   = 7.0f;
      private const float DETAILS_OFFSET_X                    = 6.0f;
      private const float DETAILS_OFFSET_Y                    = 12.0f;

      /// <summary>
      /// ProcessInput compares these indices with GetLastWidgetClicked, and which one counts
      /// depends on mCurrentState.
      /// </summary>
      private const int  CLOSE_BUTTON_WIDGET                  = 7;                         //NOTE: this is the close button for the whole Customize screen
      /// <summary>
      /// Index 9 lies just past the item widgets 0 to 8 that SetupGUI may disable, so this close
      /// button stays enabled whatever the item count.
      /// </summary>
      private const int  CLOSE_BUTTON__FOR_ITEMS_WIDGET       = 9;                         //NOTE: this is the close button for the Customize Items screen

      /// <summary>
      /// Emitter state exposed through the IAudioEmitter properties below.
      /// </summary>
      private ArcadecraftGame             arcadecraft_game    = null;
      private Vector3                     position            = Vector3.Zero;
      private Vector3                     forward             = Vector3.Zero;
      private Vector3                     up                  = Vector3.Zero;
      private Vector3                     velocity            = Vector3.Zero;

      /// <summary>
      /// Supplies the menu panel geometry, the list selector drawing and the money and storage
      /// check for the seasonal tree. It is set in Initialize, which must run before any drawing or
      /// input.
      /// </summary>
      private StoreManager                mStoreManager                       = null;
      /// <summary>
      /// True between Enable and Disable. It gates input handling, selector pulsing and all text
      /// drawing.
      /// </summary>
      private bool                        mCustomizeArcadeEnabled             = false;
      /// <summary>
      /// Record whether the sim engine was running and the dim screen was already on when Enable
      /// ran, so Disable undoes only what Enable itself changed.
      /// </summary>
      private bool                        mEnableSIMWhenExiting               = false;
      private bool                        mEnableDimScreenWhenExiting         = false;
      /// <summary>
      /// GUI screen that was active when Enable ran. Disable restores it.
      /// </summary>
      private GUIManager.eGUIScreens      mPreviousGUIScreen                  = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
      /// <summary>
      /// Which menu level has input. SetupGUI reads it, so it must be set before SetupGUI is
      /// called.
      /// </summary>
      private eStates                     mCurrentState                       = eStates.CUSTOMIZE_ARCADE__MENU_SELECT;
      /// <summary>
      /// Current category and item cursor. The item index is a grid slot from 0 to
      /// mNumItemsAvailable - 1, three per row.
      /// </summary>
      public  eCustomizeOptions           mCurrentCustomize_Option            = eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS;
      public  int                         mCurrentCustomize_Item              = 0;
      private Texture2D                   mItemSelectorTexture                = null;
      private Texture2D                   mItemTexture_CheckMark              = null;
      private Texture2D                   mItemTexture_Locked                 = null;
      /// <summary>
      /// Signed pulse speed. Its sign flips each time the transparency hits a bound, so it also
      /// stores the pulse direction.
      /// </summary>
      private float                       mFE_SELECTOR_TRANSPARENCY_SPEED     = 10.0f;
      private float                       mFESelectorTransparency             = MAX_FE_SELECTOR_TRANSPARENCY;
      /// <summary>
      /// Set after a state switch so the mouse button that caused it must be released before
      /// further input is read, which keeps one click from acting on both screens.
      /// </summary>
      private bool                        mWaitForMouseUp                     = false;
      /// <summary>
      /// Item count of the current category. It must be refreshed whenever mCurrentCustomize_Option
      /// changes, because grid drawing and item navigation both bound themselves by it.
      /// </summary>
      public  int                         mNumItemsAvailable                  = 0;

      /// <summary>
      /// One helper per category. Each owns its option data (menu text, cost, items, chosen item),
      /// its item count and its timers.
      /// </summary>
      private CustomizeArcade_Floors      mFloors                             = null;
      private CustomizeArcade_Pillars     mPillars                            = null;
      private CustomizeArcade_Neon        mNeon                               = null;
      private CustomizeArcade_Walls       mWalls                              = null;
      private CustomizeArcade_Graphics    mGraphics                           = null;
      private CustomizeArcade_Power       mPower                              = null;
      private CustomizeArcade_Seasonal    mSeasonal                           = null;

      /// <summary>
      /// Preview image for each category, drawn behind the item grid. DisplayCurrentCustomize_Items
      /// picks one per category and falls back to walls.
      /// </summary>
      private Texture2D                   mCustomFloorOptionsTexture          = null;
      private Texture2D                   mCustomGraphicOptionsTexture        = null;
      private Texture2D                   mCustomNeonOptionsTexture           = null;
      private Texture2D                   mCustomPillarOptionsTexture         = null;
      private Texture2D                   mCustomPowerOptionsTexture          = null;
      private Texture2D                   mCustomSeasonalOptionsTexture       = null;
      private Texture2D                   mCustomWallOptionsTexture           = null;
 

      /// <summary>
      /// Per-slot state within a category.
      /// </summary>
      public struct tCustomizeItemInfo
      {
          public string     mDetails;               //used to denote what type of icon is being customized
          public bool       mUserOwnsItem;          //determines if user has purchased item yet
          public bool       mItemIsLocked;          //if set, the item can't be customized

          public void Init()
          {
              mDetails           = "";
              mUserOwnsItem      = false;
              mItemIsLocked      = false;
          }
      }

      /// <summary>
      /// Per-category state. Because it is a struct, a copy duplicates mMenuText, mCost and
      /// mCurrentCustomizedItemChosen but shares the mItems array. Item flags written through a
      /// copy therefore reach the helper's data, while a changed chosen index does not.
      /// </summary>
      public struct tCustomizeOptionInfo
      {
          public string               mMenuText;
          /// <summary>
          /// Price charged for any unowned item in the category. ProcessInput_Items reads this one
          /// value, not a per-item price.
          /// </summary>
          public float                mCost;
          public int                  mCurrentCustomizedItemChosen;
          public tCustomizeItemInfo[] mItems;

          /// <summary>
          /// Clears the scalar fields and every slot. The array is allocated only on the first
          /// call; later calls clear it in place, which any copies sharing the array also see.
          /// </summary>
          public void Init()
          {
              mMenuText                    = "";
              mCost                        = 0;
              mCurrentCustomizedItemChosen = INVALID_CUSTOMIZED_ITEM_CHOSEN;

              if (mItems == null)
              {
                  mItems = new tCustomizeItemInfo[MAX_ITEMS_PER_OPTION];
              }

              for (int counter=0; counter<MAX_ITEMS_PER_OPTION; counter++)
              {
                  mItems[counter].Init();
              }
          }
      }

      /// <summary>
      /// MENU_SELECT means the category list has input. ITEM_SELECT means the current category's
      /// item grid is drawn and has input.
      /// </summary>
      public enum eStates
      {
          CUSTOMIZE_ARCADE__MENU_SELECT = 0,
          CUSTOMIZE_ARCADE__ITEM_SELECT,
      }

      /// <summary>
      /// Values double as menu row numbers. DisplayCustomizeArcade_Menu multiplies the value by
      /// TEXT_LINE_CARRIAGE to place the selector row, and Count bounds both the drawing loop and
      /// the up/down wrap.
      /// </summary>
      public enum eCustomizeOptions
      {
          CUSTOMIZE_OPTIONS__PILLARS = 0,
          CUSTOMIZE_OPTIONS__FLOORS = 1,
          CUSTOMIZE_OPTIONS__WALLS = 2,
          CUSTOMIZE_OPTIONS__GRAPHICS = 3,
          CUSTOMIZE_OPTIONS__NEON = 4,
          CUSTOMIZE_OPTIONS__POWER = 5,
          CUSTOMIZE_OPTIONS__SEASONAL = 6,

          Count,
      }



////////////////////////////////////////////////////////////////////////////////////////////////
//                                                                                            //
//                                      properties                                            //
//                                                                                            //
////////////////////////////////////////////////////////////////////////////////////////////////
      public ArcadecraftGame ArcadecraftGame
      {
         // Set by Initialize. Every game call in this class goes through this property.
         get { return arcadecraft_game; }
         set { arcadecraft_game = value; }
      }

      public Vector3 Position
      {
         get { return position; }
         set { position = value; }
      }

      public Vector3 Forward
      {
         get { return forward; }
         set { forward = value; }
      }

      public Vector3 Up
      {
         get { return up; }
         set { up = value; }
      }

      public Vector3 Velocity
      {
         get { return velocity; }
         // Readable by any caller, but settable only here or in a subclass.
         protected set { velocity = value; }
      }



////////////////////////////////////////////////////////////////////////////////////////////////
//                                                                                            //
//                                      functions                                             //
//                                                                                            //
////////////////////////////////////////////////////////////////////////////////////////////////
      public void Initialize(ArcadecraftGame arcadecraft_game, StoreManager store_manager)
      {
          // Creates and initialises the seven category helpers, then runs a full Reset that
          // includes seasonal items. Update, LoadContent, input and drawing all dereference these
          // helpers and mStoreManager, so this must run before any of them.
          this.ArcadecraftGame      = arcadecraft_game;
          mStoreManager             = store_manager;

          mFloors                   = new CustomizeArcade_Floors();
          mFloors.Initialize(this.ArcadecraftGame);

          mPillars                  = new CustomizeArcade_Pillars();
          mPillars.Initialize(this.ArcadecraftGame);

          mNeon                     = new CustomizeArcade_Neon();
          mNeon.Initialize(this.ArcadecraftGame);

          mWalls                    = new CustomizeArcade_Walls();
          mWalls.Initialize(this.ArcadecraftGame);

          mGraphics                 = new CustomizeArcade_Graphics();
          mGraphics.Initialize(this.ArcadecraftGame);

          mPower                    = new CustomizeArcade_Power();
          mPower.Initialize(this.ArcadecraftGame);

          mSeasonal                 = new CustomizeArcade_Seasonal();
          mSeasonal.Initialize(this.ArcadecraftGame);

          bool include_seasonal_items = true;
          Reset(include_seasonal_items);
      }

      //------------------------------------------------------------------
      private void Reset(bool include_seasonal_items)
      {
          // Returns to the category list and zeroes the five popularity timers; when asked, it
          // also zeroes the two seasonal timers. It then resets the helpers. Power has no timer to
          // clear here. Passing false keeps seasonal purchases and their countdowns, which
          // DisableAndResetAllCustomizedItems_ExceptSeasonal relies on.
          mCurrentState                                                            = eStates.CUSTOMIZE_ARCADE__MENU_SELECT;
          mFloors.mPopularityIncreaseTimerFor_FloorPurchase                        = TimeSpan.Zero;
          mGraphics.mPopularityIncreaseTimerFor_GraphicPurchase                    = TimeSpan.Zero;
          mNeon.mPopularityIncreaseTimerFor_NeonPurchase                           = TimeSpan.Zero;
          mPillars.mPopularityIncreaseTimerFor_PillarPurchase                      = TimeSpan.Zero;
          mWalls.mPopularityIncreaseTimerFor_WallPurchase                          = TimeSpan.Zero;
          if (include_seasonal_items)
          {
              mSeasonal.mSeasonalPurchases_PumpkinTimer                            = TimeSpan.Zero;
              mSeasonal.mSeasonalPurchases_ChristmasTreeTimer                      = TimeSpan.Zero;
          }
          // Clears any mouse-up wait left from before the reset, so it cannot block the first
          // input afterwards.
          mWaitForMouseUp                                                          = false;

          mFloors.Reset();
          mWalls.Reset();
          mPillars.Reset();
          mGraphics.Reset();
          mPower.Reset();
          mNeon.Reset();
          if (include_seasonal_items)
          { 
              mSeasonal.Reset();
          }
      }

      //------------------------------------------------------------------
      public void LoadContent()
      {
          // Texture loading is shared with VideoResolutionChanged, so a resolution switch reloads
          // the same set.
          LoadTexturesBasedOnResolution();
      }

      public void LoadTexturesBasedOnResolution()
      {
          // JustLoadObjectProperly fills each field through ref. The check-mark and lock icons are
          // not loaded from a path; they are taken from the game object.
          string root_path = "Textures/Store/";
          this.ArcadecraftGame.JustLoadObjectProperly(ref mItemSelectorTexture,       root_path + "CustomizeItemSelector");
          mItemTexture_CheckMark                                                   = this.ArcadecraftGame.GetCheckMarkTexture();
          mItemTexture_Locked                                                      = this.ArcadecraftGame.GetLockedTexture();

          this.ArcadecraftGame.JustLoadObjectProperly(ref mCustomFloorOptionsTexture,   "Textures/Store/CustomFloorOptions");
          this.ArcadecraftGame.JustLoadObjectProperly(ref mCustomGraphicOptionsTexture, "Textures/Store/CustomGraphicOptions");
          this.ArcadecraftGame.JustLoadObjectProperly(ref mCustomNeonOptionsTexture,    "Textures/Store/CustomNeonOptions");
          this.ArcadecraftGame.JustLoadObjectProperly(ref mCustomPillarOptionsTexture,  "Textures/Store/CustomPillarOptions");
          this.ArcadecraftGame.JustLoadObjectProperly(ref mCustomPowerOptionsTexture,   "Textures/Store/CustomPowerOptions");
          this.ArcadecraftGame.JustLoadObjectProperly(ref mCustomSeasonalOptionsTexture,"Textures/Store/CustomSeasonalOptions");
          this.ArcadecraftGame.JustLoadObjectProperly(ref mCustomWallOptionsTexture,    "Textures/Store/CustomWallOptions");
      }

      public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
      {
          // The flag is not consulted; every resolution change reloads the full texture set.
          LoadTexturesBasedOnResolution();
      }

      //------------------------------------------------------------------
      public void UnloadContent()
      {
          //Clear the load'd textures.
          if (mItemSelectorTexture != null)
          {
              // Each texture is disposed and then nulled, so a second call finds nothing to
              // dispose and LoadContent can fill the fields again.
              mItemSelectorTexture.Dispose();
              mItemSelectorTexture = null;
          }

          if (mItemTexture_CheckMark != null)
          {
              mItemTexture_CheckMark.Dispose();
              mItemTexture_CheckMark = null;
          }

          if (mItemTexture_Locked != null)
          {
              mItemTexture_Locked.Dispose();
              mItemTexture_Locked = null;
          }

          if (mCustomFloorOptionsTexture != null)
          {
              mCustomFloorOptionsTexture.Dispose();
              mCustomFloorOptionsTexture = null;
          }

          if (mCustomGraphicOptionsTexture != null)
          {
              mCustomGraphicOptionsTexture.Dispose();
              mCustomGraphicOptionsTexture = null;
          }

          if (mCustomNeonOptionsTexture != null)
          {
              mCustomNeonOptionsTexture.Dispose();
              mCustomNeonOptionsTexture = null;
          }

          if (mCustomPillarOptionsTexture != null)
          {
              mCustomPillarOptionsTexture.Dispose();
              mCustomPillarOptionsTexture = null;
          }

          if (mCustomPowerOptionsTexture != null)
          {
              mCustomPowerOptionsTexture.Dispose();
              mCustomPowerOptionsTexture = null;
          }

          if (mCustomSeasonalOptionsTexture != null)
          {
              mCustomSeasonalOptionsTexture.Dispose();
              mCustomSeasonalOptionsTexture = null;
          }

          if (mCustomWallOptionsTexture != null)
          {
              mCustomWallOptionsTexture.Dispose();
              mCustomWallOptionsTexture = null;
          }
      }

      //--------------------------------------------------
      public void Update(GameTime game_time)
      {
          // Input and selector pulsing run only while the menu is open.
          if (mCustomizeArcadeEnabled == true)
          {
              //Note: mcArcadeCustomizeEnabled, when enabled, will be the highest
              //      priority for updating the input logic
              ProcessInput(game_time);

              UpdateFESelectorTransparency(game_time);
          }

          //the following items have a timer that needs to be updated all the time
          mFloors.Update(game_time);
          // Helper Update calls run on every call, open or closed, for floors, walls, pillars,
          // graphics, neon and seasonal. Power has no Update call here.
          mWalls.Update(game_time);
          mPillars.Update(game_time);
          mGraphics.Update(game_time);
          mNeon.Update(game_time);
          mSeasonal.Update(game_time);
      }

      //--------------------------------------------------
      public void UpdateFESelectorTransparency(GameTime game_time)
      {
          //so that we can draw this as a FE element, we need to make sure we preserve 
          //its alpha transparency.
          if (this.ArcadecraftGame.IsConfirmationDialogEnabled() == true || this.ArcadecraftGame.IsMessageDialogEnabled() == true ||
              this.ArcadecraftGame.IsBookKeeperDialogEnabled() == true || this.ArcadecraftGame.IsSummaryScreenEnabled() == true || 
              this.ArcadecraftGame.IsArcadeRoomInfoEnabled() == true)
          {
              // While any of these overlays is up, the selector is held at the minimum alpha and
              // the pulse is frozen. The stored speed keeps its sign, so pulsing resumes in the
              // same direction.
              mFESelectorTransparency  = MIN_FE_SELECTOR_TRANSPARENCY;
              return;
          }

          // Triangle-wave pulse: the signed speed, passed through GetFrameBasedTimer, is added
          // each frame, and crossing a bound clamps the value and flips the sign. For example, at
          // 250 moving up by 10, the value reaches 260, is clamped to 255, and the speed becomes
          // -10, so it then descends toward 128.
          mFESelectorTransparency += this.ArcadecraftGame.GetFrameBasedTimer(game_time, mFE_SELECTOR_TRANSPARENCY_SPEED);
          if (mFESelectorTransparency > MAX_FE_SELECTOR_TRANSPARENCY)
          {
              mFESelectorTransparency = MAX_FE_SELECTOR_TRANSPARENCY;
              mFE_SELECTOR_TRANSPARENCY_SPEED = -mFE_SELECTOR_TRANSPARENCY_SPEED; ;
          }
          else if (mFESelectorTransparency < MIN_FE_SELECTOR_TRANSPARENCY)
          {
              mFESelectorTransparency = MIN_FE_SELECTOR_TRANSPARENCY;
              mFE_SELECTOR_TRANSPARENCY_SPEED = -mFE_SELECTOR_TRANSPARENCY_SPEED; ;
          }
      }

      //--------------------------------------------------
      public void Game_StartNew(GameTime game_time)
      {
          // A new game first clears the open and exit flags, then wipes every category including
          // seasonal. A resume skips the Reset so loaded purchases stay.
          Game_StartNewOrResume(game_time);

          bool include_seasonal_items = true;
          Reset(include_seasonal_items);
      }

      public void GameResume(GameTime game_time)
      {
          Game_StartNewOrResume(game_time);
      }

      public void Game_StartNewOrResume(GameTime game_time)
      {
          // Clears the open state and the restore flags without touching the GUI, sim or dim
          // screen. It points the cursor at pillars and sets the pillar item count, keeping
          // mNumItemsAvailable in step with the category.
          mCustomizeArcadeEnabled              = false;
          mEnableSIMWhenExiting                = false;
          mEnableDimScreenWhenExiting          = false;
          mPreviousGUIScreen                   = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
          mCurrentCustomize_Option             = eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS;
          mNumItemsAvailable                   = mPillars.mNumItemsAvailable;
      }

      public void Game_End()
      {
      }

      //--------------------------------------------------
      public void Enable()
      {
          // The dim screen is forced on below. This flag remembers whether it was already on, so
          // Disable leaves a dim that existed before opening.
          mEnableDimScreenWhenExiting       = false;
          if (this.ArcadecraftGame.IsDimScreenEnabled() == true)
          {
              mEnableDimScreenWhenExiting = true;
          }

          //The warning dialog is hiding all unwanted input
          //We can pause the game now as well.
          this.ArcadecraftGame.EnableDimScreen();

          //Mouse on screen
          mCustomizeArcadeEnabled           = true;
          // Enable opens at the category list regardless of where the menu was left.
          mCurrentState                     = eStates.CUSTOMIZE_ARCADE__MENU_SELECT;

          //We need to pause the SimEngine while we do this.
          mEnableSIMWhenExiting             = false;     //set this here
          if (this.ArcadecraftGame.IsSimEngineEnabled() == true)
          {
              //only do this if the sim is actually running right now
              mEnableSIMWhenExiting     = true;

              // Disable physics while in this menu.
              this.ArcadecraftGame.DisableSimEngine();
          }

          // Shows the mouse for menu use; Disable calls the matching hide.
          this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

          //Setup the new GUI
          mPreviousGUIScreen                 = this.ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
          // The previous screen is captured above before SetupGUI replaces it, so Disable can
          // switch back to it.
          SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_MENU);

          // Each of the seven helpers is told that the menu opened.
          mFloors.MenuEnabled();
          mWalls.MenuEnabled();
          mPillars.MenuEnabled();
          mGraphics.MenuEnabled();
          mNeon.MenuEnabled();
          mPower.MenuEnabled();
          mSeasonal.MenuEnabled();
      }

      //--------------------------------------------------
      public void Disable(GameTime game_time)
      {
          //Mouse off screen
          mCustomizeArcadeEnabled = false;

          //if we made the screen dim, toggle this back off
          if (mEnableDimScreenWhenExiting == false)
          {
              // The dim is undone only if Enable turned it on; a dim that was already on when
              // Enable ran is left in place.
              this.ArcadecraftGame.DisableDimScreen();
          }
      
          //Resume the sim engine if it was running when we entered
          if (mEnableSIMWhenExiting == true)
          {
              this.ArcadecraftGame.EnableSimEngine();
          }

          // Hides the mouse again, pairing with SetMouseVisibility_MenuEnable in Enable.
          this.ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();

          //Toggle the GUI for cleanup
          this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);

          //The store uses multiple 3d models as its asset.  In order to save memory, these assets
          //need to be unloaded when the user is not using them.  During the store useage, the
          //user has customized several items, and those items stayed loaded during this disable
          //call.  We need to call a GarbageCollection because the GPU memory that we are releasing
          //needs a chance to re-load these assets correctly.
          this.ArcadecraftGame.Request_GarbageCollection();
      }

      //-------------------------------------------------
      private void SetupGUI(GUIManager.eGUIScreens gui_screen)
      {
          // Reads mCurrentState and mCurrentCustomize_Option, so callers set both before calling.
          this.ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
          this.ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
          //NOTE: we want all widgets to be enabled so that we can have a button that says "go back to previous
          //      menu" so we don't have to process that same button for main menu, leaderboard menu, and store
          //      menu.

          //If the screen is the CUSTOMIZE_ARCADE__ITEM_SELECT, then we need to disable the widgets that aren't being used.
          if (mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT)
          {
              // In item selection, widgets whose index is at or beyond the category's item count
              // are disabled, treating widget index as item slot. Example: with 6 pillar items,
              // widgets 6, 7 and 8 are disabled; with 9 items none are. In menu selection nothing
              // is disabled.
              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
              {
                  for (int index=mPillars.mNumItemsAvailable; index<CustomizeArcade.MAX_ITEMS_PER_OPTION; index++)
                  {
                      this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(index, false);
                  }
              }

              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
              {
                  for (int index = mFloors.mNumItemsAvailable; index < CustomizeArcade.MAX_ITEMS_PER_OPTION; index++)
                  {
                      this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(index, false);
                  }
              }

              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
              {
                  for (int index = mWalls.mNumItemsAvailable; index < CustomizeArcade.MAX_ITEMS_PER_OPTION; index++)
                  {
                      this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(index, false);
                  }
              }

              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
              {
                  for (int index = mGraphics.mNumItemsAvailable; index < CustomizeArcade.MAX_ITEMS_PER_OPTION; index++)
                  {
                      this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(index, false);
                  }
              }

              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
              {
                  for (int index = mNeon.mNumItemsAvailable; index < CustomizeArcade.MAX_ITEMS_PER_OPTION; index++)
                  {
                      this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(index, false);
                  }
              }

              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
              {
                  for (int index = mPower.mNumItemsAvailable; index < CustomizeArcade.MAX_ITEMS_PER_OPTION; index++)
                  {
                      this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(index, false);
                  }
              }

              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
              {
                  for (int index = mSeasonal.mNumItemsAvailable; index < CustomizeArcade.MAX_ITEMS_PER_OPTION; index++)
                  {
                      this.ArcadecraftGame.mGUIManager.SetEnableStateForWidget(index, false);
                  }
              }
          }
      }

      //--------------------------------------------------
      public void Toggle(GameTime game_time)
      {
          //Toggle the View (aka Mouse Visibility)
          if (mCustomizeArcadeEnabled == false)
          {
              // Opening goes through Enable. Closing plays the back cue first and then calls
              // Disable.
              Enable();
          }
          else
          {
              this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());

              Disable(game_time);
          }

          //reset our selection
          if (mCustomizeArcadeEnabled)
          {
              // After opening, the cursor is reset to pillars with the pillar item count. Closing
              // keeps the last category.
              mCurrentCustomize_Option     = eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS;
              mNumItemsAvailable           = mPillars.mNumItemsAvailable;
          }
          else
          {
          }
      }

      //--------------------------------------------------
      public bool IsEnabled()
      {
          return mCustomizeArcadeEnabled;
      }

      //--------------------------------------------------
      public bool IsCustomizeArcadeMenuSelectionActive()
      {
          // Both state queries also require the menu to be open, so a leftover mCurrentState after
          // closing reports false.
          return ((mCustomizeArcadeEnabled == true) && (mCurrentState == eStates.CUSTOMIZE_ARCADE__MENU_SELECT));
      }

      //--------------------------------------------------
      public bool IsCustomizeArcadeItemSelectionActive()
      {
          return ((mCustomizeArcadeEnabled == true) && (mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT));
      }

      //------------------------------------------------------------------
      public void DrawText(SpriteBatch sprite_batch)
      {
          // Nothing is drawn while the menu is closed. The category list is drawn in both states,
          // the item grid only in item selection, and the close box after them.
          if (mCustomizeArcadeEnabled == false)
          {
              return;
          }

          DisplayCustomizeArcade_Menu(sprite_batch);

          //Display the item screen
          if(mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT)
          {
              // Takes a struct copy of the current category. The ref passes that copy rather than
              // the helper's field, though the items array is shared.
              tCustomizeOptionInfo current_customize_option = GetCurrentCustomizeOption();
              DisplayCurrentCustomize_Items(sprite_batch, ref current_customize_option);
          }

          this.ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
      }

      //------------------------------------------------------------------
      private void DisplayCustomizeArcade_Menu(SpriteBatch sprite_batch)
      {
          // Uses the larger font when the game asks for high-definition text.
          SpriteFont temp_font = this.ArcadecraftGame.mcFont_17;
          if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText() == true)
          {
              temp_font        = this.ArcadecraftGame.mcFont_22;
          }


          //The selector itself
          int x = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * mStoreManager.SELECTOR_POSITION_X));
          // Selector row: panel top plus panel height times (SELECTOR_POSITION_Y + option index *
          // TEXT_LINE_CARRIAGE). For NEON (4) that is SELECTOR_POSITION_Y plus four line steps.
          // This lines up with the text only while every earlier category has menu text, since
          // text rows advance only for non-empty text.
          float selector_position_y_offset = mStoreManager.SELECTOR_POSITION_Y + (((int)mCurrentCustomize_Option) * mStoreManager.TEXT_LINE_CARRIAGE);
          int y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * selector_position_y_offset));
          mStoreManager.DrawFESelector(sprite_batch, x, y);

          //Store Text
          x = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * mStoreManager.TEXT_POSITION_X));
          y = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * mStoreManager.TEXT_POSITION_Y));

          // Text rows are laid out by a running selector_index that advances only when a category
          // has menu text, so an empty text leaves no gap.
          selector_position_y_offset      = 0.0f;
          int selector_index              = 0;
          for (int index = 0; index < ((int)eCustomizeOptions.Count); index++)
          {
              string text_to_draw           = "";
              float  store_item_cost        = 0.0f;

              // Maps each enum value to its helper's menu text and category price.
              if (index == ((int)eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS))
              {
                  text_to_draw              = mPillars.mCustomizeOption_Pillars.mMenuText;
                  store_item_cost           = mPillars.mCustomizeOption_Pillars.mCost;
              }
              else if (index == ((int)eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS))
              {
                  text_to_draw              = mFloors.mCustomizeOption_Floors.mMenuText;
                  store_item_cost           = mFloors.mCustomizeOption_Floors.mCost;
              }
              else if (index == ((int)eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS))
              {
                  text_to_draw              = mWalls.mCustomizeOption_Walls.mMenuText;
                  store_item_cost           = mWalls.mCustomizeOption_Walls.mCost;
              }
              else if (index == ((int)eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS))
              {
                  text_to_draw              = mGraphics.mCustomizeOption_Graphics.mMenuText;
                  store_item_cost           = mGraphics.mCustomizeOption_Graphics.mCost;
              }
              else if (index == ((int)eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON))
              {
                  text_to_draw              = mNeon.mCustomizeOption_Neon.mMenuText;
                  store_item_cost           = mNeon.mCustomizeOption_Neon.mCost;
              }
              else if (index == ((int)eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER))
              {
                  text_to_draw              = mPower.mCustomizeOption_Power.mMenuText;
                  store_item_cost           = mPower.mCustomizeOption_Power.mCost;
              }
              else if (index == ((int)eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL))
              {
                  text_to_draw              = mSeasonal.mCustomizeOption_Seasonal.mMenuText;
                  store_item_cost           = mSeasonal.mCustomizeOption_Seasonal.mCost;
              }
              else
              {
                  //nothing past these
              }

              // A category with empty menu text draws neither a name nor a price.
              if (text_to_draw != "")
              {
                  Color draw_color          = this.ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;
                  draw_color                = Color.White;

                  this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, temp_font, text_to_draw, new Vector2(x, y), draw_color);

                  //Money amount
                  text_to_draw              = "$" + store_item_cost.ToString("0,0.00", CultureInfo.CurrentCulture);
                  // The price is formatted with digit grouping and two decimals in the current
                  // culture, so 1500 becomes "$1,500.00" under a culture with comma grouping. The
                  // result is then passed through RemoveUnsupportedCharsFromString.
                  this.ArcadecraftGame.RemoveUnsupportedCharsFromString( ref text_to_draw);
                  Vector2 text_position     = Vector2.Zero;
                  // Right-aligned: the measured width is subtracted from the cost column position,
                  // so prices of different lengths share a right edge.
                  text_position.X           = (int)(mStoreManager.mStoreMenuPanel_PosX + (mStoreManager.mStoreMenuPanel_Width * mStoreManager.TEXT_POSITION__FOR_COST_X));
                  Vector2 text_dimensions   = temp_font.MeasureString(text_to_draw);
                  text_position.X          -= text_dimensions.X;
                  text_position.Y           = y;
                  this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, temp_font, text_to_draw, text_position, draw_color);

                  // The next row is computed from TEXT_POSITION_Y, not from the selector's base Y.
                  selector_index           += 1;
                  selector_position_y_offset= mStoreManager.TEXT_POSITION_Y + ((float)selector_index) * mStoreManager.TEXT_LINE_CARRIAGE;
                  y                         = (int)(mStoreManager.mStoreMenuPanel_PosY + (mStoreManager.mStoreMenuPanel_Height * selector_position_y_offset));
              }
          }
      }

      //------------------------------------------------------------------
      private void DisplayCurrentCustomize_Items(SpriteBatch sprite_batch, ref tCustomizeOptionInfo current_customize_option)
      {
          // Smaller fonts than the category list: 12, or 17 for high-definition text.
          SpriteFont temp_font = this.ArcadecraftGame.mcFont_12;
          if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText() == true)
          {
              temp_font        = this.ArcadecraftGame.mcFont_17;
          }


          Color draw_color          = Color.White;
          // Drawn dimmed while the category list has input, and at full opacity in item selection.
          if (mCurrentState == eStates.CUSTOMIZE_ARCADE__MENU_SELECT)
          {
              draw_color.A          = (byte)TRANS;
          }

          Texture2D  draw_texture   = null;
          Vector2    draw_vector2   = Vector2.Zero;
          int item_row              = 0;
          int item_col              = -1;
          // Selector size scaled for the current resolution. It is also used below to centre the
          // captions under each slot.
          int draw_width            = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mItemSelectorTexture.Width);
          int draw_height           = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mItemSelectorTexture.Height);
          float draw_position_x     = 0;
          float draw_position_y     = 0;
          int temp_width            = 0;
          int temp_height           = 0;

          // Picks the preview for the current category. Any value not matched above, including
          // walls, uses the wall preview.
          if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
          {
              draw_texture          = mCustomFloorOptionsTexture;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
          {
              draw_texture          = mCustomGraphicOptionsTexture;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
          {
              draw_texture          = mCustomNeonOptionsTexture;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
          {
              draw_texture          = mCustomPillarOptionsTexture;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
          {
              draw_texture          = mCustomPowerOptionsTexture;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
          {
              draw_texture          = mCustomSeasonalOptionsTexture;
          }
          else
          {
              draw_texture          = mCustomWallOptionsTexture;
          }

          //Options
          draw_position_x               = ICON_X_START_POS;
          // The category preview is anchored at the grid's top-left and drawn at a
          // resolution-scaled size.
          draw_vector2.X                = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * draw_position_x));

          draw_position_y               = ICON_Y_START_POS;
          draw_vector2.Y                = (int)(0 + (this.ArcadecraftGame.gScreenSize_Height * draw_position_y));

          temp_width                    = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(draw_texture.Width);
          temp_height                   = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(draw_texture.Height);

          sprite_batch.Draw(draw_texture, new Rectangle( (int)(draw_vector2.X), (int)(draw_vector2.Y), temp_width, temp_height ), null, draw_color);

          // Slot i is drawn at column i % 3, row i / 3. item_col starts at -1, increments per slot
          // and resets at slots 3 and 6, where the row advances. Example at 1280x720: slot 4 is
          // row 1, column 1, so x = 1280 * (0.565 + 0.11) = 864 and y = 720 * (0.237 + 0.209) =
          // 321.
          for (int row_counter = 0; row_counter < mNumItemsAvailable; row_counter++)
          {
              item_col                  = item_col + 1;

              if (row_counter == 3)
              {
                  item_row              = item_row + 1;
                  item_col              = 0;
              }
              else if (row_counter == 6)
              {
                  item_row              = item_row + 1;
                  item_col              = 0;
              }

              draw_position_x           = ICON_X_START_POS + (item_col * ICON_SPACING_X);
              draw_vector2.X            = (int)(0 + (this.ArcadecraftGame.gScreenSize_Width * draw_position_x));

              draw_position_y           = ICON_Y_START_POS + (item_row * ICON_SPACING_Y);
              draw_vector2.Y            = (int)(0 + (this.ArcadecraftGame.gScreenSize_Height * draw_position_y));


              // The lock icon takes precedence over the ownership check mark. Either is drawn one
              // icon height below the slot position, and the Y shift is undone so later steps
              // start from the slot position.
              if (current_customize_option.mItems[row_counter].mItemIsLocked == true)
              {
                  //draw slightly below current position so its on the left-side of item
                  temp_width            = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mItemTexture_Locked.Width);
                  temp_height           = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mItemTexture_Locked.Height);
                  draw_vector2.Y        += temp_height;
                  sprite_batch.Draw(mItemTexture_Locked, new Rectangle((int)(draw_vector2.X), (int)(draw_vector2.Y), temp_width, temp_height), null, draw_color);
                  draw_vector2.Y        -= temp_height;
              }
              else if (current_customize_option.mItems[row_counter].mUserOwnsItem == true)
              {
                  //draw slightly below current position so its on the left-side of item
                  temp_width            = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mItemTexture_CheckMark.Width);
                  temp_height           = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mItemTexture_CheckMark.Height);
                  draw_vector2.Y        += temp_height;
                  sprite_batch.Draw(mItemTexture_CheckMark, new Rectangle((int)(draw_vector2.X), (int)(draw_vector2.Y), temp_width, temp_height), null, draw_color);
                  draw_vector2.Y        -= temp_height;
              }

              // The pulsing selector marks the cursor slot only in item selection. It is offset up
              // and left by the selector offsets and sized to the scaled selector texture.
              if ((mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT) && (mCurrentCustomize_Item == row_counter))
              {
                  Color temp_draw_color     = Color.White;
                  temp_draw_color.A         = (byte)mFESelectorTransparency;

                  float selector_x          = draw_vector2.X;
                  float selector_y          = draw_vector2.Y;
                  selector_x               -= SELECTOR_OFFSET_X;
                  selector_y               -= SELECTOR_OFFSET_Y;
                  sprite_batch.Draw(mItemSelectorTexture, new Rectangle((int)(selector_x), 
                                                                        (int)(selector_y),
                                                                        draw_width, draw_height), 
                                                                        null, temp_draw_color);
              }

              // Caption anchor: the middle of the selector box moved left by SELECTOR_OFFSET_X,
              // and the box bottom raised by DETAILS_OFFSET_Y. Subtracting half the measured text
              // size centres the caption horizontally; Y is then restored so the caption's top,
              // not its middle, sits on the anchor.
              draw_vector2.X           += (draw_width / 2.0f) - SELECTOR_OFFSET_X;
              draw_vector2.Y           += draw_height + ITEM_TEXT_OFFSET_Y - DETAILS_OFFSET_Y;

              string itemDetails        = current_customize_option.mItems[row_counter].mDetails;

              float start_y             = draw_vector2.Y;
              draw_vector2              = new Vector2(draw_vector2.X, draw_vector2.Y);
              Vector2 shadow_text_size  = temp_font.MeasureString(itemDetails);
              draw_vector2             -= shadow_text_size / 2.0f;
              draw_vector2.Y            = start_y;

              this.ArcadecraftGame.DrawStringWithShadow(sprite_batch, temp_font, itemDetails, draw_vector2, draw_color);
          }
      }

      //--------------------------------------------------
      private void ProcessInput(GameTime game_time)
      {
          //if we are in the editor mode, skip all input
          if ((this.ArcadecraftGame.mSceneInterface.Editor != null) && (this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached == true))
          {
              return;
          }

          // An attached editor or any of these overlays suppresses all menu input for the frame,
          // including back and the close box, so the menu stays open beneath them.
          if (this.ArcadecraftGame.IsPauseMenuEnabled() == true ||
              this.ArcadecraftGame.IsConfirmationDialogEnabled() == true ||
              this.ArcadecraftGame.IsMessageDialogEnabled() == true ||
              this.ArcadecraftGame.IsDebugMenuActive() == true ||
              this.ArcadecraftGame.IsSummaryScreenEnabled() == true ||
              this.ArcadecraftGame.IsArcadeRoomInfoEnabled() == true ||
              this.ArcadecraftGame.IsBookKeeperDialogEnabled() == true ||
              this.ArcadecraftGame.IsDebugMenu_FreeCam() == true
             )
          {
              return;
          }

          //need to wait for the user´s initial mouse down click ot release first
          if (mWaitForMouseUp == true)
          {
              // While the left button from the click that changed state is still held, nothing
              // below runs. Once it is released, the flag clears and input proceeds in the same
              // frame.
              InputManager.tMouseInfo mouse_info = this.ArcadecraftGame.mInputManager.mMouseInfo;
              if (mouse_info.mMouseLeftDown == false)
              {
                  mWaitForMouseUp = false;
              }
              else
              {
                  return;
              }
          }

          //------------------------------------------------------------
          bool escape_back_key     = (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                                      this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                                      this.ArcadecraftGame.ButtonWasJustPressed(Buttons.Start));
          // Back comes from the configured back key or button, or Start. Which close widget counts
          // depends on the state: 7 on the category list, 9 on the item grid.
          bool close_button_clicked  = (((mCurrentState == eStates.CUSTOMIZE_ARCADE__MENU_SELECT)    && ((this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET))) ||
                                        ((mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT)    && ((this.ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON__FOR_ITEMS_WIDGET))));
          if ((escape_back_key == true) || 
              (close_button_clicked == true) )
          {
              // Only keyboard or controller back hides the cursor; a mouse click on the close box
              // leaves it visible.
              if (escape_back_key == true)
              {
                  this.ArcadecraftGame.HideCursorDuringInput();
              }

              this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());

              // From the category list, back closes the whole menu through Toggle, then toggles
              // the pause menu and returns at once.
              if (mCurrentState == eStates.CUSTOMIZE_ARCADE__MENU_SELECT)
              {
                  Toggle(game_time);
                  if (escape_back_key == true)
                  {
                      this.ArcadecraftGame.HideCursorDuringInput();
                  }
                  this.ArcadecraftGame.TogglePauseMenu();
                  return;
              }
              else if (mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT)
              {
                  //back out of the menu a step
                  mCurrentState                 = eStates.CUSTOMIZE_ARCADE__MENU_SELECT;
                
                  // From the item grid, back returns one level. The state is set before SetupGUI
                  // so the list screen gets all its widgets enabled, and the mouse-up wait keeps
                  // the same click from selecting a category.
                  mWaitForMouseUp               = true;

                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_MENU);

                  // Unloads the 3D content of the category being left. Floors, graphics, pillars
                  // and walls have a call here; the other categories do not.
                  if (mCurrentCustomize_Option      == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
                  {
                      mFloors.UnloadContentManager_FLOORS();
                  }
                  else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
                  {
                      mGraphics.UnloadContentManager_GRAPHICS();
                  }
                  else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
                  {
                      mPillars.UnloadContentManager_PILLARS();
                  }
                  else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
                  {
                      mWalls.UnloadContentManager_WALLS();
                  }
                  else
                  {
                  }
              }
              else
              {
              }
          }

          // Dispatch uses the state as it now stands. After backing out of the item grid, the
          // category list handler runs in the same frame and checks the pending mouse-up wait
          // again.
          if (mCurrentState == eStates.CUSTOMIZE_ARCADE__MENU_SELECT)
          {
              ProcessInput_Menu(game_time);
          }
          else if (mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT)
          {
              ProcessInput_Items(game_time);
          }
          else
          {
          }
      }

      //--------------------------------------------------
      private void ProcessInput_Menu(GameTime game_time)
      {
          //need to wait for the user´s initial mouse down click ot release first
          if (mWaitForMouseUp == true)
          {
              InputManager.tMouseInfo mouse_info = this.ArcadecraftGame.mInputManager.mMouseInfo;
              if (mouse_info.mMouseLeftDown == false)
              {
                  mWaitForMouseUp = false;
              }
              else
              {
                  return;
              }
          }

          // Down steps to the next category and wraps from SEASONAL (6, the last before Count) to
          // PILLARS; up wraps the other way. Both refresh mNumItemsAvailable so the grid and item
          // navigation use the new category's count.
          if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_DOWN())
          {
              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

              if (mCurrentCustomize_Option < eCustomizeOptions.Count - 1)
              {
                  mCurrentCustomize_Option = (eCustomizeOptions)((int)(mCurrentCustomize_Option) + 1);
              }
              else
              {
                  mCurrentCustomize_Option = eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS;
              }

              mNumItemsAvailable  = GetNumItemsAvailableForCurrentOption();

              this.ArcadecraftGame.HideCursorDuringInput();
          }
          else if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_UP())
          {
              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

              if (mCurrentCustomize_Option > 0)
              {
                  mCurrentCustomize_Option = (eCustomizeOptions)((int)(mCurrentCustomize_Option) - 1);
              }
              else
              {
                  mCurrentCustomize_Option = eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL;
              }

              mNumItemsAvailable  = GetNumItemsAvailableForCurrentOption();

              this.ArcadecraftGame.HideCursorDuringInput();
          }
          else if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mKey) ||
                   this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mButton) ||
                   (this.ArcadecraftGame.GetLastWidgetClicked() != GUIManager.INVALID_WIDGET_INDEX && this.ArcadecraftGame.IsInitialMouseClick() == true)
                  )
          {
              // Selection accepts the buy key or button, or a click on any widget on its first
              // press. The clicked widget's index is not used here; the category that opens is
              // mCurrentCustomize_Option.
              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

              // Flushing keeps the same key or button press from being read again by the item
              // handler.
              this.ArcadecraftGame.FlushKeyboardAndController();

              mCurrentState             = eStates.CUSTOMIZE_ARCADE__ITEM_SELECT;

              mWaitForMouseUp           = true;

              tCustomizeOptionInfo current_customize_options = GetCurrentCustomizeOption();
              // The cursor starts on the category's chosen item, or on slot 0 when none has been
              // chosen (-1).
              if (current_customize_options.mCurrentCustomizedItemChosen == INVALID_CUSTOMIZED_ITEM_CHOSEN)
              {
                  //0th item is always enabled
                  mCurrentCustomize_Item = ITEM_INDEX__NONE;
              }
              else
              {
                  mCurrentCustomize_Item = current_customize_options.mCurrentCustomizedItemChosen;
              }

              // Each category has its own GUI screen. mCurrentState is already ITEM_SELECT at this
              // point, so SetupGUI also disables the unused item widgets.
              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
              {
                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_PILLARS);
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
              {
                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_FLOORS);
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
              {
                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_WALLS);
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
              {
                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_GRAPHICS);
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
              {
                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_NEON);
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
              {
                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_POWER);
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
              {
                  SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__CUSTOMIZE_SEASONAL);
              }
              else
              {
              }
          }
      }

      //--------------------------------------------------
      private void ProcessInput_Items(GameTime game_time)
      {
          int item_jump_offset;
          if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_DOWN())
          {
              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

              // Moving below the last row wraps to the top row in the same column.
              mCurrentCustomize_Item += 3;

              if (mCurrentCustomize_Item >= mNumItemsAvailable)
              {
                  // item_jump_offset is the count of empty slots, reduced mod 3 once it reaches 3.
                  // Example with 7 items: slot 5 + 3 = 8, the offset is 2, 8 - 7 - 2 = -1, and 3 +
                  // (-1) = 2, which is the slot directly above. With 9 items, slot 7 + 3 = 10
                  // gives 10 - 9 - 0 = 1.
                  item_jump_offset  = MAX_ITEMS_PER_OPTION - mNumItemsAvailable;
                  if (item_jump_offset >= 3)
                  {
                      item_jump_offset %= 3;
                  }

                  mCurrentCustomize_Item = mCurrentCustomize_Item - mNumItemsAvailable - item_jump_offset;
                  if (mCurrentCustomize_Item < 0)
                  {
                      mCurrentCustomize_Item = 3 + mCurrentCustomize_Item;
                  }
              }

              this.ArcadecraftGame.HideCursorDuringInput();
          }
          else if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_UP())
          {
              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

              mCurrentCustomize_Item += -3;

              if (mCurrentCustomize_Item < 0)
              {
                  // Moving above the top row wraps to the lowest slot in the same column. Example
                  // with 7 items: slot 2 - 3 = -1, the offset is 2, and 7 - 1 + 2 = 8. That is
                  // past the last slot, so 3 is taken off to give 5. From slot 0: 7 - 3 + 2 = 6,
                  // the first slot of the bottom row.
                  item_jump_offset  = MAX_ITEMS_PER_OPTION - mNumItemsAvailable;
                  if (item_jump_offset >= 3)
                  {
                      item_jump_offset %= 3;
                  }

                  mCurrentCustomize_Item = mNumItemsAvailable + mCurrentCustomize_Item + item_jump_offset;
                  if (mCurrentCustomize_Item >= mNumItemsAvailable)
                  {
                      mCurrentCustomize_Item -= 3;
                  }
              }

              this.ArcadecraftGame.HideCursorDuringInput();
          }

          // Left and right are tested separately from up and down, so one frame can move the
          // cursor both vertically and horizontally. Left wraps from slot 0 to the last slot.
          if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_LEFT())
          {
              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

              mCurrentCustomize_Item -= 1;
              if (mCurrentCustomize_Item < 0)
              {
                  mCurrentCustomize_Item = mNumItemsAvailable - 1;
              }

              this.ArcadecraftGame.HideCursorDuringInput();
          }

          // Right wraps from the last slot to slot 0. The buy branch below is chained to this
          // test, so a purchase is read only on frames without a right move.
          if (this.ArcadecraftGame.IsLeftStickInDeadZone() == false && this.ArcadecraftGame.IsUsersInputRequest_RIGHT())
          {
              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());

              mCurrentCustomize_Item += 1;
              if (mCurrentCustomize_Item >= mNumItemsAvailable)
              {
                  mCurrentCustomize_Item = ITEM_INDEX__NONE;
              }

              this.ArcadecraftGame.HideCursorDuringInput();
          }
          else if (this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mKey) ||
                   this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy.mButton) ||
                   (this.ArcadecraftGame.GetLastWidgetClicked() != GUIManager.INVALID_WIDGET_INDEX && this.ArcadecraftGame.IsInitialMouseClick() == true)
                  )
          {
              //a touch screen needs to have its queue flush so we don't have unused inputs
              this.ArcadecraftGame.FlushKeyboardAndController();

              //we need to make sure we are in the item menu when we click this button
              if (mCurrentState == eStates.CUSTOMIZE_ARCADE__ITEM_SELECT)
              {
                  // Works on a copy of the category data; the ownership and lock flags are read
                  // from the shared items array.
                  tCustomizeOptionInfo current_customize_options = GetCurrentCustomizeOption();
                  // A locked slot plays the unavailable cue and does nothing else.
                  if (current_customize_options.mItems[mCurrentCustomize_Item].mItemIsLocked == false)
                  {
                      this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject());

                      if (current_customize_options.mItems[mCurrentCustomize_Item].mUserOwnsItem == false)
                      {
                          //since they do not own it, they can buy it (if they have enough money)
                          float item_cost       = current_customize_options.mCost;
                          // The price is the category-wide mCost. When the currency is below it, a
                          // message dialog appears instead of a purchase; at exactly the price,
                          // the purchase goes ahead.
                          if (this.ArcadecraftGame.GetCurrentCurrency() < item_cost)
                          {
                              //no need to go to next screen, put up a warning dialog and bail out
                              this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", this.ArcadecraftGame.GetAudioCameraObject());
                              this.ArcadecraftGame.EnableMessageDialog("You don't have enough money\nto buy this custom item.", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);
                          }
                          else
                          {
                              //Switch to our confirmation message so the user knows they bought something
                              string customized_item  = current_customize_options.mItems[mCurrentCustomize_Item].mDetails;

                              // The confirmation label is the item's details plus a category word,
                              // so details "Red" on floors give "Red Floor". Power uses a fixed
                              // label, and seasonal uses a fixed name per slot.
                              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
                              {
                                  customized_item += " Floor";
                              }
                              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
                              {
                                  customized_item += " Walls";
                              }
                              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
                              {
                                  customized_item += " Pillars";
                              }
                              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
                              {
                                  customized_item += " Graphics";
                              }
                              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
                              {
                                  customized_item += " Neon";
                              }
                              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
                              {
                                  customized_item = "Power Box Upgrade";
                              }
                              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
                              {
                                  // Seasonal slot 1 has its money and storage space checked
                                  // through the store manager using the tree's machine definition.
                                  // When the check fails, the press is ignored with no dialog. Any
                                  // other seasonal slot is labelled as the pumpkin.
                                  if (mCurrentCustomize_Item == 1)
                                  {
                                      //this is the Christmas tree, so we need to check to see if the user has enough
                                      //free space in their arcade to buy this item.  To do this, we need to get the
                                      //Christmas Tree's ArcadeMachine info
                                      int arcade_index                    = this.ArcadecraftGame.GetArcadeMachineStoreIndex_FromGameTitle("Christmas Tree");
                                      ArcadeMachineDefinition machine_def = this.ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle("Christmas Tree");
                                      int return_arcade_machine_index     = -1;
                                      int return_next_available_index     = -1;
                                      float return_machine_x              = 0.0f;
                                      float return_machine_d              = 0.0f;
                                      bool user_can_buy                   = mStoreManager.DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(game_time, machine_def, item_cost, ref return_arcade_machine_index, ref return_next_available_index, ref return_machine_x, ref return_machine_d);
                                      if (user_can_buy == false)
                                      {
                                          //ignore this button because they can't buy it at this time
                                          return;
                                      }

                                      customized_item    = "Christmas Tree";
                                  }
                                  else
                                  {
                                      customized_item    = "Pumpkin";
                                  }
                              }

                              // The purchase is not applied here; the label and price go to the
                              // game's confirmation dialog.
                              this.ArcadecraftGame.ConfirmCustomizedItemToBuy(customized_item, item_cost);
                          }
                      }
                      else
                      {
                          //since the user already owns it, we just need to toggle it off/on
                          DisableLastItemAndEnableCurrentItem(game_time);
                          // An owned item is switched to directly with no charge, and the whole
                          // menu is then closed through the game object.
                          this.ArcadecraftGame.DisableCustomizeMenu(game_time);
                      }
                  }
                  else
                  {
                      this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", this.ArcadecraftGame.GetAudioCameraObject());
                  }
              }
          }
      }

      //--------------------------------------------------
      private tCustomizeOptionInfo GetCurrentCustomizeOption()
      {
          // Returns a struct copy of the helper's option data; see tCustomizeOptionInfo for what
          // is shared. A value outside the seven categories falls back to floors.
          if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
          {
              return mFloors.mCustomizeOption_Floors;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
          {
              return mWalls.mCustomizeOption_Walls;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
          {
              return mPillars.mCustomizeOption_Pillars;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
          {
              return mGraphics.mCustomizeOption_Graphics;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
          {
              return mNeon.mCustomizeOption_Neon;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
          {
              return mPower.mCustomizeOption_Power;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
          {
              return mSeasonal.mCustomizeOption_Seasonal;
          }

          return mFloors.mCustomizeOption_Floors;
      }

      //--------------------------------------------------
      public int GetNumItemsAvailableForCurrentOption()
      {
          // A value outside the seven categories yields 0, which makes the item grid draw no
          // slots.
          int num_items_available    = 0;
          if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
          {
              num_items_available = mFloors.mNumItemsAvailable;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
          {
              num_items_available = mWalls.mNumItemsAvailable;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
          {
              num_items_available = mPillars.mNumItemsAvailable;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
          {
              num_items_available = mGraphics.mNumItemsAvailable;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
          {
              num_items_available = mNeon.mNumItemsAvailable;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
          {
              num_items_available = mPower.mNumItemsAvailable;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
          {
              num_items_available = mSeasonal.mNumItemsAvailable;
          }
          else
          {
              //should never get here
          }
          return num_items_available;
      }

      //--------------------------------------------------
      public bool BuyCustomizedItemConfirmed(GameTime game_time)
      {
          // Applies a confirmed purchase. It switches to the cursor's item first, and only if that
          // succeeds lets the category helper run its own purchase step. Returns the switch
          // result, which is false when enabling threw.
          tCustomizeOptionInfo current_customize_options = GetCurrentCustomizeOption();

          bool enable_next_arcade_machine               = DisableLastItemAndEnableCurrentItem(game_time);
          if (enable_next_arcade_machine == true)
          {
              if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
              {
                  mFloors.BuyCustomizedItemConfirmed();
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
              {
                  mWalls.BuyCustomizedItemConfirmed();
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
              {
                  mPillars.BuyCustomizedItemConfirmed();
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
              {
                  mGraphics.BuyCustomizedItemConfirmed();
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
              {
                  mNeon.BuyCustomizedItemConfirmed();
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
              {
                  mPower.BuyCustomizedItemConfirmed();
              }
              else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
              {
                  mSeasonal.BuyCustomizedItemConfirmed();
              }
              else
              {
              }
          }

          return enable_next_arcade_machine;
      }

      //--------------------------------------------------

      //--------------------------------------------------
      public bool DoesUserOwnAtLeastOneOfEachCustomizedItem()
      {
          // True only when floors, graphics, neon, pillars and walls each report an owned item;
          // power and seasonal are not consulted. Evaluation stops at the first false.
          bool all_have_at_least_one = false;
          all_have_at_least_one = mFloors.DoesUserOwnAtLeastOneItem() && mGraphics.DoesUserOwnAtLeastOneItem() && mNeon.DoesUserOwnAtLeastOneItem() && mPillars.DoesUserOwnAtLeastOneItem() && mWalls.DoesUserOwnAtLeastOneItem();
          return all_have_at_least_one;
      }

      //--------------------------------------------------
      private bool DisableLastItemAndEnableCurrentItem(GameTime game_time)
      {
          // Returns true when the category ends in the requested state, and false only when
          // enabling the item threw.
          tCustomizeOptionInfo current_customize_option = GetCurrentCustomizeOption();
          // Selecting the already chosen slot changes nothing.
          if (mCurrentCustomize_Item == current_customize_option.mCurrentCustomizedItemChosen)
          {
              //nothing to do so just bail out
              return true;
          }

          //------------
          //Sanity check, for the power upgrades, if the user already owns the item, make
          //sure the power is back on to show the cool graphics/lights.
          //NOTE: This is in the event they had more than one value for Power.  Since we
          //only show the highest power owned, they can select a lower power level and this
          //part of the function gets called (with some messed up data)
          if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
          {
              if (current_customize_option.mItems[mCurrentCustomize_Item].mUserOwnsItem == true)
              {
                  return true;
              }
          }

          //---------------
          //disable the last customize item and enable the new item
          tCustomizeOptionInfo new_customize_option       = current_customize_option;

          // The ownership flag lands in the shared items array, but the chosen index lives only in
          // this copy. The copy is therefore written back into the matching helper below.
          new_customize_option.mItems[mCurrentCustomize_Item].mUserOwnsItem = true;
          new_customize_option.mCurrentCustomizedItemChosen                 = mCurrentCustomize_Item;

          if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
          {
              mFloors.mCustomizeOption_Floors           = new_customize_option;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
          {
              mWalls.mCustomizeOption_Walls             = new_customize_option;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
          {
              mPillars.mCustomizeOption_Pillars         = new_customize_option;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
          {
              mGraphics.mCustomizeOption_Graphics       = new_customize_option;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
          {
              mNeon.mCustomizeOption_Neon               = new_customize_option;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
          {
              mPower.mCustomizeOption_Power             = new_customize_option;
          }
          else if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
          {
              mSeasonal.mCustomizeOption_Seasonal       = new_customize_option;
          }


          //only keep track of this item if they didn't buy the 0th item that has no changes
          if ((mCurrentCustomize_Item != 0) || 
              (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL))   //NOTE: the Seasonal tree/pumpkin are both 0th
          {
              // Enabling can throw. Any exception marks the slot unowned, disables the category,
              // moves the cursor to slot 0, saves the game, requests a collection and returns
              // false. The enable call's own bool result is not checked.
              try
              {
                  bool from_a_load_game = false;

                  EnableCurrentCustomizeditem(game_time, mCurrentCustomize_Option, from_a_load_game);
                  // Power plays a restore cue. Neon also re-selects the game camera when a
                  // GameTime is available.
                  if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
                  {
                      this.ArcadecraftGame.mcAudioManager.Play3DCue("PowerRestored", this.ArcadecraftGame.GetAudioCameraObject());
                  }
                  if (mCurrentCustomize_Option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
                  {
                      if (game_time != null)
                      {
                          //note: we can update this here because we already update the ArcadeCraftGame.Update() func
                          bool update_framebasedtimer = false;
                          this.ArcadecraftGame.SetGameCameraTo_Selected(game_time, update_framebasedtimer);
                      }
                  }
              }
              catch
              {
                  this.ArcadecraftGame.EnableMessageDialog("Sorry, you are unable to buy\ncustomized items right now.", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);
                  new_customize_option.mItems[mCurrentCustomize_Item].mUserOwnsItem = false;

                  DisableCurrentCustomizeditem(game_time, mCurrentCustomize_Option);
                  mCurrentCustomize_Item = ITEM_INDEX__NONE;

                  //the serialization process loads all the data, so this could have been partially executed code.
                  //So save the game now so that this doesn't interfere with the save game (or make the save game
                  //inaccurate)
                  this.ArcadecraftGame.SaveGame(game_time);
                  this.ArcadecraftGame.Request_GarbageCollection();
                  return false;
              }
          }
          else
          {
              // For categories other than seasonal, slot 0 is the plain look, so the category's
              // item is turned off instead of enabled.
              DisableCurrentCustomizeditem(game_time, mCurrentCustomize_Option);
          }

          return true;
      }

      //--------------------------------------------------
      private bool EnableCurrentCustomizeditem(GameTime game_time, eCustomizeOptions current_option, bool from_a_load_game)
      {
          // Forwards to the helper for the given category and returns its result, passing
          // from_a_load_game through. Returns false for a value outside the seven categories.
          if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
          {
              return mFloors.EnableCurrentCustomizeditem(game_time, from_a_load_game);
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
          {
              return mWalls.EnableCurrentCustomizeditem(game_time, from_a_load_game);
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
          {
              return mPillars.EnableCurrentCustomizeditem(game_time, from_a_load_game);
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
          {
              return mNeon.EnableCurrentCustomizeditem(game_time, from_a_load_game);
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
          {
              return mGraphics.EnableCurrentCustomizeditem(game_time, from_a_load_game);
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
          {
              return mPower.EnableCurrentCustomizeditem(game_time, from_a_load_game);
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
          {
              return mSeasonal.EnableCurrentCustomizeditem(game_time, from_a_load_game);
          }

          return false;
      }

      //--------
      private void DisableCurrentCustomizeditem(GameTime game_time, eCustomizeOptions current_option)
      {
          // Calls Disable on the helper for the given category. A value outside the seven
          // categories does nothing.
          if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS)
          {
              mFloors.Disable();
          }

          if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS)
          {
              mWalls.Disable();
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS)
          {
              mPillars.Disable();
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
          {
              mNeon.Disable();
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS)
          {
              mGraphics.Disable();
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON)
          {
              mNeon.Disable();
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER)
          {
              mPower.Disable();
          }
          else if (current_option == eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL)
          {
              mSeasonal.Disable();
          }
      }

      //--------------------------------------------------
      public void DisableAllCustomizedItems(bool include_seasonal_items)
      {
          // Disables each helper's current item. Seasonal is included only when asked, so seasonal
          // items can survive a wipe of the others.
          mFloors.Disable();
          mWalls.Disable();
          mPillars.Disable();
          mGraphics.Disable();
          mNeon.Disable();
          mPower.Disable();
          if (include_seasonal_items)
          {
              mSeasonal.Disable();
          }
      }

      //--------------------------------------------------
      public void DisableAndResetAllCustomizedItems_ExceptSeasonal()
      {
          // Disables first and then resets, both with seasonal excluded, so seasonal ownership and
          // timers stay.
          bool include_seasonal_items          = false;
          DisableAllCustomizedItems(include_seasonal_items);

          Reset(include_seasonal_items);
      }

      //--------------------------------------------------
      public void UnloadAllCustomizedContentManagers()
      {
          // Unloads the content managers of floors, walls, pillars, graphics and neon; power and
          // seasonal have no call here.
          mFloors.UnloadContentManager_FLOORS();
          mWalls.UnloadContentManager_WALLS();
          mPillars.UnloadContentManager_PILLARS();
          mGraphics.UnloadContentManager_GRAPHICS();
          mNeon.UnloadContentManager_NEON();
      }

      //--------------------------------------------------
      public void EnableAllCustomizedItemsOwned(GameTime game_time, bool from_a_load_game)
      {
          // Asks each of the seven helpers to enable its current item, in this fixed order, and
          // ignores the results.
          EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS, from_a_load_game);
          EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS, from_a_load_game);
          EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS, from_a_load_game);
          EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS, from_a_load_game);
          EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON, from_a_load_game);
          EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER, from_a_load_game);
          EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL, from_a_load_game);
    }
       
      //--------------------------------------------------
      public bool EnableCustomizedItem_NEON_IfOwned(GameTime game_time, bool from_a_load_game)
      {
          // Neon-only version of the call above; it returns the helper's result.
          return EnableCurrentCustomizeditem(game_time, eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON, from_a_load_game);
      }

      //--------------------------------------------------
      public bool IsPopularityIncreaseTimerEnabledFor_Floors()
      {
          // A popularity timer counts as running while it is strictly above zero; Reset sets each
          // timer to zero.
          return (mFloors.mPopularityIncreaseTimerFor_FloorPurchase > TimeSpan.Zero);
      }

      //--------------------------------------------------
      public bool IsPopularityIncreaseTimerEnabledFor_Graphics()
      {
          return (mGraphics.mPopularityIncreaseTimerFor_GraphicPurchase > TimeSpan.Zero);
      }

      //--------------------------------------------------
      public bool IsPopularityIncreaseTimerEnabledFor_Neon()
      {
          return (mNeon.mPopularityIncreaseTimerFor_NeonPurchase > TimeSpan.Zero);
      }

      //--------------------------------------------------
      public bool IsPopularityIncreaseTimerEnabledFor_Pillars()
      {
          return (mPillars.mPopularityIncreaseTimerFor_PillarPurchase > TimeSpan.Zero);
      }

      //--------------------------------------------------
      public bool IsPopularityIncreaseTimerEnabledFor_Walls()
      {
          return (mWalls.mPopularityIncreaseTimerFor_WallPurchase > TimeSpan.Zero);
      }

      //--------------------------------------------------
      public TimeSpan GetPopularityIncreaseTimerFor_Floors()
      {
          // Returns the stored timer. Serialize persists it as a double of seconds.
          return mFloors.mPopularityIncreaseTimerFor_FloorPurchase;
      }

      //--------------------------------------------------
      public TimeSpan GetPopularityIncreaseTimerFor_Graphics()
      {
          return mGraphics.mPopularityIncreaseTimerFor_GraphicPurchase;
      }

      //--------------------------------------------------
      public TimeSpan GetPopularityIncreaseTimerFor_Neon()
      {
          return mNeon.mPopularityIncreaseTimerFor_NeonPurchase;
      }

      //--------------------------------------------------
      public TimeSpan GetPopularityIncreaseTimerFor_Pillars()
      {
          return mPillars.mPopularityIncreaseTimerFor_PillarPurchase;
      }

      //--------------------------------------------------
      public TimeSpan GetPopularityIncreaseTimerFor_Walls()
      {
          return mWalls.mPopularityIncreaseTimerFor_WallPurchase;
      }

      //------------------------------------------------------------------
      //this function writes or reads the customize data when saving and loading a game
      public bool Serialize(GameTime game_time, BinaryReader reader, BinaryWriter writer, string version_number)      // reader used for LoadGame
      {
          // Writes when a writer is given and reads otherwise, so writing wins if both are passed.
          // Any exception ends in false, including the null dereference when neither a writer nor
          // a reader is passed.
          bool success                 = false;
          // Leading tag. On load, a mismatch returns false without reading further.
          string verify_string         = "CUSTOMIZE_ARCADE";


          try
          {
              if (writer != null)
              {
                  //----------------------
                  //game store items
                  writer.Write(verify_string);

                  // Per-category layout, repeated in the same order on load: for each of
                  // mNumItemsAvailable slots, an Int32 chosen index followed by owned and locked
                  // Booleans. Then come the popularity timer as a double of seconds and the
                  // customized flag. Example with 6 slots: 6 * (4 + 1 + 1) + 8 + 1 = 45 bytes.
                  int full_count_total = 0;

                  //all CustomizeArcade data
                  for (full_count_total = 0; full_count_total < mFloors.mNumItemsAvailable; full_count_total++)
                  {
                      // The chosen index is written once per slot, so it appears N times. On load
                      // each read overwrites the previous one, leaving the value read for the
                      // final slot.
                      writer.Write(mFloors.mCustomizeOption_Floors.mCurrentCustomizedItemChosen);
                      writer.Write(mFloors.mCustomizeOption_Floors.mItems[full_count_total].mUserOwnsItem);
                      writer.Write(mFloors.mCustomizeOption_Floors.mItems[full_count_total].mItemIsLocked);
                  }
                  writer.Write(mFloors.mPopularityIncreaseTimerFor_FloorPurchase.TotalSeconds);
                  writer.Write(mFloors.mHasBeenCustomized);

                  for (full_count_total = 0; full_count_total < mWalls.mNumItemsAvailable; full_count_total++)
                  {
                      writer.Write(mWalls.mCustomizeOption_Walls.mCurrentCustomizedItemChosen);
                      writer.Write(mWalls.mCustomizeOption_Walls.mItems[full_count_total].mUserOwnsItem);
                      writer.Write(mWalls.mCustomizeOption_Walls.mItems[full_count_total].mItemIsLocked);
                  }
                  writer.Write(mWalls.mPopularityIncreaseTimerFor_WallPurchase.TotalSeconds);
                  writer.Write(mWalls.mHasBeenCustomized);

                  for (full_count_total = 0; full_count_total < mPillars.mNumItemsAvailable; full_count_total++)
                  {
                      writer.Write(mPillars.mCustomizeOption_Pillars.mCurrentCustomizedItemChosen);
                      writer.Write(mPillars.mCustomizeOption_Pillars.mItems[full_count_total].mUserOwnsItem);
                      writer.Write(mPillars.mCustomizeOption_Pillars.mItems[full_count_total].mItemIsLocked);
                  }
                  writer.Write(mPillars.mPopularityIncreaseTimerFor_PillarPurchase.TotalSeconds);
                  writer.Write(mPillars.mHasBeenCustomized);

                  for (full_count_total = 0; full_count_total < mGraphics.mNumItemsAvailable; full_count_total++)
                  {
                      writer.Write(mGraphics.mCustomizeOption_Graphics.mCurrentCustomizedItemChosen);
                      writer.Write(mGraphics.mCustomizeOption_Graphics.mItems[full_count_total].mUserOwnsItem);
                      writer.Write(mGraphics.mCustomizeOption_Graphics.mItems[full_count_total].mItemIsLocked);
                  }
                  writer.Write(mGraphics.mPopularityIncreaseTimerFor_GraphicPurchase.TotalSeconds);
                  writer.Write(mGraphics.mHasBeenCustomized);

                  for (full_count_total = 0; full_count_total < mNeon.mNumItemsAvailable; full_count_total++)
                  {
                      writer.Write(mNeon.mCustomizeOption_Neon.mCurrentCustomizedItemChosen);
                      writer.Write(mNeon.mCustomizeOption_Neon.mItems[full_count_total].mUserOwnsItem);
                      writer.Write(mNeon.mCustomizeOption_Neon.mItems[full_count_total].mItemIsLocked);
                  }
                  writer.Write(mNeon.mPopularityIncreaseTimerFor_NeonPurchase.TotalSeconds);
                  writer.Write(mNeon.mHasBeenCustomized);

                  // Power has no timer, only the slot records and the customized flag.
                  for (full_count_total = 0; full_count_total < mPower.mNumItemsAvailable; full_count_total++)
                  {
                      writer.Write(mPower.mCustomizeOption_Power.mCurrentCustomizedItemChosen);
                      writer.Write(mPower.mCustomizeOption_Power.mItems[full_count_total].mUserOwnsItem);
                      writer.Write(mPower.mCustomizeOption_Power.mItems[full_count_total].mItemIsLocked);
                  }
                  writer.Write(mPower.mHasBeenCustomized);

                  // Seasonal has no customized flag, but it has two timers: pumpkin, then tree.
                  for (full_count_total = 0; full_count_total < mSeasonal.mNumItemsAvailable; full_count_total++)
                  {
                      writer.Write(mSeasonal.mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen);
                      writer.Write(mSeasonal.mCustomizeOption_Seasonal.mItems[full_count_total].mUserOwnsItem);
                      writer.Write(mSeasonal.mCustomizeOption_Seasonal.mItems[full_count_total].mItemIsLocked);
                  }
                  writer.Write(mSeasonal.mSeasonalPurchases_PumpkinTimer.TotalSeconds);
                  writer.Write(mSeasonal.mSeasonalPurchases_ChristmasTreeTimer.TotalSeconds);


                  success = true;
              }
              else
              {
                  //loading a game
                  string verify = reader.ReadString();
                  // Slot counts come from the helpers' current mNumItemsAvailable, not from the
                  // stream. They must equal the counts in force when the data was written, or
                  // every later field is read from the wrong offset.
                  if (verify == verify_string)
                  {
                      int full_count_total = 0;
                      for (full_count_total = 0; full_count_total < mFloors.mNumItemsAvailable; full_count_total++)
                      {
                          mFloors.mCustomizeOption_Floors.mCurrentCustomizedItemChosen            = reader.ReadInt32();
                          mFloors.mCustomizeOption_Floors.mItems[full_count_total].mUserOwnsItem  = reader.ReadBoolean();
                          mFloors.mCustomizeOption_Floors.mItems[full_count_total].mItemIsLocked  = reader.ReadBoolean();
                      }
                      // TimeSpan.FromSeconds rebuilds the timer from the stored double.
                      mFloors.mPopularityIncreaseTimerFor_FloorPurchase   = TimeSpan.FromSeconds(reader.ReadDouble());
                      mFloors.mHasBeenCustomized                          = reader.ReadBoolean();

                      int wall_num_items_available                         = mWalls.mNumItemsAvailable;
                      for (full_count_total = 0; full_count_total < wall_num_items_available; full_count_total++)
                      {
                          mWalls.mCustomizeOption_Walls.mCurrentCustomizedItemChosen            = reader.ReadInt32();
                          mWalls.mCustomizeOption_Walls.mItems[full_count_total].mUserOwnsItem  = reader.ReadBoolean();
                          mWalls.mCustomizeOption_Walls.mItems[full_count_total].mItemIsLocked  = reader.ReadBoolean();
                      }
                      mWalls.mPopularityIncreaseTimerFor_WallPurchase     = TimeSpan.FromSeconds(reader.ReadDouble());
                      mWalls.mHasBeenCustomized                           = reader.ReadBoolean();

                      int pillar_num_items_available                       = mPillars.mNumItemsAvailable;
                      for (full_count_total = 0; full_count_total < pillar_num_items_available; full_count_total++)
                      {
                          mPillars.mCustomizeOption_Pillars.mCurrentCustomizedItemChosen            = reader.ReadInt32();
                          mPillars.mCustomizeOption_Pillars.mItems[full_count_total].mUserOwnsItem  = reader.ReadBoolean();
                          mPillars.mCustomizeOption_Pillars.mItems[full_count_total].mItemIsLocked  = reader.ReadBoolean();
                      }
                      mPillars.mPopularityIncreaseTimerFor_PillarPurchase = TimeSpan.FromSeconds(reader.ReadDouble());
                      mPillars.mHasBeenCustomized                         = reader.ReadBoolean();

                      int graphics_num_items_available                    = mGraphics.mNumItemsAvailable;
                      for (full_count_total = 0; full_count_total < graphics_num_items_available; full_count_total++)
                      {
                          mGraphics.mCustomizeOption_Graphics.mCurrentCustomizedItemChosen            = reader.ReadInt32();
                          mGraphics.mCustomizeOption_Graphics.mItems[full_count_total].mUserOwnsItem  = reader.ReadBoolean();
                          mGraphics.mCustomizeOption_Graphics.mItems[full_count_total].mItemIsLocked  = reader.ReadBoolean();
                      }
                      mGraphics.mPopularityIncreaseTimerFor_GraphicPurchase   = TimeSpan.FromSeconds(reader.ReadDouble());
                      mGraphics.mHasBeenCustomized                            = reader.ReadBoolean();

                      for (full_count_total = 0; full_count_total < mNeon.mNumItemsAvailable; full_count_total++)
                      {
                          mNeon.mCustomizeOption_Neon.mCurrentCustomizedItemChosen              = reader.ReadInt32();
                          mNeon.mCustomizeOption_Neon.mItems[full_count_total].mUserOwnsItem    = reader.ReadBoolean();
                          mNeon.mCustomizeOption_Neon.mItems[full_count_total].mItemIsLocked    = reader.ReadBoolean();
                      }
                      mNeon.mPopularityIncreaseTimerFor_NeonPurchase                            = TimeSpan.FromSeconds(reader.ReadDouble());
                      mNeon.mHasBeenCustomized                                                  = reader.ReadBoolean();

                      for (full_count_total = 0; full_count_total < mPower.mNumItemsAvailable; full_count_total++)
                      {
                          mPower.mCustomizeOption_Power.mCurrentCustomizedItemChosen            = reader.ReadInt32();
                          mPower.mCustomizeOption_Power.mItems[full_count_total].mUserOwnsItem  = reader.ReadBoolean();
                          mPower.mCustomizeOption_Power.mItems[full_count_total].mItemIsLocked  = reader.ReadBoolean();
                      }
                      mPower.mHasBeenCustomized                                                 = reader.ReadBoolean();   

                      for (full_count_total = 0; full_count_total < mSeasonal.mNumItemsAvailable; full_count_total++)
                      {
                          mSeasonal.mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen              = reader.ReadInt32();
                          mSeasonal.mCustomizeOption_Seasonal.mItems[full_count_total].mUserOwnsItem    = reader.ReadBoolean();
                          mSeasonal.mCustomizeOption_Seasonal.mItems[full_count_total].mItemIsLocked    = reader.ReadBoolean();
                      }
                      mSeasonal.mSeasonalPurchases_PumpkinTimer                                         = TimeSpan.FromSeconds(reader.ReadDouble());
                      mSeasonal.mSeasonalPurchases_ChristmasTreeTimer                                   = TimeSpan.FromSeconds(reader.ReadDouble());

                      success = true;

                      //-------------------
                      //load game stuff we need to do that isn't automatic or serialized

                      //Since we can have many items in the store enabled already, we will just build the store
                      //so that all the items the player has purchased are enabled before playing.
                      bool from_a_load_game          = true;
                      // After all fields are read, items are enabled through the game object with
                      // the load flag set. An exception there is caught below and makes the load
                      // report false, even though the fields were already assigned.
                      this.ArcadecraftGame.EnableAllCustomizedItemsOwned(game_time, from_a_load_game);
                  }
              }
          }
          catch
          {
              success = false;
          }

          return success;
      }
    }
}
