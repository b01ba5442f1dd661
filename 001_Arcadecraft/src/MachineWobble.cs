/*
 * Drives a decaying back-and-forth tilt value for one arcade machine. ApplyWobble chooses an axis
 * and a starting direction from the machine's rotation, its type or the current camera, then sets
 * the extents and activates the wobble. Update is then called each frame and moves
 * mCurrentWobbleAmount between the extents, narrowing each bound whenever it is reached, until a
 * bound crosses zero and the wobble stops. Each bounce can optionally pause the wobble until
 * UnPauseWobble is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Lights;


namespace Arcadecraft
{
  public class MachineWobble
  {
	public enum eWobbleDirections
	{
	  WOBBLE_DIRECTION__MACHINE_FORWARD_AND_BACK = 0,
	  WOBBLE_DIRECTION__MACHINE_LEFT_AND_RIGHT,
	  WOBBLE_DIRECTION__BASED_ON_CAMERA,
	};

	/// <summary>
	/// These are the bounds at the start of a wobble. ApplyWobble picks the big or small pair, and
	/// Update_Wobble narrows them after each bounce.
	/// </summary>
	private const float WOBBLE_BIG_MAX_EXTENT_START			= -0.2f;
	private const float WOBBLE_BIG_MAX_EXTENT_END			= 0.2f;
	private const float WOBBLE_SMALL_MAX_EXTENT_START		= -0.13f;
	private const float WOBBLE_SMALL_MAX_EXTENT_END			= 0.13f;
	private const float WOBBLE_SPEED						= 0.005f;
  
	#region Members:

	private ArcadecraftGame		arcadecraft_game												= null;
	public bool					mWobbleActive													= false;
	public bool					mWobblePaused													= false;
	public bool					mWobbleGoingForward												= false;
	public float				mCurrentWobbleAmount											= 0.0f;
	/// <summary>
	/// When set, the wobble pauses at every bounce until UnPauseWobble clears this flag.
	/// </summary>
	public bool					mPauseWhileEmptyingCoinBox										= false;
	public bool					mWobbleOn_XAxis													= false;
	public bool					mWobbleOn_ZAxis													= false;
	/// <summary>
	/// These are the current bounds. Start rises and End falls by one step at each bounce.
	/// </summary>
	public float				mCurrentWobbleExtent_Start										= 0.0f;
	public float				mCurrentWobbleExtent_End										= 0.0f;
    private ArcadeMachineEntity	mArcadeMachineEntity											= null;

	#endregion
  
	#region Properties:
  
	public ArcadecraftGame	ArcadecraftGame
	{
	  get { return arcadecraft_game; }
	  set { arcadecraft_game = value; }
	}
  
	#endregion


	#region Initialization:

	public void					Initialize(ArcadecraftGame arcadecraft_game, ArcadeMachineEntity arcade_machine)
	{
	  this.ArcadecraftGame	= arcadecraft_game;
	  mArcadeMachineEntity	= arcade_machine;
	  
	  Init();
	}

	#endregion

  
	/// <summary>
	/// Clears the flags and the amount, but leaves the extents and direction for ApplyWobble to
	/// set.
	/// </summary>
	private void		Init()
	{
	  mWobbleActive				= false;
	  mWobblePaused				= false;
	  mCurrentWobbleAmount		= 0.0f;
	  mPauseWhileEmptyingCoinBox= false;
	  mWobbleOn_XAxis			= false;
	  mWobbleOn_ZAxis			= false;
	}

	public bool			Update(GameTime game_time)
	{
	  bool			keep_wobbling_machine = false;

	  keep_wobbling_machine = Update_Wobble(game_time);

	  return keep_wobbling_machine;
	}

	/// <summary>
	/// Moves the amount one step toward the bound for the current direction. When it passes that
	/// bound, the amount is clamped, the bound moves inward by the same step and the direction
	/// reverses. For example, a small wobble going forward with a 0.01 step that passes 0.13 is
	/// clamped to 0.13, End becomes 0.12, and the amount heads back toward -0.13.
	/// </summary>
	private bool	Update_Wobble(GameTime game_time)
	{
	  if (!mWobbleActive)
		return false;

	  if (mWobblePaused)
		return false;

	  // The step scales with this frame's elapsed milliseconds.
	  float		wobble_delta = (float)game_time.ElapsedGameTime.Milliseconds*this.ArcadecraftGame.GetFrameBasedTimer(game_time, WOBBLE_SPEED);

	  if (mWobbleGoingForward)
	  {
		mCurrentWobbleAmount += wobble_delta;

		if (mCurrentWobbleAmount > mCurrentWobbleExtent_End)
		{
		  mCurrentWobbleAmount				 = mCurrentWobbleExtent_End;
		  mCurrentWobbleExtent_End			-= wobble_delta;

		  mWobbleGoingForward				 = false;
  
		  if (mPauseWhileEmptyingCoinBox)
			mWobblePaused = true;
		}
	  }
	  else
	  {
		mCurrentWobbleAmount -= wobble_delta;

		if (mCurrentWobbleAmount < mCurrentWobbleExtent_Start)
		{
		  mCurrentWobbleAmount				 = mCurrentWobbleExtent_Start;
		  mCurrentWobbleExtent_Start		+= wobble_delta;

		  mWobbleGoingForward				 = true;
  
		  if (mPauseWhileEmptyingCoinBox)
			mWobblePaused = true;
		}
	  }

	  // Once either bound is past zero, the range no longer spans the rest position and the wobble
	  // ends. The amount keeps its last value.
	  if (mCurrentWobbleExtent_Start > 0.0f || mCurrentWobbleExtent_End < 0.0f)
		mWobbleActive = false;

	  return (mWobbleActive && !mWobblePaused);
	}

	/// <summary>
	/// Starts a new wobble from an amount of zero. Rotation is compared exactly with 0, 90 and 180,
	/// so any other value falls to the final branch.
	/// </summary>
	public void			ApplyWobble(bool do_big_wobble, eWobbleDirections wobble_direction, bool pause_while_emptying_coin_box)
	{
	  float				machine_rotation		= 0.0f;
	  CameraManager.eGameCameras	game_camera				= ArcadecraftGame.GetCurrentGameCamera();

	  mWobbleOn_XAxis					= false;
	  mWobbleOn_ZAxis					= false;
	  mPauseWhileEmptyingCoinBox		= pause_while_emptying_coin_box;
  
	  if (wobble_direction == eWobbleDirections.WOBBLE_DIRECTION__BASED_ON_CAMERA)
	  {
		// The front wall camera tilts on Z and every other camera tilts on X, each with a random
		// starting direction.
		if (game_camera				== CameraManager.eGameCameras.GAME_CAMERA__FRONT_WALL)
		  mWobbleOn_ZAxis		= true;
		else
		  mWobbleOn_XAxis		= true;

		mWobbleGoingForward		= (RNG.GetRandomFloat(0.0f, 1.0f) > 0.5f) ? true : false;
	  }
	  else if (wobble_direction == eWobbleDirections.WOBBLE_DIRECTION__MACHINE_FORWARD_AND_BACK)
	  {
		machine_rotation		= mArcadeMachineEntity.GetRotation();

		if (mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
		{
		  if (machine_rotation == 0.0f ||
			  machine_rotation == 180.0f)
			mWobbleOn_ZAxis	= true;
		  else
			mWobbleOn_XAxis	= true;
  
		  // Cocktail tables start forward at 0 and 90 and backward otherwise.
		  if (machine_rotation == 0.0f)
			mWobbleGoingForward = true;
		  else if (machine_rotation == 90.0f)
			mWobbleGoingForward = true;
		  else if (machine_rotation == 180.0f)
			mWobbleGoingForward = false;
		  else
			mWobbleGoingForward = false;
		}
		else
		{
		  if (machine_rotation == 0.0f ||
			  machine_rotation == 180.0f)
			mWobbleOn_XAxis	= true;
		  else
			mWobbleOn_ZAxis	= true;
  
		  // Other machines start backward at 90 and 180 and forward at any other rotation.
		  if (machine_rotation == 0.0f)
			mWobbleGoingForward = true;
		  else if (machine_rotation == 90.0f)
			mWobbleGoingForward = false;
		  else if (machine_rotation == 180.0f)
			mWobbleGoingForward = false;
		  else
			mWobbleGoingForward = true;
		}
	  }
	  else if (wobble_direction == eWobbleDirections.WOBBLE_DIRECTION__MACHINE_LEFT_AND_RIGHT)
	  {
		machine_rotation		= mArcadeMachineEntity.GetRotation();

		if (machine_rotation == 0.0f ||
			machine_rotation == 180.0f)
		  mWobbleOn_ZAxis		= true;
		else
		  mWobbleOn_XAxis		= true;
  
	    mWobbleGoingForward		= (RNG.GetRandomFloat(0.0f, 1.0f) > 0.5f) ? true : false;
	  }
	  else
	  {
	  }

	  mCurrentWobbleAmount					= 0.0f;
	  if (do_big_wobble)
	  {
		mCurrentWobbleExtent_Start			= WOBBLE_BIG_MAX_EXTENT_START;
		mCurrentWobbleExtent_End			= WOBBLE_BIG_MAX_EXTENT_END;
	  }
	  else
	  {
		mCurrentWobbleExtent_Start			= WOBBLE_SMALL_MAX_EXTENT_START;
		mCurrentWobbleExtent_End			= WOBBLE_SMALL_MAX_EXTENT_END;
	  }
	  mWobbleActive							= true;
	}

	/// <summary>
	/// When forced, resets the state and has the machine recompute its rotation. Otherwise it
	/// resumes and clears the pause flag, so the remaining bounces run without stopping.
	/// </summary>
	public void			UnPauseWobble(bool force_end_without_wobble_animation)
	{
	  if (force_end_without_wobble_animation)
	  {
		Init();
		mArcadeMachineEntity.CalculateRotation();
	  }
	  else
	  {
		mWobblePaused						= false;
	    mPauseWhileEmptyingCoinBox			= false;
	  }
	}

	public bool		IsWobbleActive()
	{
	  return mWobbleActive;
	}

	/// <summary>
	/// Runs the shared hook, then resets, so a new game starts with no wobble.
	/// </summary>
	public void		Game_StartNew(GameTime game_time)
	{
	  Game_StartNewOrResume(game_time);
	 
	  Init();
	}
	
	public void		Game_Resume(GameTime game_time)
	{
	  Game_StartNewOrResume(game_time);
	}
	
	public void		Game_StartNewOrResume(GameTime game_time)
	{
	}

	public void		Game_End(GameTime game_time)
	{
	}
  }
}
