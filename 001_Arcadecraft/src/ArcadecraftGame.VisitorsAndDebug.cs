using System;
using System.Collections.Generic;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;

////-----------------------------------------------------------------------------
/// <summary> ArcadecraftGame is the primary runtime class.  The primary purpose 
/// of ArcadecraftGame is to manage the main 3D Arcade Room that contains all of the 
/// arcade machines, decorations, etc.
/// </summary>
////-----------------------------------------------------------------------------
namespace Arcadecraft
{
    public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
    {
	#region DEBUG methods

		/// <summary>Loops through all scene objects in the SceneInterface, and sets their
		/// visibility to true (ENABLED) so we can see them.</summary>
		public void DEBUG_ShowAllSceneObjects(GameTime game_time)
		{
			//NOTE: SceneObject extends SceneEntity.  By default, a SceneObject is created as
				//invisible (or disabled).  This method turns all of the SceneEntities to visible.
			List<SceneEntity> vObjectEntities = new List<SceneEntity>();
			// FindFast fills the list passed in, so a new empty list is built on every call and
			// nothing carries over from an earlier call.
			mSceneInterface.ObjectManager.FindFast(vObjectEntities);
			foreach (SceneEntity vObject in vObjectEntities)
			{
				// The entity named "ShadowCaster" is skipped, so it keeps whatever visibility it
				// already had; every other entity is cast to SceneObject, which throws if FindFast
				// ever returns a SceneEntity of another type.
				if (vObject.Name != "ShadowCaster")
				{
					((SceneObject)vObject).Visibility = ObjectVisibility.Rendered;
				}
			}

			//turn on lights since they basically don't do anything...
			mArcadeRoom.TurnOnAllLights(game_time);
		}

		/// <summary>Fills all of the available positions in the arcade - with
		/// randomly selected arcade machines.</summary>
		public void DEBUG_FillArcadeWithRandomMachines(GameTime game_time)
		{
			// The store count is the loop bound and also the stop test below: filling ends once
			// the floor holds as many machines as the store has titles, even when more grid space
			// is free.
			int vNumArcadeMachinesInStore = GetNumArcadeMachinesAvailableInStore();
			int vNumMachinesSpawned = 0;

			//we need to override the power box size here first so we have
			   //enough room to put even the biggest machine in there
			mArcadeRoom.Customize_UpgradeArcadesPowerBox(vNumArcadeMachinesInStore);

			//spawn in one of each available machine first...
			int vIndex = 0;
			// This loop runs at most one pass per store title, so a title whose spawn fails is not
			// retried, and the fill can end with fewer machines than there are titles.
			for (int i = 0; i < vNumArcadeMachinesInStore; i++)
			{
				//quit spawning machines once we don't have any more room
				Boolean vCountOnlyActiveMachines = false;
				Boolean vIncludePopMachineAndJukeBox = true;
				Boolean vIncludeChristmasTree = true;
				// Every kind of machine is counted here, including pop machines, juke boxes and
				// the Christmas tree, because the stop test compares against the full store count,
				// which lists those items as well.
				Int32 vNumMachinesOnFloor = GetNumberOfMachinesOnTheFloor(vCountOnlyActiveMachines, vIncludePopMachineAndJukeBox, vIncludeChristmasTree);
				// The test is for equality only; if the floor already holds more machines than the
				// store has titles, this check never returns and the loop just runs out its
				// passes.
				if (vNumMachinesOnFloor == vNumArcadeMachinesInStore)
				{
					return;
				}

				//try and spawn in a machine
				Boolean vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, vIndex);
				if (vSuccessfullyAdded)
				{
					vNumMachinesSpawned++;
				}

				//increment the index...
				vIndex++;
				// The wrap compares against a fresh store count each pass; vIndex starts at 0 and
				// rises by one each pass, so it never wraps while the store count holds steady,
				// and each title is tried once in store order.
				if (vIndex >= GetNumArcadeMachinesAvailableInStore())
				{
					vIndex = 0;
				}
			}
		}

		/// <summary>
		/// Spawns a fixed list of titles first, in the order written, so those machines take the
		/// first free grid cells; then it fills with each store title not yet on the floor. The
		/// power box is raised to the store count before any spawn so that none fails for lack of
		/// power capacity.
		/// </summary>
		public void DEBUG_FillArcadeWithFixedMachines(GameTime game_time)
		{
			int vNumArcadeMachinesInStore = GetNumArcadeMachinesAvailableInStore();
			int vNumMachinesSpawned = 0;

			//we need to override the power box size here first so we have
			   //enough room to put even the biggest machine in there
			mArcadeRoom.Customize_UpgradeArcadesPowerBox(vNumArcadeMachinesInStore);

			// An unknown title is expected to come back as -1, which _DEBUG_SpawnMachine turns
			// down without spawning, so a renamed title is skipped silently here.
			int index = GetArcadeMachineStoreIndex_FromGameTitle("Battle Siege");
			Boolean vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Mecha Jet Converted");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Fuel Injection");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Realm of Dungeons");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Streetbike Tour");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Gecko Run");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Cont Twins DX");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Roll Dodger");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Planet Crescent");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Mat Bomber");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Exemplar");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Paint Trace");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}
			
			index = GetArcadeMachineStoreIndex_FromGameTitle("Qualify Lap");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}
			
			index = GetArcadeMachineStoreIndex_FromGameTitle("Pop Machine");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			index = GetArcadeMachineStoreIndex_FromGameTitle("Juke Box");
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			// The Christmas tree is looked up through the shared constant, so it stays in step
			// with BuyChristmasTree, which uses that constant too.
			index = GetArcadeMachineStoreIndex_FromGameTitle(CHRISTMAS_TREE_STRING);
			vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, index);
			if (vSuccessfullyAdded)
			{
				vNumMachinesSpawned++;
			}

			//spawn everything else...
			for (int i = 0; i < vNumArcadeMachinesInStore; i++)
			{
				//quit spawning machines once we don't have any more room
				Boolean vCountOnlyActiveMachines = false;
				Boolean vIncludePopMachineAndJukeBox = true;
				Boolean vIncludeChristmasTree = true;
				Int32 vNumMachinesOnFloor = GetNumberOfMachinesOnTheFloor(vCountOnlyActiveMachines, vIncludePopMachineAndJukeBox, vIncludeChristmasTree);
				// The same equality stop as the random fill: once the floor count reaches the
				// store count, no more titles are tried.
				if (vNumMachinesOnFloor == vNumArcadeMachinesInStore)
				{
					return;
				}

				ArcadeMachineDefinition vWhichMachine = GetArcadeMachine_FromStoreIndex(i);
				// Titles already on the floor, mostly from the fixed list above, are skipped, so
				// each title appears at most once from this loop.
				vSuccessfullyAdded = IsThereThisMachineOnTheFloor(vWhichMachine.mFakeGameTitle);
				if (!vSuccessfullyAdded)
				{
					vSuccessfullyAdded = _DEBUG_SpawnMachine(game_time, i);
					if (vSuccessfullyAdded)
					{
						vNumMachinesSpawned++;
					}
				}
				else
				{
					continue;
				}
			}
		}

		/// <summary>[INTERNAL ONLY]</summary>
		private Boolean _DEBUG_SpawnMachine(GameTime game_time, int machine_in_store_index)
		{
			// -1 means the title lookup failed; it is turned down before any grid search, so
			// GetArcadeMachine_FromStoreIndex never gets that value.
			if (machine_in_store_index == -1)
			{
				return false;
			}
			Boolean vSpotAvailable = false;
			// The grid is scanned height first, then width, and the first cell
			// IsVirtualGridPositionAvailable accepts is used, so machines fill from grid cell
			// (0,0) onward. The method returns at the first free cell whether or not the add
			// works; it never moves on to try another cell.
			for (int h = 0; h < mEnvironmentManager.MAX_NUM_UNITS_HEIGHT; h++)
			{
				for (int vWidth = 0; vWidth < mEnvironmentManager.MAX_NUM_UNITS_WIDTH; vWidth++)
				{
					Boolean vCheckIfUserHasSpaceForMachine = true;
					Boolean vIsToBeEditedShown = false;
					Boolean vIsIgnoringMachineSpacesBecauseSuperGamerOrGameCollectorInCue = false;
					// Space for the machine is checked, and the cells kept for a star player or
					// game collector waiting in line are not ignored, so a debug fill does not
					// take a spot held for them.
					vSpotAvailable = IsVirtualGridPositionAvailable(h, vWidth, vCheckIfUserHasSpaceForMachine, vIsToBeEditedShown, vIsIgnoringMachineSpacesBecauseSuperGamerOrGameCollectorInCue);
					if (vSpotAvailable)
					{
						ArcadeMachineDefinition vArcadeMachineDefinition = GetArcadeMachine_FromStoreIndex(machine_in_store_index);

						//make the machine from the index!
						int vEntityIndex = -1;
						Boolean vSuccessfullyAdded = false;
						if (vArcadeMachineDefinition != null)
						{
							// The machine is charged at the store's default purchase price for its
							// index, and it is always placed with rotation 0.
							float vMachinePrice = mStoreManager.GetDefaultPurchasePriceNEW_FIXED(machine_in_store_index);
							float vRotation = 0.0f;

							// A throw from AddArcadeMachine is shown to the player as the
							// buy-machine error and reported as false, so one bad title does not
							// stop the rest of the fill.
							try
							{
								vEntityIndex = mArcadeRoom.AddArcadeMachine(vArcadeMachineDefinition, machine_in_store_index, vMachinePrice, h, vWidth, vRotation, mSceneInterface, msWorldMatrix);
								vSuccessfullyAdded = true;
								return vSuccessfullyAdded;
							}
							catch
							{
								this.EnableMessageDialog(SYSTEM_ERROR__UNABLE_TO_BUY_ARCADE_MACHINE, MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
								vEntityIndex = -1;

								//Request Garbage Collection is here because we lost a la;rge object,
								    //and we want to keep things clean when we can.
								this.Request_GarbageCollection();
								return false;
							}
						}
						else
						{
							vSuccessfullyAdded = false;
						}

						return vSuccessfullyAdded;
					}//if (vSpotAvailable)
				}//for (int vWidth = 0; vWidth < NUM_UNITS_WIDTH; vWidth++)
			}//for (int vHeight = 0; vHeight < NUM_UNITS_HEIGHT; vHeight++)
			// This is reached only when no cell was free; vSpotAvailable is then false.
			return vSpotAvailable;
		}

	#endregion //DEBUG methods

	#region Arcade Machine Controls

		/// <summary>Returns TRUE if there are any machines in the storage room</summary>
		public Boolean AreThereAnyMachinesInTheStorageRoom()
		{
			return mArcadeRoom.AreThereAnyMachinesInTheStorageRoom();
		}

		public void EmptyCoinBox(int machine_index, Boolean is_change_boy)
		{
			// Any negative index returns early, -1 among them, before the room lookup.
			if(machine_index < 0 || machine_index == -1){return;}
			ArcadeMachineEntity vMachine = this.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
			if (vMachine != null)
			{
				// The coin box is emptied in three places: the room's record, the machine entity
				// (told whether the change boy did it) and the avatar manager. All three run only
				// when the index resolves to a machine.
				mArcadeRoom.EmptyCoinBox(machine_index);
				vMachine.EmptyCoinBox(is_change_boy);
				mAvatarManager.EmptyCoinBox(machine_index);
			}
		}

		/// <summary>Returns TRUE if machine is in storage room</summary>
		public Boolean IsMachineInStorageRoom(int machine_index)
		{
			return mArcadeRoom.IsMachineInStorageRoom(machine_index);
		}

		public void SetHomeVersionAvailable(int machine_index, Boolean state)
		{
			mArcadeRoom.SetHomeVersionAvailable(machine_index, state);
		}

		public Boolean DoesMachineHaveSuperGamerAttached(int machine_index)
		{
			return mArcadeRoom.DoesMachineHaveSuperGamerAttached(machine_index);
		}

		public void SetMachinesSuperGamerPopularityTimer(int machine_index)
		{
			mArcadeRoom.SetMachinesSuperGamerPopularityTimer(machine_index);
		}

		public System.TimeSpan GetSuperGamer_PLAYING_Timer()
		{
			return mArcadeRoom.GetSuperGamer_PLAYING_Timer();
		}

		public void ResetMachinesCoolOffPeriod(int machine_index)
		{
			mArcadeRoom.ResetMachinesCoolOffPeriod(machine_index);
		}

	#endregion //Arcade Machine Controls

	#region Player Disasters

		/// <summary>
		/// A power failure is allowed only when there is no star player, game collector or salesman
		/// in progress; otherwise a debug message dialog is shown instead.
		/// </summary>
		public void DEBUG_TriggerPowerFailure(GameTime game_time)
		{
			//the rules for when to allow this are a little convoluted!  Make sure 
			   //we check to see if it is an appropriate thing to do first
			if ((this.GetSuperGamerState() == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID) &&
				(this.GetGameCollectorState() == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID) &&
				(this.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__INVALID))
			{
				TriggerPowerFailure(game_time);
			}
			else
			{
				this.EnableMessageDialog(
					"DEBUG MESSAGE.\nThe game logic doesn't allow this\nright now.", 
					MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
			}
		}

	#endregion //Player Disasters

	#region Super gamer controls

		public void DEBUG_TriggerSuperGamer(GameTime game_time)
		{
			mArcadeRoom.DEBUG_TriggerSuperGamer(game_time);
		}

		/// <summary>
		/// The three visitors exclude one another: a star player may start only when no star
		/// player, game collector or salesman is active, and never while machine info is shown or
		/// opening, during the year-change slate or its transition, or while a coin-slot mini-game
		/// runs. The first condition that holds returns false.
		/// </summary>
		public Boolean IsValidTimeToEnableSuperGamer()
		{
			//do not trigger a SUPER GAMER if one is already triggered, or there is
			    //a sales man in action...
			if (this.GetSuperGamerState() != SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID)
			{
				return false;
			}
			//do not trigger a SUPER GAMER if one is already triggered, or there is
			    //a game_collector in action...
			else if (this.GetGameCollectorState() != GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID)
			{
				return false;
			}
			//do not trigger a SUPER GAMER if one is already triggered, or there is
			    //a game_collector in action...
			else if (this.GetSalesmanState() != Salesman.eSalesmanState.SALESMAN_TYPE__INVALID)
			{
				return false;
			}
			//do not trigger a SUPER GAMER if the user is looking at machine info right now.
			else if (this.IsMachineInfoEnabled() || this.mIsTransitioningToMachineInfoHUD)
			{
				return false;
			}
			//do not trigger a SUPER GAMER if in the middle of the year change slate...
			else if (this.mGameState == Actions.GAMESTATE_GAME_YEAR_CHANGE || this.mIsTransitioningToYearChangeSlate)
			{
				return false;
			}
			//do not trigger a SUPER GAMER if the coin mini-game is in progress...
			else if (this.IsThereACoinSlotMiniGameInProgress())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Setting any star player state resets the camera selection, not just when the star player
		/// leaves.
		/// </summary>
		public void SetSuperGamerState(SuperGamer.eSuperGamerState state, GameTime game_time)
		{
			mArcadeRoom.SetSuperGamerState(state);

			//turn off the gamepad selection indicators and reset the arcade camera...
			Boolean vStartNow = false;
			mCameraManager.SetGameCameraTo_Selected(game_time, vStartNow);
		}

		/// <summary>
		/// With no room yet, these getters report INVALID, which reads as "no visitor", so the
		/// validity checks can run before the room exists.
		/// </summary>
		public SuperGamer.eSuperGamerState GetSuperGamerState()
		{
			if (mArcadeRoom == null)
			{
				return SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID;
			}
			return mArcadeRoom.GetSuperGamerState();
		}

		public int GetSuperGamersRequestedMachine()
		{
			return mArcadeRoom.GetSuperGamersRequestedMachineIndex();
		}

	#endregion //Super gamer controls

	#region Game Collection Controls

		public void DEBUG_TriggerGameCollector(GameTime game_time)
		{
			mArcadeRoom.DEBUG_TriggerGameCollector(game_time);
		}

		/// <summary>
		/// These are the same rules as for the star player, so at most one visitor of any kind is
		/// active at a time.
		/// </summary>
		public Boolean IsValidTimeToEnableGameCollector()
		{
			//do not trigger a GAME COLLECTOR if there is already one in action	
			if (this.GetGameCollectorState() != GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID)
			{
				return false;
			}

			//do not trigger a GAME COLLECTOR if there is a super gamer in action	
			else if (this.GetSuperGamerState() != SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID)
			{
				return false;
			}

			//do not trigger a SUPER GAMER if one is already triggered, or there is
			    //a game_collector in action...
			else if (this.GetSalesmanState() != Salesman.eSalesmanState.SALESMAN_TYPE__INVALID)
			{
				return false;
			}

			//do not trigger a GAME COLLECTOR if the user is looking at machine info right now.
			else if (this.IsMachineInfoEnabled() || this.mIsTransitioningToMachineInfoHUD)
			{
				return false;
			}

			//do not trigger a GAME COLLECTOR if in the middle of the year change slate...
			else if (this.mGameState == Actions.GAMESTATE_GAME_YEAR_CHANGE || this.mIsTransitioningToYearChangeSlate)
			{
				return false;
			}

			//do not trigger a GAME COLLECTOR if the coin mini-game is in progress...
			else if (this.IsThereACoinSlotMiniGameInProgress())
			{
				return false;
			}
			return true;
		}

		public void SetGameCollectorState(GameCollector.eGameCollectorState state, GameTime game_time)
		{
			mArcadeRoom.SetGameCollectorState(state);

			//turn off the gamepad selection indicators and reset the arcade camera...
			Boolean vStartNow = false;
			mCameraManager.SetGameCameraTo_Selected(game_time, vStartNow);
		}

		public GameCollector.eGameCollectorState GetGameCollectorState()
		{
			if (mArcadeRoom == null)
			{
				return GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID;
			}
			return mArcadeRoom.GetGameCollectorState();
		}

		/// <summary>
		/// The user has requested to buy a game via the buy/sell
		/// game system.  Handle that event here.
		/// </summary>
		public void GameCollector_BuyGame(GameTime game_time)
		{
			//buy the game...
			mSellMachineInCue_Definition = mArcadeRoom.GetGameCollectorRequestedMachineDefinition();
			// All three fields of the queued sale are filled in before SellMachineConfirmed runs,
			// which presumably reads them; the collector is cleared only after the sale.
			mSellMachineInCue_Index = mArcadeRoom.GetGameCollectorRequestedMachineIndex();
			mSellMachineInCue_SellPrice = mArcadeRoom.GetGameCollectorRequestedOffer();
			this.SellMachineConfirmed(game_time);

            this.SetGameCollectorState(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID, game_time);	
		}

		/// <summary>
		/// The user has requested to reject the request to buy a specific
		/// arcade machine via the buy/sell suystem.  Handle that event here.
		/// </summary>
		public void GameCollector_DontBuyGame(GameTime game_time)
		{
            // On a refusal the collector is cleared first; the requested machine is then marked so
            // it is not offered to the game collector again.
            this.SetGameCollectorState(GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID, game_time);

            //mark the arcade machine as not available for use by the super gamer...
            mSellMachineInCue_Index = mArcadeRoom.GetGameCollectorRequestedMachineIndex();
            mArcadeRoom.MarkMachineAsNoLongerBeingAvailableForGameCollector(mSellMachineInCue_Index);
		}

	#endregion //GetGameCollectorState

	#region Salesman Controls

		public void DEBUG_TriggerSalesman(GameTime game_time)
		{
			mArcadeRoom.DEBUG_TriggerSalesman(game_time);
		}

		/// <summary>
		/// The salesman has an extra rule: none appears in 1987 or any year after it, whatever the
		/// rest of the state.
		/// </summary>
		public Boolean IsValidTimeToEnableSalesman()
		{
			//disable salesman after 1987
			if (this.GetCurrentYear() >= 1987)
			{
				return false;
			}

			//do not trigger a SALSEMAN if there is already one in action	
			else if (this.GetSalesmanState() != Salesman.eSalesmanState.SALESMAN_TYPE__INVALID)
			{
				return false;
			}

			//do not trigger a SUPER GAMER if there is one in action	
			else if (this.GetSuperGamerState() != SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID)
			{
				return false;
			}

			//do not trigger a GAME COLLECTOR if there is one in action	
			else if (this.GetGameCollectorState() != GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID)
			{
				return false;
			}

			//do not trigger a SUPER GAMER if in the middle of the year change slate...
			else if (this.mGameState == Actions.GAMESTATE_GAME_YEAR_CHANGE || this.mIsTransitioningToYearChangeSlate)
			{
				return false;
			}

			//do not trigger a SALESMAN if the coin mini-game is in progress...
			else if (this.IsThereACoinSlotMiniGameInProgress())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// This uses &gt; 1987 where IsValidTimeToEnableSalesman uses &gt;= 1987, so in 1987 itself
		/// this returns true unless 1987 is the ending year; the final year of play never has a
		/// next year.
		/// </summary>
		public Boolean Salesman_IsThereAMachineAvailableNextYear()
		{
			//disable salesman after 1987
			if (this.GetCurrentYear() > 1987 || this.GetCurrentYear() == this.GetEndingYear_FIXED())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Unlike the star player and game collector setters, the camera is reset only when the
		/// salesman goes back to INVALID, meaning he has left.
		/// </summary>
		public void SetSalesmanState(Salesman.eSalesmanState state, GameTime game_time)
		{
			mArcadeRoom.SetSalesmanState(state);

			//turn off the gamepad selection indicators and reset the arcade camera...
			if (this.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__INVALID)
			{
				Boolean vStartNow = false;
				this.SetGameCameraTo_Selected(game_time, vStartNow);
			}
		}

		public Salesman.eSalesmanState GetSalesmanState()
		{
			if (mArcadeRoom == null)
			{
				return Salesman.eSalesmanState.SALESMAN_TYPE__INVALID;
			}
			return mArcadeRoom.GetSalesmanState();
		}

		public void Salesman_LoadMachineFlyer(ArcadeMachineDefinition machine_definition)
		{
			mStoreManager.Salesman_LoadMachineFlyer(machine_definition);
		}

		public void Salesman_UnloadMachineFlyer()
		{
			mStoreManager.Salesman_UnloadMachineFlyer();
		}

		public void Salesman_DrawMachineFlyer(SpriteBatch sprite_batch)
		{
			mStoreManager.Salesman_DrawMachineFlyer(sprite_batch);
		}

		/// <summary>
		/// The user has requested to buy a game via the buy/sell
		/// game system.  Handle that event here.
		/// </summary>
		public void Salesman_SellGame(GameTime game_time)
		{
			int vGridHeight = -1;
			int vGridWideth = -1;
			float vRotation = 0.0f;
			// The store index is kept as a float because it is passed in the same parameter slot
			// where BuyChristmasTree passes a price.
			float vStoreIndex = mArcadeRoom.GetSalesmanRequestedMachineIndex();
			float vPurchasePrice = 0.0f;

			Boolean vIsUserAbleToBuyGame = DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(
				game_time,
				mArcadeRoom.GetSalesmanRequestedMachineDefinition(),
				vStoreIndex,
				ref vGridHeight,
				ref vGridWideth,
				ref vRotation,
				ref vPurchasePrice);

			// When the player can't buy, nothing is queued and the empty dead-end check has no
			// effect; either way the salesman is cleared at the end.
			if (!vIsUserAbleToBuyGame)
			{
				//check for DEAD END - what if this is the last machine in the store for the next year?
				if (Salesman_IsThereAMachineAvailableNextYear())
				{
				}
			}
			else
			{
				// The queued definition and store index are read from the room again, not from the
				// values passed to the check above; the widget is added on the next frame from
				// these fields.
				mBuyMachineInCue_Definition = mArcadeRoom.GetSalesmanRequestedMachineDefinition();
				mBuyMachineInCue_InStoreIndex = mArcadeRoom.GetSalesmanRequestedMachineStoreIndex();
				mBuyMachineInCue_GridHeight = vGridHeight;
				mBuyMachineInCue_GridWidth = vGridWideth;
				mBuyMachineInCue_Rotation = vRotation;
				mBuyMachineInCue_Cost = vPurchasePrice;

				//add the widget on the next frame...
				mBuyMachineOnNextFrame = true;
			}

			this.SetSalesmanState(Salesman.eSalesmanState.SALESMAN_TYPE__INVALID, game_time);	
		}

		/// <summary>
		/// The user is going to buy the custom built Christmas tree arcade machine
		/// through a Christmas cookie event.
		/// </summary>
		public void BuyChristmasTree(GameTime game_time, float cost)
		{
			int vStoreIndex = this.GetArcadeMachineStoreIndex_FromGameTitle(ArcadecraftGame.CHRISTMAS_TREE_STRING);
			ArcadeMachineDefinition vMachineDefinition = this.GetArcadeMachineDefinition_FromGameTitle(ArcadecraftGame.CHRISTMAS_TREE_STRING);
			int vGridHeight = -1;
			int vGridWideth = -1;
			float vRotation = 0.0f;
			float vPurchasePrice = cost;
			float vCost = 0.0f;

			// The check's result is not used: the tree is queued at whatever grid cell and
			// rotation the store manager reports, even -1 if none was found.
			Boolean vIsUserAbleToBuyMachine = mStoreManager.DoesUserHaveEnoughMoneyAndSpaceInStorageToBuyGame(
				game_time,
				vMachineDefinition,
				vPurchasePrice,
				ref vGridHeight,
				ref vGridWideth,
				ref vRotation,
				ref vCost);

			mBuyMachineInCue_Definition = vMachineDefinition;
			mBuyMachineInCue_InStoreIndex = vStoreIndex;
			mBuyMachineInCue_GridHeight = vGridHeight;
			mBuyMachineInCue_GridWidth = vGridWideth;
			mBuyMachineInCue_Rotation = vRotation;
			// The queued cost is always 0, no matter the cost argument; that argument only goes
			// into the money and space check above.
			mBuyMachineInCue_Cost = 0.0f;

			//add the widget on the next frame...
			mBuyMachineOnNextFrame = true;
		}

	#endregion //Salesman Controls

	#region Home Version Controls

		public void DEBUG_TriggerHomeVersion(GameTime game_time)
		{
			mArcadeRoom.DEBUG_TriggerHomeVersion(game_time);
		}

		/// <summary>
		/// Only the "requesting" states block a home version: a visitor who is already active in a
		/// later state does not.
		/// </summary>
		public Boolean IsValidTimeToEnableHomeVersion()
		{
			//can't work  as home version if the user is giving the super gamer or game collector
			   //a machine they're requested, or the game collector is making an offer...
			if (this.GetSuperGamerState() == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY ||
				this.GetGameCollectorState() == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY ||
				this.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
			{
				return false;
			}
			return true;
		}

	#endregion //Home Version Controls

		public void EnableSequelCheckNextFrame(int machine_index)
		{
			mArcadeRoom.EnableSequelCheckNextFrame(machine_index);
		}

		public void Force_HandleDamageToMachine(GameTime game_time, int machine_index, ArcadeMachineDamageComponent.eDamageTypes damage_type)
		{
			// Only -1 is filtered; other negative indexes are passed on to the room unchanged.
			if (machine_index == -1)
			{
				return;
			}
			mArcadeRoom.Force_HandleDamageToMachine(game_time, machine_index, damage_type);
		}

		/// <summary>Based purely upon machine type, this method returns
		/// TRUE if it can support TWO avatars.</summary>
		public Boolean CanMachineSupportTwoAvatars(int machine_index)
		{
			return mArcadeRoom.CanMachineSupportTwoAvatars(machine_index);
		}

		public Vector3 GetGridSelectorsTranslation()
		{
			return mArcadeRoom.GetGridSelectorsTranslation();
		}

		public SceneObject GetGridSelectorObject_1()
		{
			return mGridSelector_OneSquare;
		}

		public SceneObject GetGridSelectorObject_2()
		{
			return mGridSelector_TwoSquares;
		}

		public SceneObject GetGridSelectorObject_3()
		{
			return mGridSelector_ThreeSquares;
		}

		public int GetNumberOfMachinesOnTheFloor()
		{
			return mArcadeRoom.GetNumberOfMachinesOnTheFloor();
		}

		/// <summary>Can be used to immediately set the # of machines
		/// that are on the floor for one reason or another.</summary>
		public void UpdateNumberOfMachinesOnTheFloor_ExcludingStorageRoom()
		{
			mArcadeRoom.UpdateNumberOfMachinesOnTheFloor_ExcludingStorageRoom();
		}

		public int GetNumberOfMachinesOnTheFloor_ExcludingStorageRoom()
		{
			return mArcadeRoom.GetNumberOfMachinesOnTheFloor_ExcludingStorageRoom();
		}

		/// <summary>[OPTIONAL] You can change what types of machines are counted, 
		/// with respect to only one thing - how many machines the arcade supports.
		/// 1) You can specify you only want to count ACTIVE machines.
		/// 2) You can exclude Pop Machines and Juke Boxes from consideration.
		/// 3) You can exclude Christmas Trees from consideration.</summary>
		public Int32 GetNumberOfMachinesOnTheFloor(Boolean only_active_machines, Boolean include_popmachine_and_jukebox, Boolean include_christmas_tree)
		{
			return mArcadeRoom.GetNumberOfMachinesOnTheFloor(only_active_machines, include_popmachine_and_jukebox, include_christmas_tree);
		}

		public int GetActiveMachineWithTheHighestPopularityOnTheFloor()
		{
			return mArcadeRoom.GetActiveMachineWithTheHighestPopularityOnTheFloor();
		}

		/// <summary>Returns the arcade machine index of one of the floor machines 
		/// that is up for sale.</summary>
		public int GameCollector_PickTheOldestAvailableMachinesOnTheFloor()
		{
			return mArcadeRoom.GameCollector_PickTheOldestAvailableMachinesOnTheFloor();
		}

		public int PickOneOfTheMachinesOnTheFloorThatsAttLeastThisMonthOld(int min_years_old)
		{
			return mArcadeRoom.PickOneOfTheMachinesOnTheFloorThatsAttLeastThisMonthOld(min_years_old);
		}

		public void MachineJustGotDamaged(int machine_index, ArcadeMachineDamageComponent.eDamageTypes damage_type, GameTime game_time)
		{
			//force a camera shake...
			float vCameraShake_AmpAr = 0.10f;
			float vCameraShake_AmpLat = 0.10f;
			this.DoCameraShake(vCameraShake_AmpAr, vCameraShake_AmpLat);

			//force a gamepad vibration
			float vStrength = 0.5f;
			float vDuration = 0.4f;
			float vDecay = 0.4f;
			this.SetGamePadVibration(vStrength, vDuration, vDecay);

			mcAudioManager.MachineJustGotDamaged(machine_index);

			//avatar reaction...
			ArcadeMachineEntity vArcadeMachineEntity = this.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
			// The entity is used without a null check, so machine_index has to refer to a machine
			// in the room.
			this.Bookkeeper_SetCurrentMachineName(vArcadeMachineEntity.GetFakeGameTitle_FIXED());
			mAvatarManager.MachineJustGotDamaged(machine_index);

			//trigger the bookkeeper to let the user know what's up...
			if (damage_type == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED)
			{
				this.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__MACHINE_DAMAGED_COIN_SLOT_JAMMED, game_time);
			}
			else if (damage_type == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__OUT_OF_SODA)
			{
				this.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__POP_MACHINE_OUT_OF_SODA, game_time);
			}
			else if (damage_type == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL)
			{
				this.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__COIN_BOX_FULL, game_time);
			}
			else
			{
				//this is the message the user gets if they fail at the mini game, or a power shutdown...
				this.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__MACHINE_DAMAGED, game_time);
			}
		}

		public int GetNumberOfActiveJukeboxesOnTheFloor()
		{
			return mArcadeRoom.GetNumberOfActiveJukeboxesOnTheFloor();
		}

		public float GetArcadePopularity()
		{
			return mArcadeRoom.GetArcadePopularity();
		}

		public ArcadeMachineEntity GetArcadeMachine_FromArcadeRoomIndex(int index)
		{
			return mArcadeRoom.GetArcadeMachine_FromArcadeRoomIndex(index);
		}

		public int GetArcadeMachineIndex_FromGameTitle(string machine_name)
		{
			return mArcadeRoom.GetArcadeMachineIndex_FromGameTitle(machine_name);
		}

		public void RemoveArcadeMachine(int machine_index, Boolean optimize_scenegraph_after_removing_machine)
		{
			mArcadeRoom.RemoveArcadeMachine(machine_index, optimize_scenegraph_after_removing_machine);
		}

		/// <summary>Other forms of machines can have music played 
		/// off of them...</summary>
		public void PlayMusicFromJukeBox(int machine_index)
		{
			mcAudioManager.PlayMusicFromJukeBox(machine_index);
		}

		public void RemoveAllArcadeMachines()
		{
			mArcadeRoom.RemoveAllArcadeMachines();
		}

		public float GetTotalCostOfMaintainingAllMachinesPerMonth()
		{
			return mArcadeRoom.GetTotalCostOfMaintainingAllMachinesPerMonth();
		}

		public float GetTotalCostOfAllEmployeeSalaryThisMonth()
		{
			return mEmployeesMenu.GetTotalCostOfAllEmployeeSalaryThisMonth();
		}

		public float CALCULATION_GetTotalEarningsForAllMachinesThisMonth()
		{
			return mArcadeRoom.CALCULATION_GetTotalEarningsForAllMachinesThisMonth();
		}

		/// <summary>Returns the number of days remainging for a specific machine on the floor.</summary>
		public int GetLifeRemainingOnMachine_InDays(ArcadeMachineEntity machine_entity)
		{
			return mArcadeRoom.GetLifeRemainingOnMachine_InDays(machine_entity);
		}

		/// <summary>Returns the number of months remainging for a specific machine on the floor.</summary>
		public Int32 GetLifeRemainingOnMachineInStore_InMonths(int release_year, int release_month, int default_life_of_machine)
		{
			return mArcadeRoom.GetLifeRemainingOnMachineInStore_InMonths(release_year, release_month, default_life_of_machine);
		}

		public Boolean HasMachineOnFloorExpired(ArcadeMachineEntity machine_entity)
		{
			return machine_entity.mHasExpired;
		}

		/// <summary>
		/// The avatar and audio react first; the sequel info is cleared last, with the picked-up
		/// machine given as the one to ignore.
		/// </summary>
		public void PickupMachine(int machine_index,  Boolean is_active_jukebox)
		{
			//pickup effect - so the avatar looks like he really picked up something
			mAvatarManager.PickupMachine(machine_index);

			//music
			mcAudioManager.PickupMachine(is_active_jukebox, machine_index);

		   //optimization - so the edited machine, that still refer to parts of a linked list
			     //from the floor - get hidden.
			int machine_index_to_ignore = machine_index;
			ClearMachinesSequelingInfo(machine_index,  machine_index_to_ignore);
		}

		public void ClearMachinesSequelingInfo(int machine_index, int machine_index_to_ignore)
		{
			mArcadeRoom.ClearMachinesSequelingInfo(machine_index, machine_index_to_ignore);
		}

		public void DropMachine(Boolean is_active_jukebox, int machine_index, ArcadeMachineEntity machine)
		{
			mcAudioManager.DropMachine(is_active_jukebox, machine_index);

			//force a camera shake...
			float vCameraShake_AmpAr = 0.15f;
			float vCameraShake_AmpLat = 0.20f;
			this.DoCameraShake(vCameraShake_AmpAr, vCameraShake_AmpLat);

			//force a gamepad vibration
			float vStrength = 0.5f;
			float vDuration = 0.3f;
			float vDecay = 0.3f;
			this.SetGamePadVibration(vStrength, vDuration, vDecay);

			mAchievementManager.DropMachine(machine);
		}

		public Boolean IsMachineBeingEdited()
		{
			return mArcadeRoom.IsMachineBeingEdited();
		}

		public void SelectAppropriateGridSelector()
		{
			mArcadeRoom.SelectAppropriateGridSelector();
		}

		/// <summary>Attemepts to return the preferred machine index,
		/// if that machine can support an avatar, or looks through all
		/// machines on the floor until it finds one that can be put.
		/// RETURN - arcade machine index</summary>
		public int FindArcadeMachineThatCanSupportAnAvatar(int preferred_machine_index,
			ref Vector3 avatar_position, ref float avatar_rotation, ref bool is_player_1,
			ref int player1_grid_height, ref int player1_grid_width,
			ref int player2_grid_height, ref int player2_grid_width,
			bool is_angry_gamer, bool is_change_boy)
		{
			return mArcadeRoom.FindArcadeMachineThatCanSupportAnAvatar(preferred_machine_index,
				ref avatar_position, ref avatar_rotation, ref is_player_1,
				ref player1_grid_height, ref player1_grid_width,
				ref player2_grid_height, ref player2_grid_width,
				is_angry_gamer, is_change_boy);
		}

		/// <summary>[STRUCTURE METHOD] Returns true if this specific machine, stored in the
		/// floors index, requires a 'sit down' controller type.</summary>
		public Boolean IsMachineASitDown(int machine_index)
		{
			return mArcadeRoom.IsMachineASitDown(machine_index);
		}

		/// <summary>[STRUCTURE METHOD] Returns true if this specific machine, stored in the
		/// floors index, is a Pop Machine.</summary>
		public Boolean IsMachineAPopMachine(int machine_index)
		{
			return mArcadeRoom.IsMachineAPopMachine(machine_index);
		}

		/// <summary>[STRUCTURE METHOD] Returns true if this specific machine, stored in the
		/// floors index, is a Juke Box.</summary>
		public Boolean IsMachineAJukeBox(int machine_index)
		{
			return mArcadeRoom.IsMachineAJukeBox(machine_index);
		}

		public Boolean IsMachineAPinballMachine(int machine_index)
		{
			return mArcadeRoom.IsMachineAPinballMachine(machine_index);
		}

		public ArcadeMachineDefinition.eControlType GetMachineControllerType(int machine_index)
		{
			return mArcadeRoom.GetMachineControllerType(machine_index);
		}

		public Vector3 GetArcadeRoomPosition()
		{
			return mArcadeRoom.Position;
		}
		
		/// <summary>DEBUG method used to toggle all of the walls in the arcade on/off</summary>
		public void DEBUG_ToggleAllWallsInArcade()
		{
			mEnvironmentManager.DEBUG_ToggleAllWallsInArcade();
		}

		public void HideAllOutsideLetters()
		{
			mMainMenu.HideAllOutsideLetters();
		}

		public void ShowAllOutsideLetters()
		{
			mMainMenu.ShowAllOutsideLetters();
		}

		public int AddArcadeMachine(ArcadeMachineDefinition arcade_machine_definition,
			int machine_in_store_index, float cost_of_purchase, 
			int height, int width, float rotation)
		{
			// After each add, garbage collection is requested and the scene graph is optimized.
			// The debug spawn calls the room directly and skips both steps.
			int vEntityIndex = mArcadeRoom.AddArcadeMachine(
				arcade_machine_definition, machine_in_store_index, cost_of_purchase, 
				height, width, rotation, mSceneInterface, msWorldMatrix);

			//We should garbage collect here!
			this.Request_GarbageCollection();

			mSceneInterface.ObjectManager.Optimize();

			return vEntityIndex;
		}

		/// <summary>This changes the state of the arcade machine entity to ACTIVE, regardless
		/// of if its in the storage room or not.  This also handles the machine count 
		/// changing from any current state to ACTIVE if necessary.  It also handles the
		/// case where this machine is currently the machine being edited.</summary>
		public void SetCurrentMachineState_ACTIVE(int machine_index)
		{
			mArcadeRoom.SetCurrentMachineState_ACTIVE(machine_index);
		}

		/// <summary>This changes the state of the arcade machine entity to INACTIVE 
		/// b/c it is in the storage room.  This also handles the machine count 
		/// changing from ACTIVE to INACTIVE if necessary.  It also handles 
		/// the case where this machine is currently the machine being edited.</summary>
		public void SetCurrentMachineState_INACTIVE(int machine_index)
		{
			mArcadeRoom.SetCurrentMachineState_INACTIVE(machine_index);
		}

		public void SetCurrentMachineState_BEING_EDITED()
		{
			mArcadeRoom.SetCurrentMachineState_BEING_EDITED();
		}

		///<summary>Returns TRUE if the machine machine fit in the empty storage room spaces,
		///or false if it cannot.  RETURN - Outgoing values of where the machine can fit</summary>
		public Boolean GetPositionAndRotationIfMachineCanFitInStorageRoom(ref int height, ref int width, ref float rotation, int grid_spaces_required)
		{
			return mArcadeRoom.GetPositionAndRotationIfMachineCanFitInStorageRoom(ref height, ref width, ref rotation, grid_spaces_required);
		}

		public void SetArcadeName(string arcade_name)
		{
			mArcadeName = arcade_name;
		}

		public string GetArcadeName()
		{
			return mArcadeName;
		}

		/// <summary>Calculates the grid height of the machine being edited.
		/// RETURN = -1 if not found.</summary>
		public int GetCurrentGridHeightPosition()
		{
			return mArcadeRoom.GetCurrentGridHeightPosition();
		}
		
		/// <summary>Calculates the grid width of the machine being edited.
		/// RETURN = -1 if not found.</summary>
		public int GetCurrentGridWidthPosition()
		{
			return mArcadeRoom.GetCurrentGridWidthPosition();
		}

		public float DEBUG_GetRotationOfMachineWereEditing()
		{
			return mArcadeRoom.DEBUG_GetRotationOfMachineWereEditing();
		}
    }
}
