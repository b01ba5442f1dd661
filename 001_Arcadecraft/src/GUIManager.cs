/*
 * Keeps, for each GUI screen of the game, a list of rectangular hit areas called widgets, stored
 * as fractions of the screen size and turned into pixel rectangles for the current resolution.
 * LoadContent reads them from a text file. Each frame, Update hit-tests the mouse against the
 * current screen's widgets and calls a public handler on this class, found by reflection from the
 * screen name and widget index; those handlers set the highlighted line of other menus. When the
 * game's debug GUI editor is on, Update instead lets the mouse create, move, resize, duplicate and
 * delete widgets, DrawText outlines them, and SaveGUIData writes them back out. Initialize must
 * run before LoadContent, and SetCurrentGUIScreen must pick a screen before Update or DrawText do
 * anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
    /// <summary>
    /// Shared state: mCurrentGUIScreen picks which entry of mGUIScreens every hit test, edit and
    /// draw works on, and mSelectedWidgetIndex is an index into that screen's widget list that is
    /// rebuilt on every Update.
    /// </summary>
    public class GUIManager
    {
        /// <summary>
        /// When false, Update returns at once. LoadContent sets it from the result of LoadGUIData,
        /// and the load and tamper checks also clear it when a line or value is rejected.
        /// </summary>
        private bool mGUISystemEnabled = true;

        /// <summary>
        /// Values from 0 up index both mGUIScreenNames and mGUIScreens, so the enum order must
        /// match the name table. MAX_NUM_GUI_SCREENS is the count (30 screens), and INVALID (-1)
        /// means no screen is active.
        /// </summary>
        public enum eGUIScreens
        {
            GUI_SCREEN__INVALID = -1,
            GUI_SCREEN__MAIN_MENU = 0,
            GUI_SCREEN__HIGHSCORES,
            GUI_SCREEN__MILESTONES,
            GUI_SCREEN__MILESTONES_INGAME,
            GUI_SCREEN__OPTIONS_MENU,
            /// <summary>
            /// Its entry in mGUIScreenNames is "Credits", so its handlers are named
            /// Credits_Widget{n}_OnEnter.
            /// </summary>
            GUI_SCREEN__CREIDTS,
            GUI_SCREEN__OTHER_GAMES,
            GUI_SCREEN__AUDIO_OPTIONS,
            GUI_SCREEN__VIDEO_OPTIONS,
            GUI_SCREEN__MESSAGE_BOX,
            GUI_SCREEN__CONFIRMATION_DIALOG,
            GUI_SCREEN__ARCADE_ROOM_INFO,
            GUI_SCREEN__SUMMARY_MANAGER,
            GUI_SCREEN__PAUSE_MENU,
            GUI_SCREEN__EMPLOYEES_MENU,
            GUI_SCREEN__MANUFACTURERS_MENU,
            GUI_SCREEN__MANUFACTURERS_GAMES,
            GUI_SCREEN__CUSTOMIZE_MENU,
            GUI_SCREEN__CUSTOMIZE_PILLARS,
            GUI_SCREEN__CUSTOMIZE_FLOORS,
            GUI_SCREEN__CUSTOMIZE_WALLS,
            GUI_SCREEN__CUSTOMIZE_GRAPHICS,
            GUI_SCREEN__CUSTOMIZE_NEON,
            GUI_SCREEN__CUSTOMIZE_POWER,
            GUI_SCREEN__CUSTOMIZE_SEASONAL,
            GUI_SCREEN__INGAME_HUD,
            GUI_SCREEN__BOOKKEEPER_DIALOG,
            GUI_SCREEN__BOOKKEEPER_SELECT_DIALOG,
            GUI_SCREEN__MACHINE_INFO,
            GUI_SCREEN__CHARACTER_SELECT,
            MAX_NUM_GUI_SCREENS
        };
        /// <summary>
        /// Each name is the prefix of the handler names built by GetFunctionName_MouseEnter and the
        /// header SaveGUIData writes for each screen. For example, index 13 gives "PauseMenu", so
        /// widget 2 on that screen calls PauseMenu_Widget2_OnEnter. The array size is fixed by
        /// MAX_NUM_GUI_SCREENS, so the initializer must hold exactly that many names or the code
        /// does not compile.
        /// </summary>
        public string[] mGUIScreenNames = new string[ (int)eGUIScreens.MAX_NUM_GUI_SCREENS ]
        {
            "MainMenu",
            "Highscores",
            "Milestones",
            "Milestones_InGame",
            "OptionsMenu",
            "Credits",
            "OtherGames",
            "AudioOptions",
            "VideoOptions",
            "MessageBox",
            "ConfirmationDialog",
            "ArcadeRoomInfo",
            "SummaryManager",
            "PauseMenu",
            "EmployeesMenu",
            "ManufacturersMenu",
            "ManufacturersGames",
            "CustomizeMenu",
            "Customize_Pillars",
            "Customize_Floors",
            "Customize_Walls",
            "Customize_Graphics",
            "Customize_Neon",
            "Customize_Power",
            "Customize_Seasonal",
            "InGame_HUD",
            "Bookkeeper_Dialog",
            "Bookkeeper_Select_Dialog",
            "MachineInfo",
            "CharacterSelect"
        };

        /// <summary>
        /// Filled by Initialize with one entry per enum value in enum order, so it is indexed by
        /// (int)eGUIScreens. The capacity argument only presizes the list; it starts empty.
        /// </summary>
        public List<tGUIScreen> mGUIScreens = new List<tGUIScreen>( (int)eGUIScreens.MAX_NUM_GUI_SCREENS );
        /// <summary>
        /// -1 (GUI_SCREEN__INVALID) until SetCurrentGUIScreen is called. Update and DrawText return
        /// early while it is -1. DrawAllWidgets, SetEnableStateForWidget and the editor helpers
        /// index with it directly, so a screen must be set before they are called.
        /// </summary>
        private int mCurrentGUIScreen = -1;

        /// <summary>
        /// Only GENERIC widgets are hit-tested and drawn. LoadGUIData rejects any stored type
        /// number other than GENERIC (0).
        /// </summary>
        public enum eWidgetTypes
        {
            WIDGET_TYPE__INVAID = -1,
            WIDGET_TYPE__GENERIC,
        };
        /// <summary>
        /// A value type: reading one from a List&lt;tWidget&gt; gives a copy, which is why every
        /// change in this class reads the widget, edits the copy and stores it back at the same
        /// index. mTop and mBottom are fractions of screen height, and mLeft and mRight are
        /// fractions of screen width, each between 0 and 1 when loaded. mWidgetRect is the pixel
        /// rectangle derived from them for the current resolution.
        /// </summary>
        public struct tWidget
        {
            public eWidgetTypes mWidgetType;
            /// <summary>
            /// Outside the editor, SelectWidget skips disabled widgets. Inside the editor they stay
            /// selectable and are drawn light gray.
            /// </summary>
            public bool mIsEnabled;
            public float mTop;
            public float mBottom;
            public float mLeft;
            public float mRight;
            public Rectangle mWidgetRect;
            /// <summary>
            /// Starts with the INVALID type, so a widget built only with Init is neither hit-tested
            /// nor drawn until a type is set.
            /// </summary>
            public void Init()
            {
                mWidgetType = eWidgetTypes.WIDGET_TYPE__INVAID;
                mIsEnabled = true;
                mTop = 0.0f;
                mBottom = 0.0f;
                mLeft = 0.0f;
                mRight = 0.0f;
                mWidgetRect = Rectangle.Empty;
            }
        };
        /// <summary>
        /// Holds a reference to its list, so a copy read from mGUIScreens still adds to and edits
        /// the same widget list. That is why the struct itself never has to be written back.
        /// </summary>
        public struct tGUIScreen
        {
            public List<tWidget> mWidgets;
        };
        /// <summary>
        /// Used as the initial list capacity. LoadGUIData also rejects a stored count of 14 or
        /// more, so a screen loaded from the file has at most 13 widgets.
        /// </summary>
        public const int MAX_NUM_WIDGETS_PER_GUI_SCREEN = 14;
        /// <summary>
        /// Close and resize boxes are 10×10 pixels, inset WIDGET_BOX_PADDING (3) pixels from the
        /// widget's right edge and from its top or bottom edge; see GetWidgetsRect_CLOSE and
        /// GetWidgetsRect_RESIZE.
        /// </summary>
        private const int WIDGETS_CLOSE_BOX_SIZE = 10;
        private const int WIDGETS_RESIZE_BOX_SIZE = 10;
        private const int WIDGET_BOX_PADDING = 3;
        /// <summary>
        /// Smallest width and height in pixels. New widgets start at 29×29, and a resize frame that
        /// would go below this is refused.
        /// </summary>
        private const int MIN_WIDGET_RECT_SIZE = 29;
        public const int INVALID_WIDGET_INDEX = -1;
        /// <summary>
        /// Index into the current screen's widget list of the topmost widget under the cursor.
        /// SelectWidget resets it to -1 at the start of each call.
        /// </summary>
        private int mSelectedWidgetIndex = INVALID_WIDGET_INDEX;
        /// <summary>
        /// Outside the editor, this holds the selected index on a frame where the left button is
        /// down, and -1 otherwise. It is read through GetLastClickedWidget.
        /// </summary>
        private int mLastClickedWidget = INVALID_WIDGET_INDEX;
        /// <summary>
        /// The cursor's offset from the widget's top-left corner, recorded when a move or resize
        /// starts, so the widget is placed relative to the point where it was grabbed.
        /// </summary>
        private Point mCursorPositionWithingWidget = Point.Zero;
        /// <summary>
        /// Editor state flags. Update checks them in this order. While moving, resizing or deleting
        /// is set, Update returns before any new edit can start; duplicating and creating only
        /// block a repeat of themselves.
        /// </summary>
        private bool mMovingWidget = false;
        private bool mResizingWidget = false;
        private bool mDeletingWidget = false;
        private bool mCreatingWidget = false;
        private bool mIsDuplicatingWidget = false;
        private ArcadecraftGame arcadecraft_game;

        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
        /// <summary>
        /// The path SaveGUIData writes to: the content path below, prefixed with three
        /// parent-directory steps, so it resolves relative to the working directory.
        /// </summary>
        private String GUI_DATA_FULL_PATH_SOURCE;
        /// <summary>
        /// The relative path LoadGUIData reads, Content\GUIData\GUIData.txt.
        /// </summary>
        private String GUI_DATA_FULL_PATH;
        public const String GUI_DATA_FOLDER_NAME = "GUIData";
        private const String GUI_DATA_FILE_NAME = "GUIData.txt";

        /// <summary>
        /// Top-left corner of the editor info text, as fractions of the screen size. For example,
        /// at 1280×720 the text is drawn at (832, 36).
        /// </summary>
        private float GUI_SCREENS_INFO_X = 0.65f; 
        private float GUI_SCREENS_INFO_Y = 0.05f;


        /// <summary>
        /// Sets the game reference, builds both file paths, creates one empty widget list per
        /// screen and clears all editor and hidden-cursor state. Must run before LoadContent, which
        /// fills the lists created here.
        /// </summary>
        public void Initialize( ArcadecraftGame arcadecraft_game )
        {
            ArcadecraftGame = arcadecraft_game;


            GUI_DATA_FULL_PATH = @"Content\" + GUI_DATA_FOLDER_NAME + @"\" + GUI_DATA_FILE_NAME;
            GUI_DATA_FULL_PATH_SOURCE = @"..\..\..\" + GUI_DATA_FULL_PATH;

            // Adds screens in enum order, so list index i belongs to eGUIScreens value i, and each
            // list is presized to MAX_NUM_WIDGETS_PER_GUI_SCREEN.
            for (int i = 0; i < (int)eGUIScreens.MAX_NUM_GUI_SCREENS; ++i)
            {
                tGUIScreen temp_gui_screen;
                temp_gui_screen.mWidgets = new List<tWidget>( MAX_NUM_WIDGETS_PER_GUI_SCREEN );
                mGUIScreens.Add( temp_gui_screen );
            }

            mSelectedWidgetIndex = INVALID_WIDGET_INDEX;
            mLastClickedWidget = INVALID_WIDGET_INDEX;
            mCursorPositionWithingWidget = Point.Zero;
            mMovingWidget = false;
            mResizingWidget = false;
            mDeletingWidget = false;
            mCreatingWidget = false;
            mIsDuplicatingWidget = false;
            // The hidden-cursor record starts cleared, so CheckForShowingCursorAfterInput does
            // nothing until HideCursorDuringInput arms it.
            mMouseHiddenDuringInput.Init();

            mGUISystemEnabled = true;
        }
        /// <summary>
        /// Loads the widget file first and then converts the fractions into pixel rectangles. The
        /// order matters because SetVarsBasedOnResolution only converts widgets already in the
        /// lists. The system stays enabled when LoadGUIData returns false and is disabled when it
        /// returns true, which in this class happens only when the save device is not ready.
        /// </summary>
        public void LoadContent()
        {
            mGUISystemEnabled = !LoadGUIData();
            LoadContentBasedOnResolution();
        }
        private void LoadContentBasedOnResolution()
        {
            SetVarsBasedOnResolution();
        }
        public void UnloadContent()
        {
            
        }
        /// <summary>
        /// Rebuilds every widget's pixel rectangle on every screen from its stored fractions and
        /// the current screen size, truncating each edge. For example, at 1280×720 with top 0.25,
        /// bottom 0.5, left 0.1 and right 0.3, the edges are 180, 360, 128 and 384, giving a
        /// 256×180 rectangle at (128, 180). Rectangles changed in the editor keep their old
        /// fractions until SaveGUIData rewrites them, so this call puts such widgets back where
        /// their fractions say.
        /// </summary>
        private void SetVarsBasedOnResolution()
        {
            for (int i = 0; i < mGUIScreens.Count; ++i)
            {
                for (int w = 0; w < mGUIScreens[i].mWidgets.Count; ++w)
                {
                    int top = ConvertScreenPosFROMPercentage_Height(mGUIScreens[i].mWidgets[w].mTop);
                    int bottom = ConvertScreenPosFROMPercentage_Height(mGUIScreens[i].mWidgets[w].mBottom);
                    int left = ConvertScreenPosFROMPercentage_Width(mGUIScreens[i].mWidgets[w].mLeft);
                    int right = ConvertScreenPosFROMPercentage_Width(mGUIScreens[i].mWidgets[w].mRight);
                    // Copy, edit, store back: the list holds struct copies.
                    tWidget widget = mGUIScreens[i].mWidgets[w];
                    widget.mWidgetRect = new Rectangle(left, top, right - left, bottom - top);
                    mGUIScreens[i].mWidgets[w] = widget;
                }
            }
        }
        /// <summary>
        /// Recomputes every pixel rectangle for the new screen size from the stored fractions. The
        /// texture-swap flag does not change what happens here.
        /// </summary>
        public void VideoResolutionChanged( bool is_swapping_hi_low_res_textures )
        {
            LoadContentBasedOnResolution();
        }

        /// <summary>
        /// Runs once per frame. Outside the editor it only picks the hovered widget, which runs
        /// that widget's handler, and records a click. In the editor it first continues any drag in
        /// progress, then reselects under the cursor, tries each way to start an edit in a fixed
        /// order and stops at the first that starts, and finally applies arrow-key nudges.
        /// </summary>
        public void Update( GameTime game_time )
        {
            if (mGUISystemEnabled == false)
            {
                return;
            }

            // Nothing is hit-tested until the input manager has a window form.
            if (ArcadecraftGame.mInputManager.mWindowForm == null)
            {
                return;
            }
            // With no screen set there is no widget list to index, so nothing further runs.
            if (mCurrentGUIScreen == (int)eGUIScreens.GUI_SCREEN__INVALID)
            {
                return;
            }

            // Decide the current widget to give control to
            InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;

            // Shows the cursor again if it has moved since HideCursorDuringInput hid it.
            // SelectWidget below finds nothing while the cursor is hidden.
            CheckForShowingCursorAfterInput();

            if (ArcadecraftGame.IsDebugMenu_IsEnableGUIEditor() == false)
            {
                SelectWidget();

                // Get the ID of the widget the user just clicked.
                mLastClickedWidget = INVALID_WIDGET_INDEX;
                // The click is reset every frame and set again on each frame mMouseLeftDown is
                // true, so holding the button reports the hovered widget on every frame; -1 means
                // no click over a widget.
                if (mouse_info.mMouseLeftDown == true)
                {
                    mLastClickedWidget = mSelectedWidgetIndex;
                }
            }
            else
            {
                if (ArcadecraftGame.IsDebugMenu_IsEnableGUIEditor() == true)
                {
                    // Drags in progress. Moving, resizing and deleting return here, so no new edit
                    // can start until the button is released. Duplicating and creating only clear
                    // their flag on release and then fall through.
                    if (mMovingWidget == true)
                    {
                        Update_MovingWidget( mouse_info );
                        return;
                    }
                    else if (mResizingWidget == true)
                    {
                        Update_ResizingWidget( mouse_info );
                        return;
                    }
                    else if (mDeletingWidget == true)
                    {
                        Update_DeletingWidget( mouse_info );
                        return;
                    }
                    else if (mIsDuplicatingWidget == true)
                    {
                        // Keeps mIsDuplicatingWidget set while Left Control and the left button
                        // stay down, so CheckFor_DuplicatingWidget adds only one copy per press.
                        Update_DuplicatingWidget( mouse_info );
                    }
                    else if( mCreatingWidget == true )
                    {
                        // Keeps mCreatingWidget set until release, so holding the button does not
                        // add a new widget every frame.
                        Update_CreatingAWidget( mouse_info );
                    }
                }

                // Reselects after any drag so the checks below see the widget now under the
                // cursor. After a duplicate, this is the copy, because it was added last and the
                // backward search finds it first.
                SelectWidget();

                {
                    // Tried in priority order: the close box, the resize box, a click on empty
                    // space, Control-click duplication, and finally a plain drag. A press in the
                    // close or resize box therefore never starts a move. After a Control-click
                    // duplicate, the copy is selected on the next frame and, with the button still
                    // held, CheckFor_MovingSelectedWidget starts dragging it.
                    bool has_made_change_to_widget = false;

                    has_made_change_to_widget = CheckFor_DeletingSelectedWidget( mouse_info );

                    if( has_made_change_to_widget == false )
                        has_made_change_to_widget = CheckFor_ResizingSelectedWidget( mouse_info );

                    if( has_made_change_to_widget == false )
                        has_made_change_to_widget = CheckFor_CreatingAWidget( mouse_info );

                    if( has_made_change_to_widget == false )
                        has_made_change_to_widget = CheckFor_DuplicatingWidget( mouse_info );

                    if( has_made_change_to_widget == false )
                        has_made_change_to_widget = CheckFor_MovingSelectedWidget( mouse_info );
                }

                // Runs on every editor frame that reaches here, even when an edit started above.
                MoveSelectedWidgetWithArrowKeys();
            }
        }
        /// <summary>
        /// Places the widget's top-left corner at the dragging position plus the dragging delta
        /// minus the grip offset saved when the move began, and keeps its size. Only the pixel
        /// rectangle changes; SaveGUIData updates the fractions. The move ends on the first frame
        /// the left button is up, after that frame's position has been applied.
        /// </summary>
        private void Update_MovingWidget( InputManager.tMouseInfo mouse_info )
        {
            System.Drawing.Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorDraggingPosition();
            System.Drawing.Point delta = ArcadecraftGame.mInputManager.GetCursorDraggingPositionDelta();

            tWidget widget = mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex];
            Rectangle widget_rect = new Rectangle( cursor_pos.X + delta.X - mCursorPositionWithingWidget.X,
                                                   cursor_pos.Y + delta.Y - mCursorPositionWithingWidget.Y,
                                                   widget.mWidgetRect.Width,
                                                   widget.mWidgetRect.Height );
            widget.mWidgetRect = widget_rect;
            mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex] = widget;

            ArcadecraftGame.mInputManager.SetCursorDraggingPosition( delta );

            if( mouse_info.mMouseLeftDown == false )
            {
                mMovingWidget = false;
            }
        }
        /// <summary>
        /// Grows or shrinks the widget from its fixed top-left corner by the dragging delta. For
        /// example, a 40×30 widget with a delta of (-15, 5) would become 25×35. Because 25 is below
        /// MIN_WIDGET_RECT_SIZE (29), that frame is refused and the rectangle is left unchanged.
        /// </summary>
        private void Update_ResizingWidget( InputManager.tMouseInfo mouse_info )
        {
            System.Drawing.Point delta = ArcadecraftGame.mInputManager.GetCursorDraggingPositionDelta();

            tWidget widget = mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex];
            Rectangle widget_rect = new Rectangle( widget.mWidgetRect.Left,
                                                   widget.mWidgetRect.Top,
                                                   widget.mWidgetRect.Width  + delta.X,
                                                   widget.mWidgetRect.Height + delta.Y );

            // With both sizes at least 29, the Right > Left and Bottom > Top tests also hold. A
            // refused frame neither moves the dragging position nor ends the resize, so releasing
            // the button ends the resize only on a frame whose new size is accepted.
            if( widget_rect.Width  >= MIN_WIDGET_RECT_SIZE &&
                widget_rect.Height >= MIN_WIDGET_RECT_SIZE &&
                widget_rect.Right  > widget_rect.Left &&
                widget_rect.Bottom > widget_rect.Top )
            {
                widget.mWidgetRect = widget_rect;
                mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex] = widget;

                ArcadecraftGame.mInputManager.SetCursorDraggingPosition( System.Windows.Forms.Cursor.Position );

                if( mouse_info.mMouseLeftDown == false )
                {
                    mResizingWidget = false;
                }
            }
        }
        /// <summary>
        /// Only waits for the button to be released. While mDeletingWidget is set, Update returns
        /// before selection, so the press that deleted a widget cannot go on to create a new one in
        /// the space it left.
        /// </summary>
        private void Update_DeletingWidget( InputManager.tMouseInfo mouse_info )
        {
            if( mouse_info.mMouseLeftDown == false )
            {
                mDeletingWidget = false;
            }
        }
        /// <summary>
        /// Ends the duplicate state as soon as either Left Control or the left button is released.
        /// </summary>
        private void Update_DuplicatingWidget( InputManager.tMouseInfo mouse_info )
        {
            if (ArcadecraftGame.KeyIsDown( Keys.LeftControl ) == false || mouse_info.mMouseLeftDown == false)
            {
                mIsDuplicatingWidget = false;
            }
        }
        /// <summary>
        /// Ends the create state on release. The widget itself was already added by
        /// CheckFor_CreatingAWidget.
        /// </summary>
        private void Update_CreatingAWidget( InputManager.tMouseInfo mouse_info )
        {
            if( mouse_info.mMouseLeftDown == false )
            {
                mCreatingWidget = false;
            }
        }

        /// <summary>
        /// Finds the topmost enabled widget under the cursor on the current screen and stores its
        /// index, or -1 if there is none. Outside the editor it also calls that widget's handler by
        /// reflection on every Update in which the cursor is over it, not only when the cursor
        /// first enters. While the cursor is hidden, nothing is selected and no handler runs.
        /// </summary>
        private void SelectWidget()
        {
            mSelectedWidgetIndex = INVALID_WIDGET_INDEX;
            
            if (ArcadecraftGame.mInputManager.IsCursorHidden() == true)
            {
                return;
            }
            Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorPositionAsPoint();

            // Iterate backwards to access the most-recently-added widgets first
            for (int i = mGUIScreens[mCurrentGUIScreen].mWidgets.Count - 1; i > -1; --i)
            {
                // In edit mode, disabled widgets stay selectable so they can still be moved,
                // resized or deleted.
                bool is_in_edit_mode = ArcadecraftGame.IsDebugMenu_IsEnableGUIEditor();
                if (mGUIScreens[mCurrentGUIScreen].mWidgets[i].mIsEnabled == false && is_in_edit_mode == false)
                {
                    continue;
                }

                // Widgets with any other type, including INVALID from Init, are never hit.
                if (mGUIScreens[mCurrentGUIScreen].mWidgets[i].mWidgetType == eWidgetTypes.WIDGET_TYPE__GENERIC)
                {
                    Rectangle widget_rect = mGUIScreens[mCurrentGUIScreen].mWidgets[i].mWidgetRect;

                    // Rectangle.Contains includes the left and top edges but excludes the right
                    // and bottom edges.
                    if (widget_rect.Contains( cursor_pos ))
                    {
                        mSelectedWidgetIndex = i;

                        if (ArcadecraftGame.IsDebugMenu_IsEnableGUIEditor() == false)
                        {
                            // Looks up a public method of this class by the built name, for
                            // example "OptionsMenu_Widget3_OnEnter", and calls it on this instance
                            // with no arguments. A widget index with no matching method is skipped
                            // without any error.
                            string function_name = GetFunctionName_MouseEnter( i );
                            mFunctionPointerMethod = this.GetType().GetMethod( function_name );
                            if( mFunctionPointerMethod != null )
                            {
                                mFunctionPointerMethod.Invoke( this,null );
                            }
                        }

                        // Stops at the first hit, so only one widget is selected and only one
                        // handler runs per frame.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up a type by name and calls a public method on it by name, with no target object
        /// and no arguments, returning the result cast to string. Returns "" when the type is not
        /// found or when the call or the cast throws. Type.GetType resolves a name without an
        /// assembly qualifier only in the calling assembly and the core library.
        /// </summary>
        public string InvokeStringMethod( string typeName, string methodName )
        {
            // First get the type from the current Assembly
            Type type = Type.GetType( typeName );

            // If we couldn't find the type, return empty string
            if( type == null )
                return "";
            try
            {
                // Try to invoke it.
                string str = (string)type.InvokeMember( methodName,
                                System.Reflection.BindingFlags.InvokeMethod |
                                System.Reflection.BindingFlags.Public,
                                null, null, null );
                return str;
            }
            // If we couldn't invoke the method, return empty string.
            catch { }

            return "";
        }

        /// <summary>
        /// On a left-button press inside the selected widget's close box, removes the widget and
        /// enters the deleting state. RemoveAt shifts every later widget down one index, so their
        /// handler names change too: deleting widget 1 of 4 makes the former widget 2 call the
        /// _Widget1_ handler.
        /// </summary>
        private bool CheckFor_DeletingSelectedWidget( InputManager.tMouseInfo mouse_info )
        {
            if( mSelectedWidgetIndex != INVALID_WIDGET_INDEX )
            {
                if( mouse_info.mMouseLeftDown == true )
                {
                    Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorPositionAsPoint();

                    if (GetWidgetsRect_CLOSE( mSelectedWidgetIndex ).Contains( cursor_pos ))
                    {
                        mDeletingWidget = true;
                        mGUIScreens[mCurrentGUIScreen].mWidgets.RemoveAt( mSelectedWidgetIndex );


                        // The removed index is no longer valid, so the selection is cleared before
                        // MoveSelectedWidgetWithArrowKeys runs later in this frame.
                        mSelectedWidgetIndex = INVALID_WIDGET_INDEX;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// On a press inside the selected widget's resize box, enters the resize state and records
        /// the grip offset from the widget's top-left corner. Update_ResizingWidget applies the
        /// drag deltas from the next frame on.
        /// </summary>
        private bool CheckFor_ResizingSelectedWidget( InputManager.tMouseInfo mouse_info )
        {
            if (mSelectedWidgetIndex != INVALID_WIDGET_INDEX)
            {
                if (mouse_info.mMouseLeftDown == true)
                {
                    Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorPositionAsPoint();
                    if (GetWidgetsRect_RESIZE( mSelectedWidgetIndex ).Contains( cursor_pos ))
                    {
                        mResizingWidget = true;

                        Point top_left_of_widget = mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex].mWidgetRect.Location;
                        // For example, a press at (175, 80) on a widget at (100, 50) stores (75,
                        // 30).
                        mCursorPositionWithingWidget = cursor_pos;
                        mCursorPositionWithingWidget.X -= top_left_of_widget.X;
                        mCursorPositionWithingWidget.Y -= top_left_of_widget.Y;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Any left-button press on the selected widget that no earlier check claimed starts a move
        /// and records where inside the widget it was grabbed. For example, a widget at (100, 50)
        /// pressed at (130, 62) stores (30, 12), which Update_MovingWidget subtracts when it places
        /// the widget.
        /// </summary>
        private bool CheckFor_MovingSelectedWidget( InputManager.tMouseInfo mouse_info )
        {
            if (mSelectedWidgetIndex != INVALID_WIDGET_INDEX)
            {
                if (mouse_info.mMouseLeftDown == true)
                {
                    mMovingWidget = true;

                    Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorPositionAsPoint();

                    Point top_left_of_widget = mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex].mWidgetRect.Location;
                    mCursorPositionWithingWidget = cursor_pos;
                    mCursorPositionWithingWidget.X -= top_left_of_widget.X;
                    mCursorPositionWithingWidget.Y -= top_left_of_widget.Y;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// On a Control plus left-button press over a selected widget, appends a copy of it at the
        /// same place and selects the copy. Assigning the struct copies every field, so the copy
        /// gets the same type, fractions, rectangle and enabled state. mIsDuplicatingWidget blocks
        /// further copies until Control or the button is released.
        /// </summary>
        private bool CheckFor_DuplicatingWidget( InputManager.tMouseInfo mouse_info )
        {
            if( mIsDuplicatingWidget == true )
            {
                return false;
            }
            else if (mSelectedWidgetIndex != INVALID_WIDGET_INDEX && mouse_info.mMouseLeftDown == true && ArcadecraftGame.KeyIsDown( Keys.LeftControl ))
            {
                mIsDuplicatingWidget = true;

                tWidget widget_copy = new tWidget();
                widget_copy.Init();

                widget_copy = mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex];
                mGUIScreens[mCurrentGUIScreen].mWidgets.Add( widget_copy );
                // The copy is last in the list, so it is drawn last and found first by
                // SelectWidget, and its handler name uses the new highest index.
                mSelectedWidgetIndex = (int)(mGUIScreens[mCurrentGUIScreen].mWidgets.Count - 1);
                return true;
            }
            return false;
        }
        /// <summary>
        /// A left press on empty space, with no widget selected, adds a new generic 29×29 widget
        /// whose fractions describe the square with its bottom-left corner at the cursor. For
        /// example, at 1280×720 with the cursor at (640, 360), the edges are top 331, bottom 360,
        /// left 640 and right 669, stored as 331/720, 0.5, 0.5 and 669/1280.
        /// </summary>
        private bool CheckFor_CreatingAWidget( InputManager.tMouseInfo mouse_info )
        {
            if( mCreatingWidget == true )
            {
                return false;
            }

            // Creation only starts when the press is not over any widget, because a press over a
            // widget is claimed by the close, resize, duplicate or move checks.
            if (mSelectedWidgetIndex == INVALID_WIDGET_INDEX)
            {
                if (mouse_info.mMouseLeftDown == true)
                {
                    mCreatingWidget = true;

                    {
                        tWidget new_widget = new tWidget();
                        new_widget.Init();

                        new_widget.mWidgetType = eWidgetTypes.WIDGET_TYPE__GENERIC;

                        Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorPositionAsPoint();
                        int top = cursor_pos.Y        - MIN_WIDGET_RECT_SIZE;
                        int bottom = cursor_pos.Y;
                        int left = cursor_pos.X;
                        int right = cursor_pos.X      + MIN_WIDGET_RECT_SIZE;

                        // These go through ArcadecraftGame.mGUIManager instead of this, so they
                        // use whichever manager the game holds.
                        new_widget.mTop = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Height( top );
                        new_widget.mBottom = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Height( bottom );
                        new_widget.mLeft = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Width( left );
                        new_widget.mRight = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Width( right );

                        new_widget.mWidgetRect = new Rectangle( left, top, right - left, bottom - top );

                        // Shifts only the pixel rectangle 19 pixels left and 10 pixels down. In
                        // the example, the rectangle then spans x 621 to 650 and y 341 to 370 and
                        // still contains the cursor. The fractions stay at the unshifted square
                        // until SaveGUIData recomputes them from this rectangle.
                        new_widget.mWidgetRect.Offset( -19, 10 );

                        // Not selected here. The next frame's SelectWidget finds it if it is under
                        // the cursor.
                        mGUIScreens[mCurrentGUIScreen].mWidgets.Add( new_widget );

                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Nudges the selected widget's pixel rectangle by one pixel per key press. Left, Right, Up
        /// and Down are checked in that order, so only one direction applies per frame. The
        /// selection is rebuilt from the cursor each frame, so the widget must stay under the
        /// cursor to keep receiving nudges.
        /// </summary>
        private void MoveSelectedWidgetWithArrowKeys()
        {
            if (mSelectedWidgetIndex != INVALID_WIDGET_INDEX)
            {
                tWidget widget = mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex];
                Point pos = widget.mWidgetRect.Location;

                if (ArcadecraftGame.KeyWasJustPressed( Keys.Left ))
                {
                    pos.X -= 1;
                    widget.mWidgetRect.Location = pos;
                    mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex] = widget;
                }
                else if (ArcadecraftGame.KeyWasJustPressed( Keys.Right ))
                {
                    pos.X += 1;
                    widget.mWidgetRect.Location = pos;
                    mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex] = widget;
                }
                else if (ArcadecraftGame.KeyWasJustPressed( Keys.Up ))
                {
                    pos.Y -= 1;
                    widget.mWidgetRect.Location = pos;
                    mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex] = widget;
                }
                else if (ArcadecraftGame.KeyWasJustPressed( Keys.Down ))
                {
                    pos.Y += 1;
                    widget.mWidgetRect.Location = pos;
                    mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex] = widget;
                }
            }
        }
        
        /// <summary>
        /// Draws the editor overlay only when debug info and the GUI editor are both on and a
        /// screen is set: first the info text, then every widget outline.
        /// </summary>
        public void DrawText( SpriteBatch sprite_batch )
        {
            if (ArcadecraftGame.IsShowDebugInfo() == false)
            {
                return;
            }
            if (ArcadecraftGame.IsDebugMenu_IsEnableGUIEditor() == false)
            {
                return;
            }
            if( mCurrentGUIScreen == (int)eGUIScreens.GUI_SCREEN__INVALID )
            {
                return;
            }

            DrawCurrentScreensWidgetInfo( sprite_batch );

            DrawAllWidgets( sprite_batch );
        }
        /// <summary>
        /// Outlines each generic widget of the current screen, together with its close and resize
        /// boxes, and writes its list index on it. The index shown is the one used in that widget's
        /// handler name.
        /// </summary>
        public void DrawAllWidgets( SpriteBatch sprite_batch )
        {
            for (int i = 0; i < mGUIScreens[mCurrentGUIScreen].mWidgets.Count; ++i)
            {
                if (mGUIScreens[mCurrentGUIScreen].mWidgets[i].mWidgetType == eWidgetTypes.WIDGET_TYPE__GENERIC)
                {
                    // Determine the draw color
                    Color color = Color.White;
                    // Selection takes priority, so a selected disabled widget is drawn yellow, not
                    // gray.
                    if (i == mSelectedWidgetIndex)
                    {
                        color = Color.Yellow;
                    }
                    else if (mGUIScreens[mCurrentGUIScreen].mWidgets[i].mIsEnabled == false)
                    {
                        color = Color.LightGray;
                    }

                    // Draw all the widgets rects
                    DrawRect( sprite_batch, mGUIScreens[mCurrentGUIScreen].mWidgets[i].mWidgetRect, color );
                    DrawRect( sprite_batch, GetWidgetsRect_CLOSE( i ), color );
                    DrawRect( sprite_batch, GetWidgetsRect_RESIZE( i ), color );

                    // Draw Widget Numbers on the Widgets
                    int offset_x = mGUIScreens[mCurrentGUIScreen].mWidgets[i].mWidgetRect.Left + WIDGET_BOX_PADDING + WIDGET_BOX_PADDING;
                    int offset_y = mGUIScreens[mCurrentGUIScreen].mWidgets[i].mWidgetRect.Top  + WIDGET_BOX_PADDING;
                    Vector2 pos = new Vector2( offset_x, offset_y );
                    ArcadecraftGame.DrawStringWithShadow( sprite_batch,
                                                          ArcadecraftGame.mcFont_12,
                                                          i.ToString(),
                                                          pos,
                                                          color );
                }
            }
        }

        /// <summary>
        /// Draws the four edges as lines going clockwise from the top-left corner: top, right,
        /// bottom, then left. Each line starts where the previous one ended.
        /// </summary>
        private void DrawRect( SpriteBatch sprite_batch, Rectangle rect, Color color )
        {
            float l = (float)rect.Left;
            float t = (float)rect.Top;
            float r = (float)rect.Right;
            float b = (float)rect.Bottom;

            Vector2 v1 = new Vector2( l, t );
            Vector2 v2 = v1;
            v2.X = r;
            DebugLines.DrawLine( sprite_batch, color, v1, v2 );
            v1 = v2;
            v2 = v1;
            v2.Y = b;
            DebugLines.DrawLine( sprite_batch, color, v1, v2 );
            v1 = v2;
            v2 = v1;
            v2.X = l;
            DebugLines.DrawLine( sprite_batch, color, v1, v2 );
            v1 = v2;
            v2 = v1;
            v2.Y = t;
            DebugLines.DrawLine( sprite_batch, color, v1, v2 );
        }
        /// <summary>
        /// The 10×10 close box sits 3 pixels in from the top-right corner. For example, a widget
        /// (100, 50, 80, 40) has Right 180, so its close box is at (167, 53).
        /// </summary>
        private Rectangle GetWidgetsRect_CLOSE( int widget_index )
        {
            int top    = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Top;
            int bottom = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Bottom;
            int left   = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Left;
            int right  = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Right;

            Rectangle widget_rect = new Rectangle( right - WIDGETS_CLOSE_BOX_SIZE - WIDGET_BOX_PADDING,
                                                   top   + WIDGET_BOX_PADDING,
                                                   WIDGETS_CLOSE_BOX_SIZE,
                                                   WIDGETS_CLOSE_BOX_SIZE );
            return widget_rect;
        }
        /// <summary>
        /// For the same widget, Bottom is 90, so the resize box is at (167, 77) in the bottom-right
        /// corner. On a widget of the minimum 29-pixel height, the two boxes are 3 pixels apart
        /// vertically.
        /// </summary>
        private Rectangle GetWidgetsRect_RESIZE( int widget_index )
        {
            int top    = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Top;
            int bottom = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Bottom;
            int left   = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Left;
            int right  = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index].mWidgetRect.Right;

            Rectangle widget_rect = new Rectangle( right  - WIDGETS_RESIZE_BOX_SIZE - WIDGET_BOX_PADDING, 
                                                   bottom - WIDGETS_RESIZE_BOX_SIZE - WIDGET_BOX_PADDING,
                                                   WIDGETS_RESIZE_BOX_SIZE,
                                                   WIDGETS_RESIZE_BOX_SIZE );
            return widget_rect;
        }
        /// <summary>
        /// Builds a multi-line text with the screen name, widget count and selected index. The
        /// selected widget's pixel rectangle and the handler name it would call are added only when
        /// the index is in range, so -1 shows no details.
        /// </summary>
        private void DrawCurrentScreensWidgetInfo( SpriteBatch sprite_batch )
        {

            String text = "GUI Editor Enabled\n"
                        + "GUI Screen: '" + mGUIScreenNames[mCurrentGUIScreen] + "'\n"
                        + "Num Widgets: " + mGUIScreens[mCurrentGUIScreen].mWidgets.Count + "\n"
                        + "Selected Widget: " + mSelectedWidgetIndex;
            if (mSelectedWidgetIndex >= 0 && mSelectedWidgetIndex < mGUIScreens[mCurrentGUIScreen].mWidgets.Count)
            {
                text += "\n"
                      + "  X: " + mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex].mWidgetRect.X + "\n"
                      + "  Y: " + mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex].mWidgetRect.Y + "\n"
                      + "  W: " + mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex].mWidgetRect.Width + "\n"
                      + "  H: " + mGUIScreens[mCurrentGUIScreen].mWidgets[mSelectedWidgetIndex].mWidgetRect.Height;

                string mouse_enter_func_name = GetFunctionName_MouseEnter( mSelectedWidgetIndex );
                text += "\n" + mouse_enter_func_name;
            }

            // Display info at upper right
            int info_x = (int)(ArcadecraftGame.gScreenSize_Width  * GUI_SCREENS_INFO_X);
            int info_y = (int)(ArcadecraftGame.gScreenSize_Height * GUI_SCREENS_INFO_Y);
            Vector2 pos = new Vector2( info_x, info_y );
            ArcadecraftGame.DrawStringWithShadow( sprite_batch, ArcadecraftGame.mcFont_12, text, pos, Color.White );
            return;
        }
        /// <summary>
        /// Truncates toward zero: 0.333 of 1280 is 426.24, which gives 426.
        /// </summary>
        private int ConvertScreenPosFROMPercentage_Width( float screen_percentage )
        {
            return (int)(ArcadecraftGame.gScreenSize_Width * screen_percentage);
        }
        private int ConvertScreenPosFROMPercentage_Height( float screen_percentage )
        {
            return (int)(ArcadecraftGame.gScreenSize_Height * screen_percentage);
        }
        /// <summary>
        /// The inverse of the FROM conversions, without rounding back: 426 / 1280 gives 0.3328125,
        /// not 0.333, so a save after a load can shift the stored values slightly.
        /// </summary>
        public float ConvertScreenPosTOPercentage_Width( float screen_pos )
        {
            return screen_pos / ArcadecraftGame.gScreenSize_Width;
        }
        public float ConvertScreenPosTOPercentage_Height( float screen_pos )
        {
            return screen_pos / ArcadecraftGame.gScreenSize_Height;
        }
        /// <summary>
        /// Uses the format ScreenName_Widget{index}_OnEnter. The result must match a public method
        /// of this class for SelectWidget to call anything.
        /// </summary>
        private string GetFunctionName_MouseEnter( int widget_index )
        {
            string name = mGUIScreenNames[ mCurrentGUIScreen ] + "_Widget" + widget_index + "_OnEnter";
            return name;
        }
        /// <summary>
        /// The same format with the _OnMouseLeftDown suffix.
        /// </summary>
        private string GetFunctionName_MouseLeftDown( int widget_index )
        {
            string name = mGUIScreenNames[ mCurrentGUIScreen ] + "_Widget" + widget_index + "_OnMouseLeftDown";
            return name;
        }


        /// <summary>
        /// Remembers where the cursor was when HideCursorDuringInput hid it, and whether to show it
        /// again once it moves away from there.
        /// </summary>
        public struct tMouseHiddenDuringInputInfo
        {
            public bool mShowCursorTheNextTimeItMoves;
            public Point mCursorPositionWhenHidden;
            public void Init()
            {
                mShowCursorTheNextTimeItMoves = false;
                mCursorPositionWhenHidden = Point.Zero;
            }
        };
        public tMouseHiddenDuringInputInfo mMouseHiddenDuringInput;
        /// <summary>
        /// Holds the method found by the most recent lookup in SelectWidget; it is null when that
        /// lookup found no match.
        /// </summary>
        MethodInfo mFunctionPointerMethod;




        /// <summary>
        /// Stores the screen without a range check. Any value other than -1 must be below
        /// MAX_NUM_GUI_SCREENS, because it indexes mGUIScreens and mGUIScreenNames directly.
        /// </summary>
        public void SetCurrentGUIScreen( eGUIScreens new_screen )
        {
            mCurrentGUIScreen = (int)new_screen;
        }
        public eGUIScreens GetCurrentGUIScreen()
        {
            return (eGUIScreens)mCurrentGUIScreen;
        }
        /// <summary>
        /// Re-enables every widget on the current screen. Does nothing while no screen is set.
        /// </summary>
        public void EnableAllWidgetsForCurrentScreen()
        {
            if( mCurrentGUIScreen != (int) eGUIScreens.GUI_SCREEN__INVALID )
            {
                for( int i = 0; i < mGUIScreens[mCurrentGUIScreen].mWidgets.Count; ++i )
                {
                    SetEnableStateForWidget( i, true );
                }
            }
        }
        /// <summary>
        /// widget_index must be a valid index in the current screen's list. The struct is read,
        /// changed and stored back.
        /// </summary>
        public void SetEnableStateForWidget( int widget_index, bool state )
        {
            tWidget widget = mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index];
            widget.mIsEnabled = state;
            mGUIScreens[mCurrentGUIScreen].mWidgets[widget_index] = widget;
        }
        /// <summary>
        /// Returns -1 unless the left button was down over a widget during the most recent
        /// non-editor Update.
        /// </summary>
        public int GetLastClickedWidget()
        {
            return mLastClickedWidget;
        }
        /// <summary>
        /// Clears the click until the next non-editor Update sets it again.
        /// </summary>
        public void ClearLastWidgetClicked()
        {
            mLastClickedWidget = INVALID_WIDGET_INDEX;
        }
        /// <summary>
        /// Outside the editor, hides the cursor and records where it was.
        /// CheckForShowingCursorAfterInput shows it again once it moves from that spot. In the
        /// editor the cursor is never hidden this way, so widgets stay selectable.
        /// </summary>
        public void HideCursorDuringInput()
        {
            if (ArcadecraftGame.IsDebugMenu_IsEnableGUIEditor() == true)
            {
                return;
            }

            mMouseHiddenDuringInput.mShowCursorTheNextTimeItMoves = true;
            mMouseHiddenDuringInput.mCursorPositionWhenHidden = ArcadecraftGame.mInputManager.GetCursorPositionAsPoint();
            ArcadecraftGame.mInputManager.HideCursor();
        }
        /// <summary>
        /// Compares the cursor with the spot recorded when it was hidden. On any movement it clears
        /// the record, shows the cursor and sets the arcade room's mShowCursorWhenExiting flag.
        /// Does nothing unless HideCursorDuringInput armed it.
        /// </summary>
        private void CheckForShowingCursorAfterInput()
        {
            if (mMouseHiddenDuringInput.mShowCursorTheNextTimeItMoves == true)
            {
                Point cursor_pos = ArcadecraftGame.mInputManager.GetCursorPositionAsPoint();
                if (cursor_pos != mMouseHiddenDuringInput.mCursorPositionWhenHidden)
                {
                    mMouseHiddenDuringInput.Init();
                    ArcadecraftGame.mInputManager.ShowCursor();
                    ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.mShowCursorWhenExiting = true;
                }
            }
        }
        /// <summary>
        /// Writes every screen's widgets in the format LoadGUIData reads, converting each pixel
        /// rectangle back to fractions of the current screen size. Returns false without writing
        /// when storage is disconnected, the save device is not ready, the target file does not
        /// already exist, or the file cannot be opened.
        /// </summary>
        public bool SaveGUIData()
        {
            if (ArcadecraftGame.mSaveLoadManager.IsStorageDeviceDisconnected() == true)
            {
                return false;
            }
            bool has_saved = false;
            if (ArcadecraftGame.mSaveLoadManager.IsSaveDeviceReady() == true)
            {
                if (!File.Exists( GUI_DATA_FULL_PATH_SOURCE ))
                {
                    System.Console.WriteLine( "{0} does not exist.", GUI_DATA_FULL_PATH_SOURCE );
                    return false;
                }
                FileStream stream = null;
                try
                {
                    // FileMode.Create truncates the existing file, so the whole file is rewritten
                    // from memory.
                    stream = File.Open( GUI_DATA_FULL_PATH_SOURCE, FileMode.Create );
                }
                catch
                {
                    return false;
                }
                StreamWriter stream_writer = new StreamWriter( stream );
                try
                {
                    // Per screen the format is "GUI Screen: name", "{", "  Num Widgets: n", then
                    // for each widget "  Widget: k" (k counting from 1), "  {", the type number,
                    // then top, bottom, left and right each on its own line, then "  }". Each
                    // screen ends with "}" and a dashed line.
                    for(int i = 0; i < ArcadecraftGame.mGUIManager.mGUIScreens.Count; ++i)
                    {
                        stream_writer.WriteLine( "GUI Screen: " + ArcadecraftGame.mGUIManager.mGUIScreenNames[i] );
                        stream_writer.WriteLine( "{" );
                        {
                            stream_writer.WriteLine( "  Num Widgets: " + ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets.Count );

                            for( int w = 0; w < ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets.Count; ++w )
                            {
                                stream_writer.WriteLine( "  Widget: " + (w + 1) );
                                stream_writer.WriteLine( "  {" );
                                {
                                    stream_writer.WriteLine( "    " + (int)ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets[w].mWidgetType );
                                    
                                    // l and r hold the top and bottom fractions, and t and b the
                                    // left and right ones. They are also stored back into each
                                    // widget, so after saving, SetVarsBasedOnResolution keeps the
                                    // edited positions. For example, at 1280×720 the rectangle
                                    // (128, 180, 256, 180) saves 0.25, 0.5, 0.1 and 0.3.
                                    float l = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Height( ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets[w].mWidgetRect.Top );
                                    float r = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Height( ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets[w].mWidgetRect.Bottom );
                                    float t = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Width(  ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets[w].mWidgetRect.Left );
                                    float b = ArcadecraftGame.mGUIManager.ConvertScreenPosTOPercentage_Width(  ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets[w].mWidgetRect.Right );

                                    tWidget temp_widget = ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets[w];
                                    temp_widget.mTop = l;
                                    temp_widget.mBottom = r;
                                    temp_widget.mLeft = t;
                                    temp_widget.mRight = b;
                                    ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets[w] = temp_widget;

                                    // Invariant culture keeps the decimal separator a period
                                    // whatever the system locale, which matches the invariant
                                    // parse in LoadGUIData.
                                    stream_writer.WriteLine( "    " + l.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                                    stream_writer.WriteLine( "    " + r.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                                    stream_writer.WriteLine( "    " + t.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                                    stream_writer.WriteLine( "    " + b.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                                }
                                stream_writer.WriteLine( "  }" );
                            }
                        }
                        stream_writer.WriteLine( "}" );
                        stream_writer.WriteLine( "-----------------" );
                    }

                    has_saved = true;
                }
                finally
                {
                    // Disposing the writer flushes it and closes the underlying file stream.
                    if (stream_writer != null)
                        stream_writer.Dispose();
                }
            }
            else
            {
                has_saved = false;
            }
            return has_saved;
        }
        /// <summary>
        /// Reads the widget file screen by screen in mGUIScreens order and appends each widget to
        /// that screen's list, so the lists should be empty beforehand. Structural lines are
        /// checked with CheckForTampering and values with range checks. On the first failure it
        /// disables the GUI system and returns false, leaving the widgets of earlier screens
        /// loaded. It also returns false on success, and returns true only when the save device is
        /// not ready.
        /// </summary>
        public bool LoadGUIData()
        {
            if (ArcadecraftGame.mSaveLoadManager.IsStorageDeviceDisconnected() == true)
            {
                return false;
            }
            bool has_tampered = false;
            StreamReader stream_reader;
            if (ArcadecraftGame.mSaveLoadManager.IsSaveDeviceReady() == true)
            {
                if (!File.Exists( GUI_DATA_FULL_PATH ))
                {
                    System.Console.WriteLine( "{0} does not exist.", GUI_DATA_FULL_PATH );
                    return false;
                }
                stream_reader = File.OpenText( GUI_DATA_FULL_PATH );
                try
                {
                    for (int i = 0; i < ArcadecraftGame.mGUIManager.mGUIScreens.Count; ++i)
                    {
                        String str;

                        // The screen header line is read without a check, so screens are matched
                        // to file sections by position, not by name.
                        str = stream_reader.ReadLine();

                        str = stream_reader.ReadLine();
                        has_tampered = CheckForTampering( str, "{" );
                        if (has_tampered) return false;

                        str = stream_reader.ReadLine();
                        has_tampered = CheckForTampering( str, "Num Widgets:" );
                        if (has_tampered) return false;
                        // Removes a fixed-width prefix that assumes exactly two leading spaces;
                        // for example, "  Num Widgets: 7" leaves "7".
                        str = str.Remove( 0, "  Num Widgets: ".Length );
                        int num_widgets = Convert.ToInt32( str );
                        // Counts from 0 through 13 are accepted.
                        if (num_widgets < 0 || num_widgets >= MAX_NUM_WIDGETS_PER_GUI_SCREEN)
                        {
                            mGUISystemEnabled = false;
                            return false;
                        }

                        for (int w = 0; w < num_widgets; ++w)
                        {
                            str = stream_reader.ReadLine();
                            has_tampered = CheckForTampering( str, "Widget:" );
                            if (has_tampered) return false;
                            str = stream_reader.ReadLine();
                            has_tampered = CheckForTampering( str, "{" );
                            if (has_tampered) return false;

                            tWidget widget = new tWidget();
                            widget.Init();

                            widget.mWidgetType = eWidgetTypes.WIDGET_TYPE__GENERIC;

                            // This parsed value replaces the GENERIC assignment above. Only type 0
                            // (GENERIC) passes the check below.
                            widget.mWidgetType = (eWidgetTypes)int.Parse( stream_reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture );
                            if ((int)widget.mWidgetType <= (int)eWidgetTypes.WIDGET_TYPE__INVAID ||
                                (int)widget.mWidgetType >  (int)eWidgetTypes.WIDGET_TYPE__GENERIC)
                            {
                                mGUISystemEnabled = false;
                                return false;
                            }

                            // Edges are read in the order SaveGUIData writes them (top, bottom,
                            // left, right), and each must lie between 0 and 1 inclusive.
                            widget.mTop = float.Parse( stream_reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture );
                            if( widget.mTop < 0.0f || widget.mTop > 1.0f )
                            {
                                mGUISystemEnabled = false;
                                return false;
                            }

                            widget.mBottom = float.Parse( stream_reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture );
                            if( widget.mBottom < 0.0f || widget.mBottom > 1.0f )
                            {
                                mGUISystemEnabled = false;
                                return false;
                            }

                            widget.mLeft = float.Parse( stream_reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture );
                            if( widget.mLeft < 0.0f || widget.mLeft > 1.0f )
                            {
                                mGUISystemEnabled = false;
                                return false;
                            }

                            widget.mRight = float.Parse( stream_reader.ReadLine(), System.Globalization.CultureInfo.InvariantCulture );
                            if( widget.mRight < 0.0f || widget.mRight > 1.0f )
                            {
                                mGUISystemEnabled = false;
                                return false;
                            }

                            str = stream_reader.ReadLine();
                            has_tampered = CheckForTampering( str, "}" );
                            if (has_tampered) return false;
                            
                            // Only the fractions are set here. LoadContent's
                            // SetVarsBasedOnResolution fills mWidgetRect afterwards.
                            ArcadecraftGame.mGUIManager.mGUIScreens[i].mWidgets.Add( widget );
                        }

                        str = stream_reader.ReadLine();
                        has_tampered = CheckForTampering( str, "}" );
                        if (has_tampered) return false;

                        str = stream_reader.ReadLine();
                        // Matches any line that contains six dashes, such as the 17-dash separator
                        // SaveGUIData writes.
                        has_tampered = CheckForTampering( str, "------" );
                        if (has_tampered) return false;
                    }

                    has_tampered = false;
                }
                finally
                {
                    if (stream_reader != null)
                        stream_reader.Dispose();
                }
            }
            else
            {
                // This is the only path that returns true, which makes LoadContent disable the GUI
                // system.
                has_tampered = true;
            }
            return has_tampered;
        }
        /// <summary>
        /// A substring test, not a full-line match: "  Widget: 3" passes for "Widget:". On a miss
        /// it also clears mGUISystemEnabled.
        /// </summary>
        private bool CheckForTampering( string text, string must_contain )
        {
            bool has_tampered = !text.Contains( must_contain );

            if (has_tampered == true)
            {
                mGUISystemEnabled = false;
                return true;
            }
            return false;
        }



        /// <summary>
        /// Main menu handlers: hovering widget n (0 to 6) highlights full-menu line n.
        /// </summary>
        public void MainMenu_Widget0_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentFullMenuLineSelected = 0;
        }
        public void MainMenu_Widget1_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentFullMenuLineSelected = 1;
        }
        public void MainMenu_Widget2_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentFullMenuLineSelected = 2;
        }
        public void MainMenu_Widget3_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentFullMenuLineSelected = 3;
        }
        public void MainMenu_Widget4_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentFullMenuLineSelected = 4;
        }
        public void MainMenu_Widget5_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentFullMenuLineSelected = 5;
        }
        public void MainMenu_Widget6_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentFullMenuLineSelected = 6;
        }




        /// <summary>
        /// The Highscores, Milestones and Milestones_InGame handlers are empty. SelectWidget finds
        /// and calls them, but they change nothing.
        /// </summary>
        public void Highscores_Widget0_OnEnter()
        {
        }




        public void Milestones_Widget0_OnEnter()
        {
        }


        public void Milestones_InGame_Widget0_OnEnter()
        {
        }




        /// <summary>
        /// Options menu handlers: widget n (0 to 5) sets options-menu line n.
        /// </summary>
        public void OptionsMenu_Widget0_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentOptionsMenuLineSelected = 0;
        }
        public void OptionsMenu_Widget1_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentOptionsMenuLineSelected = 1;
        }
        public void OptionsMenu_Widget2_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentOptionsMenuLineSelected = 2;
        }
        public void OptionsMenu_Widget3_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentOptionsMenuLineSelected = 3;
        }
        public void OptionsMenu_Widget4_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentOptionsMenuLineSelected = 4;
        }
        public void OptionsMenu_Widget5_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentOptionsMenuLineSelected = 5;
        }




        /// <summary>
        /// Empty, like the other screens whose hover changes nothing.
        /// </summary>
        public void Credits_Widget0_OnEnter()
        {
        }




        public void AudioOptions_Widget0_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentAudioOptionsMenuLineSelected = 0;
        }
        public void AudioOptions_Widget1_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentAudioOptionsMenuLineSelected = 1;
        }
        public void AudioOptions_Widget2_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentAudioOptionsMenuLineSelected = 2;
        }
        public void AudioOptions_Widget3_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentAudioOptionsMenuLineSelected = 0;
        }
        public void AudioOptions_Widget4_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentAudioOptionsMenuLineSelected = 0;
        }
        public void AudioOptions_Widget5_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentAudioOptionsMenuLineSelected = 1;
        }
        public void AudioOptions_Widget6_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCurrentAudioOptionsMenuLineSelected = 1;
        }




        /// <summary>
        /// Video options handlers: widget n (0 to 10) selects line n of mVideoResolutions.
        /// </summary>
        public void VideoOptions_Widget0_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 0;
        }
        public void VideoOptions_Widget1_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 1;
        }
        public void VideoOptions_Widget2_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 2;
        }
        public void VideoOptions_Widget3_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 3;
        }
        public void VideoOptions_Widget4_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 4;
        }
        public void VideoOptions_Widget5_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 5;
        }
        public void VideoOptions_Widget6_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 6;
        }
        public void VideoOptions_Widget7_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 7;
        }
        public void VideoOptions_Widget8_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 8;
        }
        public void VideoOptions_Widget9_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 9;
        }
        public void VideoOptions_Widget10_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mVideoResolutions.mCurrentFullMenuLineSelected = 10;
        }




        /// <summary>
        /// Empty: hovering the message box changes nothing.
        /// </summary>
        public void MessageBox_Widget0_OnEnter()
        {
        }




        public void ConfirmationDialog_Widget0_OnEnter()
        {
            ArcadecraftGame.mConfirmationDialog.mCurrentConfirmationDialogLineSelected = 0;
        }
        public void ConfirmationDialog_Widget1_OnEnter()
        {
            ArcadecraftGame.mConfirmationDialog.mCurrentConfirmationDialogLineSelected = 1;
        }




        /// <summary>
        /// The ArcadeRoomInfo and SummaryManager handlers are empty.
        /// </summary>
        public void ArcadeRoomInfo_Widget0_OnEnter()
        {
        }




        public void SummaryManager_Widget0_OnEnter()
        {
        }




        /// <summary>
        /// Pause menu handlers: widget n (0 to 7) sets pause-menu line n.
        /// </summary>
        public void PauseMenu_Widget0_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 0;
        }
        public void PauseMenu_Widget1_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 1;
        }
        public void PauseMenu_Widget2_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 2;
        }
        public void PauseMenu_Widget3_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 3;
        }
        public void PauseMenu_Widget4_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 4;
        }
        public void PauseMenu_Widget5_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 5;
        }
        public void PauseMenu_Widget6_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 6;
        }
        public void PauseMenu_Widget7_OnEnter()
        {
            ArcadecraftGame.mPauseMenu.mCurrentPauseMenuLineSelected = 7;
        }




        /// <summary>
        /// Only widget 0 has a handler on this screen. Any further widget can be selected, but
        /// hovering it calls nothing.
        /// </summary>
        public void EmployeesMenu_Widget0_OnEnter()
        {
            ArcadecraftGame.mEmployeesMenu.mCurrentEmployeesMenuLineSelected = 0;
        }




        /// <summary>
        /// Manufacturers menu handlers: widget n (0 to 11) sets the manufacturer line n.
        /// </summary>
        public void ManufacturersMenu_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 0;
        }
        public void ManufacturersMenu_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 1;
        }
        public void ManufacturersMenu_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 2;
        }
        public void ManufacturersMenu_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 3;
        }
        public void ManufacturersMenu_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 4;
        }
        public void ManufacturersMenu_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 5;
        }
        public void ManufacturersMenu_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 6;
        }
        public void ManufacturersMenu_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 7;
        }
        public void ManufacturersMenu_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 8;
        }
        public void ManufacturersMenu_Widget9_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 9;
        }
        public void ManufacturersMenu_Widget10_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 10;
        }
        public void ManufacturersMenu_Widget11_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturerLineSelected = 11;
        }




        /// <summary>
        /// Manufacturer games handlers: widget n (0 to 11) sets the game line n.
        /// </summary>
        public void ManufacturersGames_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 0;
        }
        public void ManufacturersGames_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 1;
        }
        public void ManufacturersGames_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 2;
        }
        public void ManufacturersGames_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 3;
        }
        public void ManufacturersGames_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 4;
        }
        public void ManufacturersGames_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 5;
        }
        public void ManufacturersGames_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 6;
        }
        public void ManufacturersGames_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 7;
        }
        public void ManufacturersGames_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 8;
        }
        public void ManufacturersGames_Widget9_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 9;
        }
        public void ManufacturersGames_Widget10_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 10;
        }
        public void ManufacturersGames_Widget11_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mStoreMenu.mCurrentManufacturersGameLineSelected = 11;
        }




        /// <summary>
        /// Customize menu handlers: widgets 0 to 6 each pick one customize option, in the order
        /// pillars, floors, walls, graphics, neon, power, seasonal, and then set mNumItemsAvailable
        /// from GetNumItemsAvailableForCurrentOption, after the option has been assigned.
        /// </summary>
        public void CustomizeMenu_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Option = CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__PILLARS;
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mNumItemsAvailable = ArcadecraftGame.mStoreManager.mCustomizeArcade.GetNumItemsAvailableForCurrentOption();
        }
        public void CustomizeMenu_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Option = CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__FLOORS;
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mNumItemsAvailable = ArcadecraftGame.mStoreManager.mCustomizeArcade.GetNumItemsAvailableForCurrentOption();
        }
        public void CustomizeMenu_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Option = CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__WALLS;
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mNumItemsAvailable = ArcadecraftGame.mStoreManager.mCustomizeArcade.GetNumItemsAvailableForCurrentOption();
        }
        public void CustomizeMenu_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Option = CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__GRAPHICS;
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mNumItemsAvailable = ArcadecraftGame.mStoreManager.mCustomizeArcade.GetNumItemsAvailableForCurrentOption();
        }
        public void CustomizeMenu_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Option = CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__NEON;
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mNumItemsAvailable = ArcadecraftGame.mStoreManager.mCustomizeArcade.GetNumItemsAvailableForCurrentOption();
        }
        public void CustomizeMenu_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Option = CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__POWER;
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mNumItemsAvailable = ArcadecraftGame.mStoreManager.mCustomizeArcade.GetNumItemsAvailableForCurrentOption();
        }
        public void CustomizeMenu_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Option = CustomizeArcade.eCustomizeOptions.CUSTOMIZE_OPTIONS__SEASONAL;
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mNumItemsAvailable = ArcadecraftGame.mStoreManager.mCustomizeArcade.GetNumItemsAvailableForCurrentOption();
        }




        /// <summary>
        /// The seven customize item screens all write the same field: hovering widget n (0 to 8)
        /// sets mCurrentCustomize_Item to n.
        /// </summary>
        public void Customize_Pillars_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 0;
        }
        public void Customize_Pillars_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 1;
        }
        public void Customize_Pillars_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 2;
        }
        public void Customize_Pillars_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 3;
        }
        public void Customize_Pillars_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 4;
        }
        public void Customize_Pillars_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 5;
        }
        public void Customize_Pillars_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 6;
        }
        public void Customize_Pillars_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 7;
        }
        public void Customize_Pillars_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 8;
        }




        /// <summary>
        /// Same 0 to 8 mapping as the pillars screen.
        /// </summary>
        public void Customize_Floors_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 0;
        }
        public void Customize_Floors_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 1;
        }
        public void Customize_Floors_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 2;
        }
        public void Customize_Floors_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 3;
        }
        public void Customize_Floors_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 4;
        }
        public void Customize_Floors_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 5;
        }
        public void Customize_Floors_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 6;
        }
        public void Customize_Floors_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 7;
        }
        public void Customize_Floors_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 8;
        }




        /// <summary>
        /// Same 0 to 8 mapping as the pillars screen.
        /// </summary>
        public void Customize_Walls_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 0;
        }
        public void Customize_Walls_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 1;
        }
        public void Customize_Walls_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 2;
        }
        public void Customize_Walls_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 3;
        }
        public void Customize_Walls_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 4;
        }
        public void Customize_Walls_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 5;
        }
        public void Customize_Walls_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 6;
        }
        public void Customize_Walls_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 7;
        }
        public void Customize_Walls_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 8;
        }




        /// <summary>
        /// Same 0 to 8 mapping as the pillars screen.
        /// </summary>
        public void Customize_Graphics_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 0;
        }
        public void Customize_Graphics_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 1;
        }
        public void Customize_Graphics_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 2;
        }
        public void Customize_Graphics_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 3;
        }
        public void Customize_Graphics_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 4;
        }
        public void Customize_Graphics_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 5;
        }
        public void Customize_Graphics_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 6;
        }
        public void Customize_Graphics_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 7;
        }
        public void Customize_Graphics_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 8;
        }




        /// <summary>
        /// Same 0 to 8 mapping as the pillars screen.
        /// </summary>
        public void Customize_Neon_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 0;
        }
        public void Customize_Neon_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 1;
        }
        public void Customize_Neon_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 2;
        }
        public void Customize_Neon_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 3;
        }
        public void Customize_Neon_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 4;
        }
        public void Customize_Neon_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 5;
        }
        public void Customize_Neon_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 6;
        }
        public void Customize_Neon_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 7;
        }
        public void Customize_Neon_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 8;
        }




        /// <summary>
        /// Same 0 to 8 mapping as the pillars screen.
        /// </summary>
        public void Customize_Power_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 0;
        }
        public void Customize_Power_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 1;
        }
        public void Customize_Power_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 2;
        }
        public void Customize_Power_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 3;
        }
        public void Customize_Power_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 4;
        }
        public void Customize_Power_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 5;
        }
        public void Customize_Power_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 6;
        }
        public void Customize_Power_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 7;
        }
        public void Customize_Power_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 8;
        }




        /// <summary>
        /// Same 0 to 8 mapping as the pillars screen.
        /// </summary>
        public void Customize_Seasonal_Widget0_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 0;
        }
        public void Customize_Seasonal_Widget1_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 1;
        }
        public void Customize_Seasonal_Widget2_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 2;
        }
        public void Customize_Seasonal_Widget3_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 3;
        }
        public void Customize_Seasonal_Widget4_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 4;
        }
        public void Customize_Seasonal_Widget5_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 5;
        }
        public void Customize_Seasonal_Widget6_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 6;
        }
        public void Customize_Seasonal_Widget7_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 7;
        }
        public void Customize_Seasonal_Widget8_OnEnter()
        {
            ArcadecraftGame.mStoreManager.mCustomizeArcade.mCurrentCustomize_Item = 8;
        }




        /// <summary>
        /// Both bookkeeper dialog handlers are empty.
        /// </summary>
        public void Bookkeeper_Dialog_Widget0_OnEnter()
        {
        }
        public void Bookkeeper_Dialog_Widget1_OnEnter()
        {
        }




        /// <summary>
        /// Bookkeeper select handlers: widget 0 or 1 sets selector option 0 or 1.
        /// </summary>
        public void Bookkeeper_Select_Dialog_Widget0_OnEnter()
        {
            ArcadecraftGame.mBookKeeper.mCurrentSelectorOption = 0;
        }
        public void Bookkeeper_Select_Dialog_Widget1_OnEnter()
        {
            ArcadecraftGame.mBookKeeper.mCurrentSelectorOption = 1;
        }




        public void MachineInfo_Widget0_OnEnter()
        {
            ArcadecraftGame.mHUD.mMachineInfoHUD.mCurrentFESelectorLine = 0;
        }
        public void MachineInfo_Widget1_OnEnter()
        {
            ArcadecraftGame.mHUD.mMachineInfoHUD.mCurrentFESelectorLine = 1;
        }
        public void MachineInfo_Widget2_OnEnter()
        {
            ArcadecraftGame.mHUD.mMachineInfoHUD.mCurrentFESelectorLine = 2;
        }
        public void MachineInfo_Widget3_OnEnter()
        {
            ArcadecraftGame.mHUD.mMachineInfoHUD.mCurrentFESelectorLine = 3;
        }
        public void MachineInfo_Widget4_OnEnter()
        {
            ArcadecraftGame.mHUD.mMachineInfoHUD.mCurrentFESelectorLine = 0;
        }




        /// <summary>
        /// Character select handlers: widget n (0 to 11) selects character n.
        /// </summary>
        public void CharacterSelect_Widget0_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 0;
        }
        public void CharacterSelect_Widget1_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 1;
        }
        public void CharacterSelect_Widget2_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 2;
        }
        public void CharacterSelect_Widget3_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 3;
        }
        public void CharacterSelect_Widget4_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 4;
        }
        public void CharacterSelect_Widget5_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 5;
        }
        public void CharacterSelect_Widget6_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 6;
        }
        public void CharacterSelect_Widget7_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 7;
        }
        public void CharacterSelect_Widget8_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 8;
        }
        public void CharacterSelect_Widget9_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 9;
        }
        public void CharacterSelect_Widget10_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 10;
        }
        public void CharacterSelect_Widget11_OnEnter()
        {
            ArcadecraftGame.mMainMenu.mCharacterSelect.mCurrentCharacterSelected = 11;
        }
    }
}
