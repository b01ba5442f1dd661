/*
 * Manages the power upgrade option in the arcade customize menu, which has three tiers. The first
 * tier starts owned and the third starts locked. Reset fills each tier with a machine-count label
 * chosen by the current environment and sets the price. EnableCurrentCustomizeditem applies the
 * chosen owned tier through the game and environment manager, raising the machine cap and swapping
 * which power box model is shown. Disable clears the choice and, if a tier had been applied,
 * reverts to the default power setup. Initialize must run before Reset, because Reset reads the
 * game's environment manager.
 */
using System.Dynamic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace Arcadecraft
{
    public class CustomizeArcade_Power
    {
        private const int POWER_BOX_1_INDEX = 1;
        private const int POWER_BOX_2_INDEX = 2;

        private ArcadecraftGame mArcadecraftGame = null;
        public ArcadecraftGame ArcadecraftGame { get { return mArcadecraftGame; } set { mArcadecraftGame = value; } }

        /// <summary>
        /// Tier count, set to 3 in Reset and used as the loop bound over the item array.
        /// </summary>
        public int mNumItemsAvailable = 0;
        public CustomizeArcade.tCustomizeOptionInfo mCustomizeOption_Power;
        /// <summary>
        /// True once any choice has been applied; Disable reads it to decide whether to revert.
        /// </summary>
        public bool mHasBeenCustomized = false;


        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mHasBeenCustomized = false;
        }


        public void Reset()
        {
            mCustomizeOption_Power.Init();
            mCustomizeOption_Power.mMenuText = "POWER";
            // Starting price of 5000. Applying tier 1 raises it to 10000.
            mCustomizeOption_Power.mCost = 5000;

            mNumItemsAvailable = 3;
            // One label per tier index: 0 is the stock power and 1 and 2 are upgrades. In
            // environment 2 each label is 10 machines higher.
            string[] environment_1_machine_values_per_power_setting = { "     10\nMachines", "     20\nMachines", "     30\nMachines" };
            string[] environment_2_machine_values_per_power_setting = { "     20\nMachines", "     30\nMachines", "     40\nMachines" };
            string[] items_details = environment_1_machine_values_per_power_setting;

            // If the environment manager is null, Reset keeps the environment 1 labels.
            if ((mArcadecraftGame.mEnvironmentManager != null) && (mArcadecraftGame.mEnvironmentManager.GetCurrentEnvironment() == EnvironmentManager.eEnvironments.ENVIRONMENT_2))
            {
                items_details = environment_2_machine_values_per_power_setting;
            }

            for (int curr_item_index = 0; curr_item_index < mNumItemsAvailable; curr_item_index++)
            {
                mCustomizeOption_Power.mItems[curr_item_index].mDetails = items_details[curr_item_index];

                // Index 0 is marked owned and index 2 locked. Index 1 keeps whatever Init left it
                // with.
                if (curr_item_index == 0) 
                {
                    mCustomizeOption_Power.mItems[0].mUserOwnsItem = true;
                } 
                else if (curr_item_index == 2) 
                {
                    mCustomizeOption_Power.mItems[2].mItemIsLocked = true;
                }
            }
        }


        public void MenuEnabled()
        { 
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


        public void EnableCustomizedItem_POWER_DEFAULT()
        {
            this.ArcadecraftGame.mEnvironmentManager.DisableCustomizedItem_POWER_BOXES();
            mHasBeenCustomized = false;
        }


        public bool EnableCurrentCustomizeditem(GameTime game_time, bool from_a_load_game)
        {
            // -1 means nothing is chosen. It is tested first so the item array is never indexed
            // with -1.
            if ((mCustomizeOption_Power.mCurrentCustomizedItemChosen != -1) && (mCustomizeOption_Power.mItems[mCustomizeOption_Power.mCurrentCustomizedItemChosen].mUserOwnsItem))
            {
                // Tier 1 raises the machine cap, unlocks tier 2 and raises the price to 10000.
                if (mCustomizeOption_Power.mCurrentCustomizedItemChosen == POWER_BOX_1_INDEX)
                {
                   this.ArcadecraftGame.Customize_UpgradeArcadesPowerBox(this.ArcadecraftGame.mEnvironmentManager.MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_1);
                   mCustomizeOption_Power.mItems[2].mItemIsLocked = false;
                   mCustomizeOption_Power.mCost = 10000;

                   this.ArcadecraftGame.mEnvironmentManager.ShowThePowerBox_01();
                }
                else if (mCustomizeOption_Power.mCurrentCustomizedItemChosen == POWER_BOX_2_INDEX)
                {
                   // Box 1 is hidden before box 2 is shown, so only one power box model is
                   // visible.
                   this.ArcadecraftGame.Customize_UpgradeArcadesPowerBox(this.ArcadecraftGame.mEnvironmentManager.MAX_ARCADE_MACHINES_ON_FLOOR__POWER_UPGRADE_2);
                   this.ArcadecraftGame.mEnvironmentManager.HideThePowerBox_01();
                   this.ArcadecraftGame.mEnvironmentManager.ShowThePowerBox_02();
                }
                else
                {
                }
                // Choosing index 0 matches neither branch, yet it still marks the option
                // customized and returns true.
                mHasBeenCustomized = true;

               return true;
            } 
            else
            {
                // False when nothing is chosen or the chosen tier is not owned.
                return false;
            }
        }


        public void BuyCustomizedItemConfirmed()
        { 
        }
        

        public void Disable()
        {
            // Clears the selection so a later EnableCurrentCustomizeditem call returns false until
            // a new choice is made.
            mCustomizeOption_Power.mCurrentCustomizedItemChosen = -1;

            if (mHasBeenCustomized)
            {
               EnableCustomizedItem_POWER_DEFAULT();
            }
        }  
    }
}
