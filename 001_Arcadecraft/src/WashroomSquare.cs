/*
 * Tracks whether an arcade machine blocks the washroom grid square. The game holds the blocking
 * machine's index, with -1 meaning none. Enable and Disable set that index and show or clear the
 * blocked message, and the drop, pickup, removal and game-lifecycle handlers call them. Initialize
 * must supply the game and room before any handler runs.
 */
using System.Linq;
using Microsoft.Xna.Framework;

namespace Arcadecraft
{
    public class WashroomSquare
    {
        ArcadeRoom mArcadeRoom = null;

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;
        }

        public void Update(GameTime game_time)
        { }

        public void DropMachine(GameTime game_time, ArcadeMachineEntity machine)
        {
            // Only one blocking machine is tracked, so while an index is stored, further drops
            // change nothing.
            if (this.ArcadecraftGame.GetMachineIndexOnWashroomSquare() != -1)
            {
                return;
            }

            if (IsMachineOnWashroomSquare(machine))
            {
                Enable(machine);
            }
        }

        public void PickupMachine(GameTime game_time, ArcadeMachineEntity machine)
        {
            // The block is cleared on pickup once the washroom grid cell reads empty again.
            if (!IsMachineOnWashroomSquare(machine))
            {
                Disable();
            }
        }

        public void RemoveArcadeMachine( int machine_index )
        {
            if (machine_index == this.ArcadecraftGame.GetMachineIndexOnWashroomSquare())
            {
                Disable();
            }
        }

        /// <summary>
        /// The result comes from whether the room grid cell at the environment's washroom height
        /// and width position is occupied, not from the machine argument.
        /// </summary>
        private bool IsMachineOnWashroomSquare(ArcadeMachineEntity machine)
        {
            return (!mArcadeRoom.IsGridSpaceTypeEmpty(this.ArcadecraftGame.mEnvironmentManager.WASHROOM_GRID_POSTION__HEIGHT, this.ArcadecraftGame.mEnvironmentManager.WASHROOM_GRID_POSTION__WIDTH));
        }





        public void Enable(ArcadeMachineEntity machine)
        {
            this.ArcadecraftGame.SetMachineIndexOnWashroomSquare(machine.GetMachineIndex());

            this.ArcadecraftGame.SetWashroomBlockedMessage();
        }

        public void Disable()
        {
            this.ArcadecraftGame.SetMachineIndexOnWashroomSquare(-1);

            this.ArcadecraftGame.ClearWashroomBlockedMessage();
        }

        // NOTE: Should be called from the game itself.
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            Disable();
        }

        // NOTE: Should be called from the game itself.
        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            if (this.ArcadecraftGame.GetMachineIndexOnWashroomSquare() != -1)
            {
                ArcadeMachineEntity arcade_machine_found = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(this.ArcadecraftGame.GetMachineIndexOnWashroomSquare());
                if (arcade_machine_found != null)
                {
                    // The index is reset to -1 and then set again by Enable, so the blocked
                    // message is shown again for the loaded machine. If the saved index finds no
                    // machine, Disable clears it instead.
                    this.ArcadecraftGame.SetMachineIndexOnWashroomSquare(-1);
                    Enable(arcade_machine_found);
                }
                else
                {
                    Disable();
                }
            }
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
        }


        // NOTE: Should be called from the game itself.
        public void Game_End(GameTime game_time)
        {
            Disable();
        }
    }
}
