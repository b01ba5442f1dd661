/*
 * Manages the seasonal customize option, a menu entry offering a pumpkin and a Christmas tree that
 * can only be bought during date windows and that remove themselves after a fixed time. Reset
 * fills the option's two items as locked, MenuEnabled unlocks whichever item's window contains the
 * current month and day, and BuyCustomizedItemConfirmed starts a 225-second timer for the chosen
 * item. Update counts those timers down while the sim engine runs and, when one runs out, plays an
 * explosion at the item, hides or removes it and clears ownership. EnableCurrentCustomizeditem
 * places an owned item in the scene, and Disable or EnableCustomizedItem_SEASONAL_DEFAULT take
 * both back out and relock them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    public class CustomizeArcade_Seasonal
    {
        //-----------------------------
        // Members
        //-----------------------------
        public int mNumItemsAvailable = 1;

        /// <summary>
        /// Item slots in mCustomizeOption_Seasonal.mItems; Reset, MenuEnabled, Update and the
        /// purchase methods all index by these.
        /// </summary>
        public const int PUMPKIN_INDEX = 0;
        public const int CHRISTMAS_TREE_INDEX = 1;

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public CustomizeArcade.tCustomizeOptionInfo mCustomizeOption_Seasonal;

        /// <summary>
        /// Remaining life of a bought item; zero means no countdown is running, which Update checks
        /// before subtracting elapsed time.
        /// </summary>
        public TimeSpan mSeasonalPurchases_PumpkinTimer = TimeSpan.Zero;
        public TimeSpan mSeasonalPurchases_ChristmasTreeTimer = TimeSpan.Zero;

        //------------------------------------
        // Methods
        //------------------------------------
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            //
            // Buy...
            //
            mSeasonalPurchases_PumpkinTimer = TimeSpan.Zero;
            mSeasonalPurchases_ChristmasTreeTimer = TimeSpan.Zero;
        }

        public void Reset()
        {
            //
            //  Inits
            //
            mCustomizeOption_Seasonal.Init();

            mCustomizeOption_Seasonal.mMenuText = "SEASONAL";
            // Price shown for the option; EnableCurrentCustomizeditem passes the same 1000 when it
            // buys the tree.
            mCustomizeOption_Seasonal.mCost = 1000;

            // Overrides the field's starting value of 1 so the loop below fills both slots; the
            // details array must have at least this many entries.
            mNumItemsAvailable = 2;
            // The tree's text holds a line break and an indent so it spans two lines.
            string[] the_items_detail = new string[] { "Pumpkin", "Christmas\n    Tree" };
            for (int i = 0; i < mNumItemsAvailable; i++)
            {
                mCustomizeOption_Seasonal.mItems[i].mDetails = the_items_detail[i];
                // Both items start locked; MenuEnabled unlocks them only inside their date
                // windows.
                mCustomizeOption_Seasonal.mItems[i].mItemIsLocked = true;
            }
        }

        public void MenuEnabled()
        {
            //
            // SEASONAL
            //
            int current_month = this.ArcadecraftGame.GetCurrentMonth();
            // Pumpkin window is month 9 from day 15, or month 10 up to day 30; for example month
            // 10 day 31 fails both tests, so the pumpkin is relocked unless the user already owns
            // it.
            int current_day = this.ArcadecraftGame.GetCurrentDay();

            //
            // Is it ready for purchase???
            //
            if (((current_month == 9) && (current_day >= 15)) || ((current_month == 10) && (current_day <= 30)))
            {
                mCustomizeOption_Seasonal.mItems[PUMPKIN_INDEX].mItemIsLocked = false;	// Ready to unlock it
            }
            else
            {
                // An owned item is left as it is, so a closing window does not relock something
                // already bought.
                if (mCustomizeOption_Seasonal.mItems[PUMPKIN_INDEX].mUserOwnsItem == false)
                    SetItemLocked_Pumpkin();
            }

            // Same rule for the tree one season later: month 11 from day 15, or month 12 up to day
            // 30.
            if (((current_month == 11) && (current_day >= 15)) || ((current_month == 12) && (current_day <= 30)))
            {
                mCustomizeOption_Seasonal.mItems[CHRISTMAS_TREE_INDEX].mItemIsLocked = false;	// Ready for me to unlock it
            }
            else
            {
                if (mCustomizeOption_Seasonal.mItems[CHRISTMAS_TREE_INDEX].mUserOwnsItem == false)
                    SetItemLocked_ChristmasTree();
            }

            // Clears any earlier selection so the menu opens with nothing chosen;
            // EnableCurrentCustomizeditem returns false while this stays -1.
            mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen = -1;
        }

        private void SetItemLocked_Pumpkin()
        {
            mCustomizeOption_Seasonal.mItems[PUMPKIN_INDEX].mItemIsLocked = true;
        }

        private void SetItemLocked_ChristmasTree()
        {
            mCustomizeOption_Seasonal.mItems[CHRISTMAS_TREE_INDEX].mItemIsLocked = true;
        }

        public void LoadContent()
        {
        }

        public void LoadTexturesBasedOnResolution(string texture_path)
        {
        }

        public void UnloadContent()
        {
        }

        public void Update(GameTime game_time)
        {
            // Timers freeze while the sim engine is off, because no elapsed time is subtracted
            // then.
            if (this.ArcadecraftGame.IsSimEngineEnabled() == false)
                return;

            if (mSeasonalPurchases_PumpkinTimer > TimeSpan.Zero)
            {
                mSeasonalPurchases_PumpkinTimer -= game_time.ElapsedGameTime;
                // One frame's elapsed time can take the timer below zero, so it is clamped back to
                // zero, which also stops the countdown on later frames.
                if (mSeasonalPurchases_PumpkinTimer <= TimeSpan.Zero)
                {
                    mSeasonalPurchases_PumpkinTimer = TimeSpan.Zero;

                    //
                    // Explodey TShirty...
                    //
                    SceneObject machine = this.ArcadecraftGame.mEnvironmentManager.GetThePumpkinObject();
                    if (machine != null)
                    {
                        // The explosion is centred on the first mesh's world position with its
                        // height forced to 1.
                        Vector3 pos = machine.RenderableMeshes[0].World.Translation;
                        pos.Y = 1;
                        int how_many = 4;
                        this.ArcadecraftGame.DoExplosionEffect(pos, how_many);
                    }

                    // Hiding happens even if no pumpkin object was found; slot 0 is PUMPKIN_INDEX,
                    // so this marks the pumpkin as no longer owned.
                    this.ArcadecraftGame.mEnvironmentManager.HideThePumpkin();
                    mCustomizeOption_Seasonal.mItems[0].mUserOwnsItem = false;
                }
            }

            if (mSeasonalPurchases_ChristmasTreeTimer > TimeSpan.Zero)
            {
                mSeasonalPurchases_ChristmasTreeTimer -= game_time.ElapsedGameTime;
                if (mSeasonalPurchases_ChristmasTreeTimer <= TimeSpan.Zero)
                {
                    mSeasonalPurchases_ChristmasTreeTimer = TimeSpan.Zero;

                    SceneObject machine = null;
                    // The tree sits on the floor as an arcade machine looked up by title; -1 means
                    // none was found, in which case there is no explosion and nothing is removed,
                    // but ownership is still cleared.
                    int machine_index = this.ArcadecraftGame.GetArcadeMachineIndex_FromGameTitle("Christmas Tree");
                    if (machine_index != -1)
                        machine = this.ArcadecraftGame.GetMachinesSceneObject_ON_Model(machine_index);
                    //
                    // Explodey TShirty...
                    //
                    if (machine != null)
                    {
                        Vector3 pos = machine.RenderableMeshes[0].World.Translation;
                        pos.Y = 1;
                        int how_many = 4;
                        this.ArcadecraftGame.DoExplosionEffect(pos, how_many);
                    }

                    if (machine_index != -1)
                        this.ArcadecraftGame.RemovingMachineConfirmed(machine_index);
                    mCustomizeOption_Seasonal.mItems[CHRISTMAS_TREE_INDEX].mUserOwnsItem = false;
                }
            }
        }

        /// <summary>
        /// Returns the option to having neither item: hides the pumpkin, removes a tree machine if
        /// one is on the floor, and relocks both, whether or not they were owned.
        /// </summary>
        public void EnableCustomizedItem_SEASONAL_DEFAULT()
        {
            this.ArcadecraftGame.mEnvironmentManager.HideThePumpkin();
            SetItemLocked_Pumpkin();

            if (this.ArcadecraftGame.IsThereThisMachineOnTheFloor("Christmas Tree") == true)
            {
                int machine_index = this.ArcadecraftGame.GetArcadeMachineIndex_FromGameTitle("Christmas Tree");
                if (machine_index != -1)
                    this.ArcadecraftGame.RemovingMachineConfirmed(machine_index);
            }
            SetItemLocked_ChristmasTree();
        }

        /// <summary>
        /// Puts the chosen owned item into the scene and reports whether it did; when restoring a
        /// saved game only the pumpkin is shown, and true is returned even if nothing is owned.
        /// </summary>
        public bool EnableCurrentCustomizeditem(GameTime game_time, bool from_a_load_game)
        {
            if (from_a_load_game == true)
            {
                if (mCustomizeOption_Seasonal.mItems[PUMPKIN_INDEX].mUserOwnsItem == true)
                {
                    this.ArcadecraftGame.mEnvironmentManager.ShowThePumpkin();
                }
                return true;
            }
            else if ((mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen != -1) &&
                     (mCustomizeOption_Seasonal.mItems[mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen].mUserOwnsItem == true))
            {
                if (mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen == PUMPKIN_INDEX)
                {
                    this.ArcadecraftGame.mEnvironmentManager.ShowThePumpkin();
                }
                else if (mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen == CHRISTMAS_TREE_INDEX)
                {
                    // The tree is bought as a machine only when none is on the floor, so enabling
                    // twice does not place a second tree.
                    if (this.ArcadecraftGame.DoesTheChristmasTreeExistOnTheFloor() == false)
                    {
                        this.ArcadecraftGame.BuyChristmasTree(game_time, 1000);
                    }
                }

                return true;
            }

            return false;
        }

        public void BuyCustomizedItemConfirmed()
        {
            // Starts the 225-second lifetime that Update counts down; any choice other than the
            // pumpkin starts the tree timer.
            if (mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen == PUMPKIN_INDEX)
            {
                mSeasonalPurchases_PumpkinTimer = TimeSpan.FromSeconds(225);     // 3 minutes, 45 seconds
            }
            else
            {
                mSeasonalPurchases_ChristmasTreeTimer = TimeSpan.FromSeconds(225);     // 3 minutes, 45 seconds
            }
        }

        public void Disable()
        {
            // Clearing the choice first means no item stays selected while the default state
            // removes both items.
            mCustomizeOption_Seasonal.mCurrentCustomizedItemChosen = -1;
            EnableCustomizedItem_SEASONAL_DEFAULT();
        }
    }
}
