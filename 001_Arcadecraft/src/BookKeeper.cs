/*
 * Runs the modal message dialog in which a portrait character speaks to the player. Each game
 * situation maps to a chapter of up to ten text pages, and Enable picks the chapter by enum,
 * refreshes its tokens through ReplaceTextCodes, pauses the simulation and dims the screen. Update
 * then runs input, the one-character-at-a-time text reveal and the selector pulse every frame.
 * Once the last page is passed, ChapterComplete runs the chapter's accept or cancel follow-up and
 * hands closing to the game, which reaches Disable to restore what Enable changed. Per-chapter
 * shown flags suppress repeat chapters and are saved and loaded through Serialize.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DPSF;
using DPSF.ParticleSystems;
using System.Globalization;
using System.IO;
using EasyStorage;

namespace Arcadecraft
{
	/// <summary>
	/// Implements IAudioEmitter through the Position, Forward, Up and Velocity properties, though
	/// none of the methods here read them. Initialize must run before Enable, because each
	/// chapter's page array only exists after its tChapter.Init call. LoadContent must run before
	/// any draw, because the draw methods read the textures and fonts it assigns.
	/// </summary>
	public class BookKeeper : IAudioEmitter
	{
		/// <summary>
		/// Alpha bounds, on the 0 to 255 byte scale, for the pulsing confirmation selector.
		/// UpdateFESelectorTransparency bounces between them, and DrawConfirmationSelector casts
		/// the current value to a byte for the colour's alpha.
		/// </summary>
		private const float MIN_FE_SELECTOR_TRANSPARENCY				= 60f;
		private const float MAX_FE_SELECTOR_TRANSPARENCY				= 180f;

		/// <summary>
		/// Messages that splice in formatted numbers are instance fields, not const, because
		/// ToString calls and string-plus-number joins are only evaluated at run time. The amounts
		/// are formatted with the current culture when the object is built, so under an English
		/// culture 12000 with "0,0.00" reads 12,000.00.
		/// </summary>
		private		string						GAME_MESSAGE_1		= "Welcome to " + 1980 + "!\n\n" +
																		"I'm Lisa, your personal assistant.  Nice to meet you!";

		/// <summary>
		/// Constant messages keep their square-bracket tokens as written. A token such as [MACHINE
		/// NAME] only becomes real text when ReplaceTextCodes is run over the string, which Enable
		/// does for the chapters that carry tokens.
		/// </summary>
		private		const string				GAME_MESSAGE_2		= "Thank you for hiring me as your Book Keeper!\n\n" +
																		"I'm really excited to get started!";

		private		string						GAME_MESSAGE_3		= "So you want to get into this whole video game fad!\n\n" +
																		"Well, the Bank believes in you and has approved a loan of\n" +
																		"$" + 12000f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + " to help start this new business!\n" +
																		"With this loan comes an added interest of $" + 1500f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + ".";

		private		string						GAME_MESSAGE_4		= "We will have to pay this loan off in " + 2 + " years though,\n" +
																		"so let's make this venture a success!";

		/// <summary>
		/// The [CURRENT LEASE] token here is replaced once, in Initialize, not in Enable. The
		/// new-game chapter therefore shows whatever lease amount the game returned when Initialize
		/// ran.
		/// </summary>
		private		string						GAME_MESSAGE_5		= "Searching high and low, we lucked out and found a\n" +
																		"nice brick building in a pretty good neighborhood.\n" +
																		"The lease is $[CURRENT LEASE] a month for the first " + 2 + " years!\n" +
																		"Pretty good deal if you ask me!";

		private		string						GAME_MESSAGE_6		= "The landlord is even paying to replace the old sign on\n" +
																		"the building!  So first thing we should do is name our new\n" +
																		"arcade.  Go ahead and select up to " + 10 + " letters.\n" +
																		"Just don't call it something the neighborhood will\n" +
																		"complain about!";

		/// <summary>
		/// This text is the only page of the good-name chapter, and Enable makes that chapter a
		/// confirmation dialog. The page is therefore both first and last, so it shows in full at
		/// once with the selector on option 0 (keep) or 1 (choose again).
		/// </summary>
		private		const string				GAME_MESSAGE_7		= "[ARCADE NAME] Arcade?  Sounds great!  Keep this name?\n\n" +
																		"Choose a different name.";

		private		const string				GAME_MESSAGE_8		= "Hmm, customers probably won't like that!\n\n" +
																		"Try again!";

		private		const string				GAME_MESSAGE_9		= "Welcome to the inside of your new arcade!\n" +
																		"Now that we have a name we are ready to make a little\n" +
																		"money.  Because this is a grand opening, your arcade\n" +
																		"is already popular (2 stars)...but it won't last so\n" +
																		"it's up to you to maintain it!";

		/// <summary>
		/// [START BUTTON] is resolved to a keyboard or controller label by ReplaceTextCodes. Enable
		/// rebuilds page 1 of the welcome chapter from this text on every call, so the label
		/// follows the input device in use at that time.
		/// </summary>
		private		const string				GAME_MESSAGE_10		= "The first thing we need in here is something that people\n" +
																		"will want to pay to play!\n" +
																		"Press the [START BUTTON] to bring up the menu and see\n" +
																		"what machines are for sale from the various game\n" +
																		"manufacturers.";

		private		const string				GAME_MESSAGE_11		= "Good Stuff!\n\n" +
																		"Anytime you place a brand new machine for the first time,\n" +
																		"your Arcade's popularity increases!";

		/// <summary>
		/// The feature-interface token is replaced with either the keyboard or the controller
		/// message string of the machine-info feature. Enable rebuilds page 1 of the new-machine
		/// chapter from this text on each call.
		/// </summary>
		private		const string				GAME_MESSAGE_12		= "Now that you've placed the machine, you can press\n" +
																		"the [FEATURE INTERFACE FOR MACHINE INFO] to bring up its info screen.";

		private		const string				GAME_MESSAGE_13		= "Very cool - that's a HOT machine!\n\n" +
																		"Anytime you place a brand new HOT machine for the\n" +
																		"first time, your Arcade's popularity increases even more!";

		private		const string				GAME_MESSAGE_14		= "Excellent!\n\n" +
																		"Anytime you group machines together that are sequels,\n" +
																		"their popularity increases!";

		/// <summary>
		/// [MACHINE NAME] is filled from mCurrentMachineName, so the caller must set the name
		/// through Bookkeeper_SetCurrentMachineName before Enable. Disable clears that name
		/// afterwards.
		/// </summary>
		private		const string				GAME_MESSAGE_15		= "I just got word that the manufacturer '[MACHINE NAME]'\n" +
																		"has some new games available in the Store!\n\n" +
																		"Go check them out!";

		private		string						GAME_MESSAGE_16		= "This is just a reminder,\n\n" +
																		"your loan amount of $" + 13500f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + " will be due in 6 months.";

		private		string						GAME_MESSAGE_17		= "This is just a reminder,\n\n" +
																		"your loan amount of $" + 13500f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + " is coming due in 3 months.";

		private		string						GAME_MESSAGE_18		= "This is just a reminder,\n\n" +
																		"your loan amount of $" + 13500f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + " is due next month!";

		private		string						GAME_MESSAGE_19		= "Congratulations on paying off your $" + 13500f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + " Loan!\n\n" +
																		"Wow, it looks like this business is really working!";

		private		string						GAME_MESSAGE_20		= "However, the lease on the building is up and the\n" +
																		"landlord is increasing the rent by $" + 250f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + ".\n\n" +
																		"You monthly rent is now $" + 750f.ToString( "0,0.00", CultureInfo.CurrentCulture ) + ".";

		private		const string				GAME_MESSAGE_21		= "Warning!\n\n" +
																		"You no longer have enough money to pay your expenses!\n" +
																		"You can sell off your arcade machines to help you\n" +
																		"get back on track.";

		private		const string				GAME_MESSAGE_22		= "Great!\n\n" +
																		"You're back in the game.  Try to keep a positive\n" +
																		"cash flow by managing your arcade machines better.";

		private		const string				GAME_MESSAGE_23		= "This is just a reminder,\n\n" +
																		"make sure you have enough money to pay\n" +
																		"the expenses at the end of this month.";

		private		const string				GAME_MESSAGE_24		= "You should consider repairing some of your machines\n" +
																		"because they're affecting your arcade's popularity.";

		private		const string				GAME_MESSAGE_25		= "Excellent, you've found out how to change the details\n" +
																		"of your machine!  Just remember, by increasing the\n" +
																		"price or difficulty level, you can make more money but\n" +
																		"it might drive down the overall popularity.";

		private		const string				GAME_MESSAGE_26		= "It looks like your [MACHINE NAME] machine has\n" +
																		"been damaged.  You should consider repairing it.";

		private		const string				GAME_MESSAGE_27		= "It looks like the coin slot for your [MACHINE NAME]\n" +
																		"machine is jammed!\n\n" +
																		"Pick it up and drop it repeatedly to un-jam it\n" +
																		"using the Enter key.";

		private		const string				GAME_MESSAGE_28		= "Oh no!\n\n" +
																		"There was a power failure.\n" +
																		"You'll need to turn on all your machines.\n" +
																		"Just pickup them up and place them again.";

		private		const string				GAME_MESSAGE_29		= "Hi there!\n" +
																		"I'm the best video game player in the world!\n" +
																		"I'd love to beat the highest score on one of your machines.\n";

		private		const string				GAME_MESSAGE_31		= "Good news,\n\n" +
																		"The highest score was beaten on your\n" +
																		"[MACHINE NAME] machine!";

		private		const string				GAME_MESSAGE_32		= "Unfortunately, the highest score wasn't beaten on your\n" +
																		"[MACHINE NAME] machine.";

		private		const string				GAME_MESSAGE_33		= "Hi there!\n" +
																		"I'm an avid video game collector and would love to\n" +
																		"buy one of your machines!";

		/// <summary>
		/// Final page of the collector confirmation: the collector name, machine name and price
		/// tokens are filled in from fixed text, mCurrentMachineName and mCurrentMachinePrice.
		/// Option 0 runs the game's buy path and option 1 its decline path in ChapterComplete.
		/// </summary>
		private		const string				GAME_MESSAGE_34		= "Sell [GAME COLLECTOR NAME] your [MACHINE NAME] for [ORIGINAL PRICE].\n\n" +
																		"Don't sell right now.";

		private		const string				GAME_MESSAGE_35		= "A home version of '[MACHINE NAME]' has\n" +
																		"just been released.\n\n" +
																		"Unfortunately, this will affect the popularity of\n" +
																		"your machine.";

		private		const string				GAME_MESSAGE_36		= "There are reports coming in that the retail video game\n" +
																		"industry plummeted over the holidays!\n\n" +
																		"Maybe this video game thing really is just a fad.";

		private		const string				GAME_MESSAGE_37		= "If people don't want to play video games it will be really\n" +
																		"hard to convince them to come into your arcade.\n\n" +
																		"We will have to do our best and hope the industry\n" +
																		"recovers.";

		private		const string				GAME_MESSAGE_38		= "It looks like your pop machine is out of soda.\n" +
																		"You should refill it as soon as you can.";

		/// <summary>
		/// This text is an instance field although it holds no computed numbers. Its empty-coins
		/// token is replaced by the keyboard or controller message string of that feature when the
		/// coin-box chapter is enabled.
		/// </summary>
		private		string						GAME_MESSAGE_39		= "Your [MACHINE NAME] machine's coin box is full.\n" +
																		"It won't be able to make more money until you empty it.\n" +
																		"Press and Hold the [FEATURE INTERFACE FOR EMPTY_COINS] to empty\n" +
																		"your machine's coin box.\n" +
																		"Or you can hold down the Right Mouse Button.";

		private		const string				GAME_MESSAGE_40		= "It looks there's an angry player pounding on your\n" +
																		"[MACHINE NAME] machine!\n\n" +
																		"You should pick them up and drop them near the exit.";

		private		const string				GAME_MESSAGE_41		= "Very Nice!\n\n" +
																		"Customizing your arcade makes your place look nicer\n" +
																		"and will increase its popularity.  Just remember that\n" +
																		"it won't last forever.";

		private		const string				GAME_MESSAGE_42		= "Sorry, you can't move any more machines onto the floor.\n\n" +
																		"This building's power system won't allow you\n" +
																		"to add any more items.";

		private		const string				GAME_MESSAGE_43		= "You can upgrade the power box by customizing\n" +
																		"your arcade.";

		private		const string				GAME_MESSAGE_44		= "Excellent!\n\n" +
																		"Your arcade's power box has been upgraded\n" +
																		"It can now support more arcade machines!";

		private		const string				GAME_MESSAGE_45		= "Hi there,\n\n" +
																		"My name is [SALESMAN NAME] and I have this\n" +
																		"great video game I would like to sell you.";
		
		/// <summary>
		/// Final page of the salesman confirmation. The price token uses the same "0,0.00"
		/// current-culture format as the loan amounts, prefixed with a dollar sign.
		/// </summary>
		private		const string				GAME_MESSAGE_46		= "Buy '[MACHINE NAME]' from [SALESMAN NAME] for [ORIGINAL PRICE].\n\n" +
																		"Don't buy right now.";

		private		const string				GAME_MESSAGE_47		= "That's OK.\n\n" +
																		"I'll be back next summer to offer you another game!";

		private		const string				GAME_MESSAGE_48		= "Customers are complaining that the machines in your\n" +
																		"arcade are getting too old and its popularity is suffering\n" +
																		"as a result.\n\n" +
																		"It might be time to sell them off and get some new ones!";

		/// <summary>
		/// [ARCADE EARNINGS MINUS EXPENSES] is the current currency minus the cost due at month
		/// end, rounded to the nearest quarter. For example, 5,000.10 minus 750 gives 4,250.10,
		/// which rounds to 4,250.00.
		/// </summary>
		private		const string				GAME_MESSAGE_49		= "Well, [CURRENT YEAR] has come to an end.  After this month's expenses,\n" +
																		"your arcade is currently sitting at [ARCADE EARNINGS MINUS EXPENSES] in earnings.\n\n" +
																		"You can look at the Stats report for more details.";

		private		const string				GAME_MESSAGE_50		= "Welcome to [CURRENT YEAR]!\n\n" +
																		"Let's hope this year brings your arcade a lot of success!";

		private		const string				GAME_MESSAGE_51		= "It looks like Fall is right around the corner!\n\n" +
																		"You can customize your arcade with seasonal\n" +
																		"items during this time.";
		
		private		const string				GAME_MESSAGE_52		= "It looks like Christmas is right around the corner!\n\n" +
																		"You can customize your arcade with seasonal\n" +
																		"items during this time.";

		private		const string				GAME_MESSAGE_53		= "Congratulations!\n\n" +
																		"Your [MACHINE NAME] machine has paid itself off!\n" +
																		"From now on, everything it earns will be pure profit.";
		
		/// <summary>
		/// [MACHINES ON THE FLOOR] is filled with the game's maximum machines allowed on the floor,
		/// not with a count of placed machines.
		/// </summary>
		private		const string				GAME_MESSAGE_54		= "Congratulations!\n\n" +
																		"You've purchased [MACHINES ON THE FLOOR] machines.\n" +
																		"You will need to upgrade your building's Power Box\n" +
																		"before you can add any more machines.";

		private		const string				GAME_MESSAGE_55		= "Congratulations!\n\n" +
																		"You made it through the first month.  To see how you're\n" +
																		"doing financially, you can check out the Stats screen\n" +
																		"from the Menu.";

		private		const string				GAME_MESSAGE_56		= "Your [MACHINE NAME] machine is now a Classic!  Anytime a\n" +
																		"machine becomes a Classic, it is no longer available for\n" +
																		"purchase and once it's sold, it's gone for good!  Having\n" +
																		"many Classic machines in your arcade will increase\n" +
																		"its popularity as well!";
		
		private		const string				GAME_MESSAGE_57		= "Thanks!\n\n" +
																		"I am a hard worker and will be the best employee\n" +
																		"you've ever hired!";
		
		private		const string				GAME_MESSAGE_58		= "I understand.\n\n" +
																		"Maybe you could give me another chance later on.";
		
		private		const string				GAME_MESSAGE_59		= "You now have arcade machines with different genres!\n\n" +
																		"This is important as it helps boost your arcade's\n" +
																		"popularity.";

		private		const string				GAME_MESSAGE_61		= "This is a hot spot in your arcade!\n\n" +
																		"Placing an arcade machine on top of it will\n" +
																		"increase its popularity for as long as it's active.";

		private		const string				GAME_MESSAGE_62		= "Did you know that the layout of your machines will\n" +
																		"impact the popularity of your arcade?\n" +
                                                                        "Place your machines against walls or other machines\n" +
																		"to take advantage of this!\n" +
																		"Try not to leave empty spaces behind your machines.";

		private		const string				GAME_MESSAGE_63		= "Happy New Year!  Want some good news?\n" +
       																	"I just read that a brand new home video game console was\n" +
        																"released over the holidays in limited quantities in\n" +
        																"New York and has completely sold out!\n" +
        																"The video game industry seems to be making a comeback!";

		private		const string				GAME_MESSAGE_64		= "I hope you have enjoyed running your arcade!  This is\n" +
																		"technically where the game ends for now.  However, you\n" +
																		"can play through until the end of this year but brand\n" +
																		"new games will no longer be released.  Check the news\n" +
																		"for information about possible future updates.";
			
        private		const string				GAME_MESSAGE_65		= "Wow, the whole month of January looked like it only took\n" +
        																"a day.  How strange, but maybe it's just because we work\n" +
        																"inside all the time.";
	
		private		const string				GAME_MESSAGE_66		= "Oh no! It looks like we don't have enough money to keep\n" +
																		"the arcade open!\n\n" +
																		"We are supposed to be running a business,\n" +
																		"not a game development company.";
		
		private		const string				GAME_MESSAGE_67		= "Don't worry, bankruptcy isn't the end of the world.\n\n" +
																		"Try building the business again using what you have\n" +
																		"learned so far.";

		/// <summary>
		/// Only page of the ticker-tape confirmation. Accepting sends the current machine name as
		/// ticker-tape text, and cancelling does nothing beyond closing.
		/// </summary>
		private		const string				GAME_MESSAGE_68		= "Send: [MACHINE NAME]\n\n" +
																		"Don't Send.";

		private		const string				GAME_MESSAGE_69		= "Oh No!\n\n" +
																		"How will anyone get into the arcade now?";

		private		const string				GAME_MESSAGE_70		= "It's summer time and school is out!\n\n" +
																		"This should bring in more kids and help with\n" +
																		"your arcade's popularity.";
		
		private		const string				GAME_MESSAGE_71		= "Wow, your arcade is really coming along!\n\n" +
																		"You may want to consider hiring an employee to help you\n" +
																		"run it.  You can find an employee in the Menus.";
		
		private		const string				GAME_MESSAGE_72		= "Congratulations!  Your arcade has reached a 5 star\n" +
																		"popularity rating!\n\n" +
																		"Try your best to maintain it to continue making\n" +
																		"the most money from your machines.";

		/// <summary>
		/// This page and the next are only shown the first time the super gamer confirmation opens
		/// in a game. After mSuperGamerRulesGiven is set, Enable shortens the chapter to the single
		/// question page.
		/// </summary>
		private		const string				GAME_MESSAGE_73		= "If you let [SUPER GAMER NAME] play, he will dominate the machine\n" +
																		"and during that time, it won't be making any money.\n\n" +
																		"But also during this time, your arcade's popularity will\n" +
																		"get a boost.";
		
		private		const string				GAME_MESSAGE_74		= "If [SUPER GAMER NAME] doesn't beat the highest score, your\n" +
																		"machine will have made no money during that time.\n\n" +
																		"But if he does, that machine's popularity will increase!";
		
		private		const string				GAME_MESSAGE_75		= "Let [SUPER GAMER NAME] try and beat the score on '[MACHINE NAME]'.\n\n" +
																		"Don't allow this right now.";
		
		private		const string				GAME_MESSAGE_76		= "This is how your arcade's popularity is broken down!\n\n" +
																		"Try to only have things that increase its popularity\n" +
																		"and do your best to avoid anything that decreases it.\n" +
																		"You can always bring this up from the Menu.";

		private		const string				GAME_MESSAGE_77		= "This is just a reminder that you should use this\n" +
																		"popularity information to run your arcade as efficiently\n" +
																		"as possible.";

		private		const string				GAME_MESSAGE_78		= "You now have the option to move to a NEW LOCATION!";

		private		const string				GAME_MESSAGE_79		= "Welcome to your new arcade!\n" +
																	"Because this is a grand opening, your arcade\n" +
																	"is already popular (2 stars)...but it won't last so\n" +
																	"it's up to you to maintain it!";
		
		private		const string				GAME_MESSAGE_80		= "Your machines are en-route and\n" +
																		"will be delivered to your storage room!\n";

		private		const string				GAME_MESSAGE_81		= "You've reached the end of this Trial game.\n\n" +
																		"If you purchase Arcadecraft, you'll be able\n" +
																		"to manage your arcade for many more years!";

		private		const string				GAME_MESSAGE_82		= "You have earned [ARCADE EARNINGS] managing your arcade!\n\n" +
																		"With the full version of Arcadecraft, you will be able\n" +
																		"to discover more than 80 machines and encounter many\n" +
																		"more events!  Thanks for playing!";

		private		const string				GAME_MESSAGE_83		= "You've reached the end of the game.\n\n" +
																		"You have earned [ARCADE EARNINGS] managing your arcade!\n" +
																		"Thanks for playing!";


		/// <summary>
		/// Result handed to ChapterComplete. ACCEPT is the default outcome of finishing a chapter;
		/// CANCEL comes from selector option 1 on a confirmation dialog, or from a chapter that is
		/// suppressed or has an empty first page.
		/// </summary>
		public		enum						eUserPrompt
		{
			USER_PROMPT__ACCEPT												= 0,
			USER_PROMPT__CANCEL,
			Count
		}

		private								ArcadecraftGame				arcadecraft_game;

		private								Vector3						position;
		private								Vector3						forward;
		private								Vector3						up;
		private								Vector3						velocity;

		/// <summary>
		/// True when Enable found the simulation running and paused it, so Disable starts it again.
		/// When false, Disable shows the cursor instead.
		/// </summary>
		private								bool						mEnableSIMWhenExiting								= false;
		/// <summary>
		/// True when the screen was already dimmed before Enable ran, so Disable leaves the dimming
		/// in place. When false, the dim belongs to this dialog or was never applied, and Disable
		/// turns it off.
		/// </summary>
		private								bool						mEnableDimScreenWhenExiting							= false;

		/// <summary>
		/// GUI screen that was active before the dialog swapped in its own screens. Disable
		/// restores it.
		/// </summary>
		private								GUIManager.eGUIScreens		mPreviousGUIScreen									= GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

		/// <summary>
		/// Capacity of every chapter's page array. Page indexes run from 0 to 9, and reaching 10
		/// ends the chapter in ProcessInput.
		/// </summary>
		private		const	int				MAX_PAGES_IN_CHAPTER												= 10;

		/// <summary>
		/// Gate for Update and DrawText. Enable sets it and Disable clears it.
		/// </summary>
		private								bool						mMessageDialogEnabled								= false;

		private								Texture2D					mMessageDialogBackground							= null;

		private								Texture2D					mBookKeeper_Neutral									= null,
																		mBookKeeper_Happy									= null,
																		mBookKeeper_Coy										= null,
																		mSuperGamer_Neutral									= null,
																		mGameCollector_Neutral								= null,
																		mImportSalesman_Neutral								= null,
																		mChangeBoy_Neutral									= null;

		private								SpriteFont					mPortraitHeaderFont;
		private								SpriteFont					mChapterTextFont;
		/// <summary>
		/// Milliseconds of input ignored after a dialog opens. At 60 frames per second, 300 ms is
		/// about 18 frames before a held or repeated press can advance the first page.
		/// </summary>
		private								float						PROCESS_INPUT_TIME_BLOCKAGE							= 300f;
		/// <summary>
		/// Counts down from PROCESS_INPUT_TIME_BLOCKAGE in ProcessInput. Enable reloads it on every
		/// successful open.
		/// </summary>
		private								TimeSpan					mInputTimer											= TimeSpan.Zero;

		private								Texture2D					mFE_Selector										= null;
		/// <summary>
		/// Confirmation choice: 0 is accept and 1 is cancel. ProcessInput keeps it in that range.
		/// Enable and Game_StartNewOrResume reset it to 0, so every confirmation starts on accept.
		/// </summary>
		public								int							mCurrentSelectorOption								= 0;

		/// <summary>
		/// Signed step for the selector alpha. UpdateFESelectorTransparency flips its sign at each
		/// bound, so the direction carries over from one dialog to the next.
		/// </summary>
		private								float						mFE_SELECTOR_TRANSPARENCY_SPEED						= 8f;
		private								float						mFESelectorTransparency								= MAX_FE_SELECTOR_TRANSPARENCY;
		
		/// <summary>
		/// Layout fractions. The texture position is a fraction of the screen size. The header,
		/// text and continue-button positions are fractions of the scaled dialog box size, added to
		/// the box's top-left corner.
		/// </summary>
		private		const	float		BOOK_KEEPER_TEXTURE_POSITION_X										= 0.03f;
		private		const	float		BOOK_KEEPER_TEXTURE_POSITION_Y										= 0.67f;
		private		const	float		BOOK_KEEPER_HEADER_POSITION_X										= 0.23f;
		private		const	float		BOOK_KEEPER_HEADER_POSITION_Y										= 0.06f;
		private		const	float		BOOK_KEEPER_TEXT_POSITION_X											= 0.23f;
		private		const	float		BOOK_KEEPER_TEXT_POSITION_Y											= 0.35f;
		private		const	float		BOOK_KEEPER__CONTINUE_BUTTON_POSITION_X								= 0.945f;
		private		const	float		BOOK_KEEPER__CONTINUE_BUTTON_POSITION_Y								= 0.72f;
		
		/// <summary>
		/// Selector position as fractions of the dialog box. The X value is shared by both options,
		/// and the two Y values give the rows for option 0 and option 1.
		/// </summary>
		private		const	float		CONFIRMATION_SELECTOR_X												= 0.22f;
		private		const	float		CONFIRMATION_SELECTOR_Y_POS_1										= 0.31f;
		private		const	float		CONFIRMATION_SELECTOR_Y_POS_2										= 0.51f;
		
		/// <summary>
		/// One dialog chapter. Only Init sets the defaults, so a chapter field used before Init has
		/// a null page array.
		/// </summary>
		public		struct											tChapter
		{
			/// <summary>
			/// Pages shown in order. The first null or empty slot ends the chapter, so pages must
			/// be filled contiguously from index 0.
			/// </summary>
			public											string[]									mPages;
			public											ePortraitImage								mPortraitImage;
			/// <summary>
			/// Set by EnableChapter each time the chapter opens. It is only consulted when
			/// mDisplayChapterOnlyOncePerSession is true, it is saved and loaded by Serialize, and
			/// it is cleared by Game_StartNew.
			/// </summary>
			public											bool										mChapterHasBeenDisplayed;
			public											bool										mDisplayChapterOnlyOncePerSession;
			/// <summary>
			/// Marks a chapter whose last page offers the accept/cancel selector.
			/// IsLastPageOfConfirmationDialog and CompleteCurrentChapter both read it from
			/// mCurrentChapter.
			/// </summary>
			public											bool										mIsConfirmationDialog;

			/// <summary>
			/// Allocates a fresh ten-slot page array with slot 0 set to empty and slots 1 to 9
			/// null, and resets the flags. An unfilled chapter therefore fails
			/// SetupCurrentPageInChapter on its first page.
			/// </summary>
			public											void										Init()
			{
				mPages											= new string[MAX_PAGES_IN_CHAPTER];
				mPages[0]										= "";

				mPortraitImage									= ePortraitImage.PORTRAIT_IMAGE__LISA_NEUTRAL;

				mChapterHasBeenDisplayed						= false;
				mDisplayChapterOnlyOncePerSession				= false;
				mIsConfirmationDialog							= false;
			}
		}

		/// <summary>
		/// Chapter definitions, one per situation, are built in Initialize. Enable copies the one
		/// that matches the requested enum into mCurrentChapter.
		/// </summary>
		private		tChapter															mChapter_StartNewGame;
		private		tChapter															mChapter_GoodArcadeName;
		private		tChapter															mChapter_BadArcadeName;
		private		tChapter															mChapter_WelcomeToYourArcade;
		private		tChapter															mChapter_NewMachineIncreasesArcadePopularity;
		private		tChapter															mChapter_NewHotMachineIncreasesArcadePopularity;
		private		tChapter															mChapter_SequencingIncreasesMachinesPopularity;
		private		tChapter															mChapter_NewGamesAvailableInStore;
		private		tChapter															mChapter_LoanComingDueIn6Months;
		private		tChapter															mChapter_LoanComingDueIn3Months;
		private		tChapter															mChapter_LoanComingDueIn1Month;
		private		tChapter															mChapter_LoanPaidOff;
		private		tChapter															mChapter_LoanPaidOffButUserHasNegativeFunds;
		private		tChapter															mChapter_UserHasNegativeFunds;
		private		tChapter															mChapter_UsersFundsArePositiveAgain;
		private		tChapter															mChapter_GettingLowOnFundsReminderForRent;
		private		tChapter															mChapter_TooManyBrokenMachinesWarning;
		private		tChapter															mChapter_IncreasingPriceOrDifficultyWarning;
		private		tChapter															mChapter_MachineDamaged;
		private		tChapter															mChapter_MachineDamaged_CoinSlotJammed;
		private		tChapter															mChapter_PowerFailure;
		private		tChapter															mChapter_SuperGamerOffer_1_of_2;
		private		tChapter															mChapter_SuperGamerWonHighestScore;
		private		tChapter															mChapter_SuperGamerLostHighestScore;
		private		tChapter															mChapter_GameCollectorOffer;
		private		tChapter															mChapter_HomeVersion;
		private		tChapter															mChapter_IndustryTakingAHit;
		private		tChapter															mChapter_PopMachineOutOfSoda;
		private		tChapter															mChapter_CoinBoxFull;
		private		tChapter															mChapter_AngryGamerPlaying;
		private		tChapter															mChapter_InitialCustomizePurchase;
		private		tChapter															mChapter_CantAddAnyMoreMachines;
		private		tChapter															mChapter_PowerBoxUpgraded;
		private		tChapter															mChapter_SalesmanOffer;
		private		tChapter															mChapter_SalesmanOffer_Refused;
		private		tChapter															mChapter_TooManyExpiredMachinesWarning;
		private		tChapter															mChapter_EndOfYearMessage;
		private		tChapter															mChapter_StartOfNewYearMessage;
		private		tChapter															mChapter_EnteringFallSeason;
		private		tChapter															mChapter_EnteringChristmasSeason;
		private		tChapter															mChapter_MachinePaidOff;
		private		tChapter															mChapter_PowerAtTheLimit;
		private		tChapter															mChapter_SuggestTheStatsScreen;
		private		tChapter															mChapter_MachineIsClassic;
		private		tChapter															mChapter_ChangeBoyHired;
		private		tChapter															mChapter_ChangeBoyFired;
		private		tChapter															mChapter_GenresAreImportant;
		private		tChapter															mChapter_HotSquareInfo;
		private		tChapter															mChapter_MachinesAgainstWalls;
		private		tChapter															mChapter_GameTechnicallyOver;
		private		tChapter															mChapter_GameIndustryNoLongerTakingAHit;

        private     tChapter                                                            mChapter_HowPassageOfTimeWorks;

		private		tChapter															mChapter_CantGetOutOfTheHole;

		private		tChapter															mChapter_ConfirmSendingTickerTapeText;
        private     tChapter                                                            mChapter_MachineBlockingTheEntrance;
        private     tChapter                                                            mChapter_ItsSummerTime;

        private     tChapter                                                            mChapter_SuggestHiringAnEmployee;

		private		tChapter															mChapter_FiveStarArcadePopularityReached;

		private		tChapter															mChapter_SuperGamerRulesAndConfirmation;

		private		tChapter															mChapter_ArcadePopularityInfo;
		private		tChapter															mChapter_ArcadePopularityInfo_Reminder;

		private		tChapter															mChapter_NewLocationOptionUnlocked;
		private		tChapter															mChapter_WelcomeToYourNewArcade;

		private		tChapter															mChapter_EndOfTrialGame;
		private		tChapter															mChapter_EndOfGame;

		/// <summary>
		/// Copy of the chapter being shown. tChapter is a struct, so flag changes on this copy do
		/// not reach the source field, while the mPages array reference is shared with it.
		/// </summary>
		private		tChapter															mCurrentChapter;
		/// <summary>
		/// Enum of the open chapter. ChapterComplete uses it to pick the follow-up action, and
		/// Disable sets it back to INVALID.
		/// </summary>
		private		ArcadecraftGame.eBookKeeperChapters									mCurrentChapter_enum								= ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INVALID;
		private		int																	mCurrentPageInChapter								= 0;
		/// <summary>
		/// Current page text after unsupported characters are removed. DrawMessageDialogInfo draws
		/// a prefix of it whose length is mCurrentCharacterInPage.
		/// </summary>
		private		string																mCurrentPageInChapter_str							= "";
        /// <summary>
        /// Length of mCurrentPageInChapter_str, used as the cap for the reveal counter.
        /// </summary>
        private     int                                                                 mNumCharactersInPage                                = 0;
        /// <summary>
        /// How many characters of the page are visible. It grows by one per timer tick and jumps to
        /// the full length on a continue press or on the last confirmation page.
        /// </summary>
        private     int                                                                 mCurrentCharacterInPage                             = 0;
		/// <summary>
		/// Set once the reveal counter passes the page length. It controls whether the continue
		/// button is drawn.
		/// </summary>
		private		bool																mDisplayContinueButton								= false;
		private		TimeSpan															mTextDisplayTimer									= TimeSpan.Zero;

		/// <summary>
		/// Whether the super gamer rules pages have already been shown in this game. Serialize
		/// saves it and Game_StartNew clears it.
		/// </summary>
		public		bool																mSuperGamerRulesGiven								= false;

		/// <summary>
		/// Context set by other code before Enable and read by ReplaceTextCodes. Disable resets
		/// both values, so they must be set again for each dialog.
		/// </summary>
		private		string																mCurrentMachineName									= "";
		private		float																mCurrentMachinePrice								= 0f;

		/// <summary>
		/// Dialog box rectangle computed in DrawMessageDialogInfo. DrawConfirmationSelector
		/// positions itself from these values, so it relies on them having been computed earlier in
		/// the same draw.
		/// </summary>
		private		float																mBookKeeperTexture_X								= 0F,
																						mBookKeeperTexture_Y								= 0F;
		private		int																	mBookKeeperTexture_Width							= 0,
																						mBookKeeperTexture_Height							= 0;

		/// <summary>
		/// Selects which portrait texture and header name DrawMessageDialogInfo uses. Any value not
		/// tested there, including Count, falls back to the neutral bookkeeper portrait.
		/// </summary>
		public		enum						ePortraitImage
		{
			PORTRAIT_IMAGE__LISA_NEUTRAL									= 0,
			PORTRAIT_IMAGE__LISA_HAPPY,
			PORTRAIT_IMAGE__LISA_COY,
			PORTRAIT_IMAGE__SUPER_GAMER_NEUTRAL,
			PORTRAIT_IMAGE__GAME_COLLECTOR_NEUTRAL,
			PORTRAIT_IMAGE__SALESMAN_NEUTRAL,
			PORTRAIT_IMAGE__CHANGE_BOY_NEUTRAL,

			Count
		}
		
		public		ArcadecraftGame ArcadecraftGame
		{
			get
			{ 
				return arcadecraft_game;
			}
			set
			{
				arcadecraft_game = value;
			}
		}

		/// <summary>
		/// IAudioEmitter members: plain backing-field accessors with no side effects.
		/// </summary>
		public Vector3 Position
		{
			get
			{ 
				return position;
			}
			set
			{
				position = value;
			}
		}

		public Vector3 Forward
		{
			get
			{ 
				return forward;
			}
			set
			{
				forward = value;
			}
		}

		public Vector3 Up
		{
			get
			{ 
				return up;
			}
			set
			{
				up = value;
			}
		}

		/// <summary>
		/// Velocity has a protected setter, so only this class or a subclass can change it.
		/// </summary>
		public Vector3 Velocity
		{
			get
			{ 
				return velocity;
			}
			protected set
			{
				velocity = value;
			}
		}



		// Public Methods
		public		void						Initialize( ArcadecraftGame arcadecraft_game )
		{
			// Resets the runtime dialog state, then rebuilds every chapter from Init plus its
			// pages and flags. Calling it again discards any page text Enable had patched in, such
			// as the cleared second page of the can't-add-machines chapter.
			this.ArcadecraftGame										= arcadecraft_game;
			
			mMessageDialogEnabled										= false;

#region Null/Init variables
			// Gives mCurrentChapter a valid page array, so code that reads it before any chapter
			// has opened sees a non-confirmation chapter with an empty page 0.
			mCurrentChapter.Init();
			
			mCurrentChapter_enum										= ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INVALID;
			mCurrentPageInChapter										= 0;
			mCurrentPageInChapter_str									= "";
			mNumCharactersInPage										= 0;
            mCurrentCharacterInPage                                     = 0;
			mDisplayContinueButton										= false;
			mTextDisplayTimer											= TimeSpan.Zero;

			mEnableSIMWhenExiting										= false;
			mEnableDimScreenWhenExiting									= false;
			mPreviousGUIScreen											= GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

			mFESelectorTransparency										= MAX_FE_SELECTOR_TRANSPARENCY;
			mCurrentSelectorOption										= 0;
			mInputTimer													= TimeSpan.Zero;
			
#endregion
	
			// The new-game chapter has six pages. Only GAME_MESSAGE_5 goes through
			// ReplaceTextCodes here, and Enable does not refresh any of its pages later.
			mChapter_StartNewGame.Init();
			mChapter_StartNewGame.mPages[0]								= GAME_MESSAGE_1;
			mChapter_StartNewGame.mPages[1]								= GAME_MESSAGE_2;
			mChapter_StartNewGame.mPages[2]								= GAME_MESSAGE_3;
			mChapter_StartNewGame.mPages[3]								= GAME_MESSAGE_4;
			mChapter_StartNewGame.mPages[4]								= ReplaceTextCodes( GAME_MESSAGE_5 );
			mChapter_StartNewGame.mPages[5]								= GAME_MESSAGE_6;

		
            // The confirmation flag is set by Enable rather than here, because Init would clear it
            // if Initialize ran again.
            mChapter_GoodArcadeName.Init();
			mChapter_GoodArcadeName.mPortraitImage						= ePortraitImage.PORTRAIT_IMAGE__LISA_HAPPY;
			mChapter_GoodArcadeName.mPages[0]							= GAME_MESSAGE_7;

			
            mChapter_BadArcadeName.Init();
			mChapter_BadArcadeName.mPortraitImage						= ePortraitImage.PORTRAIT_IMAGE__LISA_COY;
			mChapter_BadArcadeName.mPages[0]							= GAME_MESSAGE_8;

			
            mChapter_WelcomeToYourArcade.Init();
			mChapter_WelcomeToYourArcade.mPages[0]						= GAME_MESSAGE_9;

			
            mChapter_NewMachineIncreasesArcadePopularity.Init();
			// A once-per-session chapter is skipped on later Enable calls after it has been shown
			// once, until Game_StartNew clears the flags or a load restores them.
			mChapter_NewMachineIncreasesArcadePopularity.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_NewMachineIncreasesArcadePopularity.mPages[0]		= GAME_MESSAGE_11;
			mChapter_NewMachineIncreasesArcadePopularity.mPages[1]		= GAME_MESSAGE_12;

			
            mChapter_NewHotMachineIncreasesArcadePopularity.Init();
			mChapter_NewHotMachineIncreasesArcadePopularity.mPortraitImage		= ePortraitImage.PORTRAIT_IMAGE__LISA_HAPPY;
			mChapter_NewHotMachineIncreasesArcadePopularity.mPages[0]		= GAME_MESSAGE_13;

			
            mChapter_SequencingIncreasesMachinesPopularity.Init();
			mChapter_SequencingIncreasesMachinesPopularity.mPortraitImage		= ePortraitImage.PORTRAIT_IMAGE__LISA_HAPPY;
			mChapter_SequencingIncreasesMachinesPopularity.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_SequencingIncreasesMachinesPopularity.mPages[0]		= GAME_MESSAGE_14;

			
            mChapter_NewGamesAvailableInStore.Init();
			mChapter_NewGamesAvailableInStore.mPages[0]					= GAME_MESSAGE_15;

            
            mChapter_LoanComingDueIn6Months.Init();
			mChapter_LoanComingDueIn6Months.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_LoanComingDueIn6Months.mPages[0]					= GAME_MESSAGE_16;

            
            mChapter_LoanComingDueIn3Months.Init();
			mChapter_LoanComingDueIn3Months.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_LoanComingDueIn3Months.mPages[0]					= GAME_MESSAGE_17;

            
            mChapter_LoanComingDueIn1Month.Init();
			mChapter_LoanComingDueIn1Month.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_LoanComingDueIn1Month.mPages[0]					= GAME_MESSAGE_18;

            
            mChapter_LoanPaidOff.Init();
			mChapter_LoanPaidOff.mDisplayChapterOnlyOncePerSession		= true;
			mChapter_LoanPaidOff.mPages[0]								= GAME_MESSAGE_19;
			mChapter_LoanPaidOff.mPages[1]								= GAME_MESSAGE_20;

            
            mChapter_UserHasNegativeFunds.Init();
			mChapter_UserHasNegativeFunds.mPages[0]						= GAME_MESSAGE_21;

            
            mChapter_UsersFundsArePositiveAgain.Init();
			mChapter_UsersFundsArePositiveAgain.mPages[0]				= GAME_MESSAGE_22;

            
            mChapter_GettingLowOnFundsReminderForRent.Init();
			mChapter_GettingLowOnFundsReminderForRent.mPages[0]			= GAME_MESSAGE_23;

            
            mChapter_TooManyBrokenMachinesWarning.Init();
			mChapter_TooManyBrokenMachinesWarning.mPages[0]				= GAME_MESSAGE_24;

            
            mChapter_IncreasingPriceOrDifficultyWarning.Init();
			mChapter_IncreasingPriceOrDifficultyWarning.mPages[0]		= GAME_MESSAGE_25;

            
            mChapter_MachineDamaged.Init();
			mChapter_MachineDamaged.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_MachineDamaged.mPages[0]							= GAME_MESSAGE_26;

            
            mChapter_MachineDamaged_CoinSlotJammed.Init();
			mChapter_MachineDamaged_CoinSlotJammed.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_MachineDamaged_CoinSlotJammed.mPages[0]			= GAME_MESSAGE_27;

			
            mChapter_PowerFailure.Init();
			mChapter_PowerFailure.mPages[0]								= GAME_MESSAGE_28;

			
            // The super gamer offer uses that character's portrait. It is not a confirmation
            // dialog, so finishing it runs no follow-up in ChapterComplete.
            mChapter_SuperGamerOffer_1_of_2.Init();
			mChapter_SuperGamerOffer_1_of_2.mPortraitImage				= ePortraitImage.PORTRAIT_IMAGE__SUPER_GAMER_NEUTRAL;
			mChapter_SuperGamerOffer_1_of_2.mPages[0]					= GAME_MESSAGE_29;

			
            mChapter_SuperGamerWonHighestScore.Init();
			mChapter_SuperGamerWonHighestScore.mPages[0]				= GAME_MESSAGE_31;

			
            mChapter_SuperGamerLostHighestScore.Init();
			mChapter_SuperGamerLostHighestScore.mPages[0]				= GAME_MESSAGE_32;

			
            // Two-page confirmation. Page 0 shows with the normal text reveal, and page 1 is the
            // last page and shows the selector. Enable refreshes page 1 with the current machine
            // name and price.
            mChapter_GameCollectorOffer.Init();
			mChapter_GameCollectorOffer.mPortraitImage					= ePortraitImage.PORTRAIT_IMAGE__GAME_COLLECTOR_NEUTRAL;
			mChapter_GameCollectorOffer.mIsConfirmationDialog			= true;
			mChapter_GameCollectorOffer.mPages[0]						= GAME_MESSAGE_33;
			mChapter_GameCollectorOffer.mPages[1]						= GAME_MESSAGE_34;

			
            mChapter_HomeVersion.Init();
			mChapter_HomeVersion.mPages[0]								= GAME_MESSAGE_35;

			
            mChapter_IndustryTakingAHit.Init();
			mChapter_IndustryTakingAHit.mPages[0]						= GAME_MESSAGE_36;
			mChapter_IndustryTakingAHit.mPages[1]						= GAME_MESSAGE_37;

			
            mChapter_PopMachineOutOfSoda.Init();
			mChapter_PopMachineOutOfSoda.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_PopMachineOutOfSoda.mPages[0]						= GAME_MESSAGE_38;

            
            mChapter_CoinBoxFull.Init();
			mChapter_CoinBoxFull.mDisplayChapterOnlyOncePerSession		= true;
			mChapter_CoinBoxFull.mPages[0]								= GAME_MESSAGE_39;
            
            mChapter_AngryGamerPlaying.Init();
			mChapter_AngryGamerPlaying.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_AngryGamerPlaying.mPages[0]						= GAME_MESSAGE_40;

			
            mChapter_InitialCustomizePurchase.Init();
			mChapter_InitialCustomizePurchase.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_InitialCustomizePurchase.mPages[0]					= GAME_MESSAGE_41;

			
            // Page 1 may be blanked by Enable when no further power box upgrade exists, which ends
            // the chapter after page 0.
            mChapter_CantAddAnyMoreMachines.Init();
			mChapter_CantAddAnyMoreMachines.mPages[0]					= GAME_MESSAGE_42;
			mChapter_CantAddAnyMoreMachines.mPages[1]					= GAME_MESSAGE_43;

			
            mChapter_PowerBoxUpgraded.Init();
			mChapter_PowerBoxUpgraded.mPages[0]							= GAME_MESSAGE_44;

			
            // Both salesman pages carry tokens, and Enable rebuilds both before the chapter opens.
            mChapter_SalesmanOffer.Init();
			mChapter_SalesmanOffer.mPortraitImage						= ePortraitImage.PORTRAIT_IMAGE__SALESMAN_NEUTRAL;
			mChapter_SalesmanOffer.mIsConfirmationDialog				= true;
			mChapter_SalesmanOffer.mPages[0]							= GAME_MESSAGE_45;
			mChapter_SalesmanOffer.mPages[1]							= GAME_MESSAGE_46;

			
            mChapter_SalesmanOffer_Refused.Init();
			mChapter_SalesmanOffer_Refused.mPortraitImage				= ePortraitImage.PORTRAIT_IMAGE__SALESMAN_NEUTRAL;
			mChapter_SalesmanOffer_Refused.mPages[0]					= GAME_MESSAGE_47;

			
            mChapter_TooManyExpiredMachinesWarning.Init();
			mChapter_TooManyExpiredMachinesWarning.mPages[0]			= GAME_MESSAGE_48;

			
            mChapter_EndOfYearMessage.Init();
			mChapter_EndOfYearMessage.mPages[0]							= GAME_MESSAGE_49;

			
            mChapter_StartOfNewYearMessage.Init();
			mChapter_StartOfNewYearMessage.mPortraitImage				= ePortraitImage.PORTRAIT_IMAGE__LISA_HAPPY;
			mChapter_StartOfNewYearMessage.mPages[0]					= GAME_MESSAGE_50;

            
            mChapter_EnteringFallSeason.Init();
			mChapter_EnteringFallSeason.mPages[0]						= GAME_MESSAGE_51;
			
			
            mChapter_EnteringChristmasSeason.Init();
			mChapter_EnteringChristmasSeason.mPages[0]					= GAME_MESSAGE_52;

			
            mChapter_MachinePaidOff.Init();
			mChapter_MachinePaidOff.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_MachinePaidOff.mPages[0]							= GAME_MESSAGE_53;

			
            mChapter_PowerAtTheLimit.Init();
			mChapter_PowerAtTheLimit.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_PowerAtTheLimit.mPages[0]							= GAME_MESSAGE_54;

			
            mChapter_SuggestTheStatsScreen.Init();
			mChapter_SuggestTheStatsScreen.mPages[0]					= GAME_MESSAGE_55;
			
			
            mChapter_MachineIsClassic.Init();
			mChapter_MachineIsClassic.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_MachineIsClassic.mPages[0]							= GAME_MESSAGE_56;
			
			
            mChapter_ChangeBoyHired.Init();
			mChapter_ChangeBoyHired.mPortraitImage						= ePortraitImage.PORTRAIT_IMAGE__CHANGE_BOY_NEUTRAL;
			mChapter_ChangeBoyHired.mPages[0]							= GAME_MESSAGE_57;

			
            mChapter_ChangeBoyFired.Init();
			mChapter_ChangeBoyFired.mPortraitImage						= ePortraitImage.PORTRAIT_IMAGE__CHANGE_BOY_NEUTRAL;
			mChapter_ChangeBoyFired.mPages[0]							= GAME_MESSAGE_58;

			
            mChapter_GenresAreImportant.Init();
			mChapter_GenresAreImportant.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_GenresAreImportant.mPages[0]						= GAME_MESSAGE_59;

			
            mChapter_HotSquareInfo.Init();
			mChapter_HotSquareInfo.mPages[0]							= GAME_MESSAGE_61;

			
            mChapter_MachinesAgainstWalls.Init();
			mChapter_MachinesAgainstWalls.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_MachinesAgainstWalls.mPages[0]						= GAME_MESSAGE_62;

			
            mChapter_GameIndustryNoLongerTakingAHit.Init();
			mChapter_GameIndustryNoLongerTakingAHit.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_GameIndustryNoLongerTakingAHit.mPages[0]						= GAME_MESSAGE_63;

			
            mChapter_GameTechnicallyOver.Init();
			mChapter_GameTechnicallyOver.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_GameTechnicallyOver.mPages[0]						= GAME_MESSAGE_64;
		
            
			mChapter_HowPassageOfTimeWorks.Init();
			mChapter_HowPassageOfTimeWorks.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_HowPassageOfTimeWorks.mPages[0]							= GAME_MESSAGE_65;

		
            mChapter_CantGetOutOfTheHole.Init();
			mChapter_CantGetOutOfTheHole.mPages[0]						= GAME_MESSAGE_66;
			mChapter_CantGetOutOfTheHole.mPages[1]						= GAME_MESSAGE_67;


            mChapter_ConfirmSendingTickerTapeText.Init();
			mChapter_ConfirmSendingTickerTapeText.mIsConfirmationDialog	= true;
			mChapter_ConfirmSendingTickerTapeText.mPages[0]				= GAME_MESSAGE_68;

            mChapter_MachineBlockingTheEntrance.Init();
			mChapter_MachineBlockingTheEntrance.mPortraitImage			= ePortraitImage.PORTRAIT_IMAGE__LISA_COY;
			mChapter_MachineBlockingTheEntrance.mPages[0]				= GAME_MESSAGE_69;

            mChapter_ItsSummerTime.Init();
			mChapter_ItsSummerTime.mPages[0]							= GAME_MESSAGE_70;


            mChapter_SuggestHiringAnEmployee.Init();
			mChapter_SuggestHiringAnEmployee.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_SuggestHiringAnEmployee.mPages[0]					= GAME_MESSAGE_71;


            mChapter_FiveStarArcadePopularityReached.Init();
			mChapter_FiveStarArcadePopularityReached.mPortraitImage		= ePortraitImage.PORTRAIT_IMAGE__LISA_HAPPY;
			mChapter_FiveStarArcadePopularityReached.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_FiveStarArcadePopularityReached.mPages[0]			= GAME_MESSAGE_72;
			

			// Three pages are set here, but Enable rewrites them on every call depending on
			// mSuperGamerRulesGiven, so these values only stand until the first Enable.
			mChapter_SuperGamerRulesAndConfirmation.Init();
			mChapter_SuperGamerRulesAndConfirmation.mIsConfirmationDialog	= true;
			mChapter_SuperGamerRulesAndConfirmation.mPages[0]			= GAME_MESSAGE_73;
			mChapter_SuperGamerRulesAndConfirmation.mPages[1]			= GAME_MESSAGE_74;
			mChapter_SuperGamerRulesAndConfirmation.mPages[2]			= GAME_MESSAGE_75;


			// Once per session, except that Enable clears its shown flag at the beginning of any
			// year, so it can reappear each year.
			mChapter_ArcadePopularityInfo.Init();
			mChapter_ArcadePopularityInfo.mDisplayChapterOnlyOncePerSession	= true;
			mChapter_ArcadePopularityInfo.mPages[0]						= GAME_MESSAGE_76;
			
			
			mChapter_ArcadePopularityInfo_Reminder.Init();
			mChapter_ArcadePopularityInfo_Reminder.mPages[0]			= GAME_MESSAGE_77;


			mChapter_NewLocationOptionUnlocked.Init();
			mChapter_NewLocationOptionUnlocked.mPortraitImage			= ePortraitImage.PORTRAIT_IMAGE__LISA_HAPPY;
			mChapter_NewLocationOptionUnlocked.mPages[0]				= GAME_MESSAGE_78;

			mChapter_WelcomeToYourNewArcade.Init();
			mChapter_WelcomeToYourNewArcade.mPages[0]					= GAME_MESSAGE_79;
			mChapter_WelcomeToYourNewArcade.mPages[1]					= GAME_MESSAGE_80;


			// Page 1 carries the earnings token and is rebuilt by Enable. Accepting this chapter
			// or the end-of-game chapter deletes the game and returns to the main menu.
			mChapter_EndOfTrialGame.Init();
			mChapter_EndOfTrialGame.mPages[0]							= GAME_MESSAGE_81;
			mChapter_EndOfTrialGame.mPages[1]							= GAME_MESSAGE_82;


			mChapter_EndOfGame.Init();
			mChapter_EndOfGame.mPages[0]								= GAME_MESSAGE_83;
		}

		/// <summary>
		/// Loads all dialog textures and picks the fonts. It must run before any draw call.
		/// </summary>
		public		void						LoadContent()
		{
			LoadTexturesBasedOnResolution();
		}

		public		void						LoadTexturesBasedOnResolution()
		{
			// Portrait textures live in a per-platform subfolder, and this build always appends
			// the PC folder.
			string		portrait_texture_folder		= "Textures/CharacterPortraits/";

			{
			portrait_texture_folder					+= "PC/";
			}

			// Each load goes through the game's JustLoadObjectProperly with the field passed by
			// ref, so the field is assigned in place.
			ArcadecraftGame.JustLoadObjectProperly(		ref mMessageDialogBackground,				"Textures/BookKeeper/DialogueBox" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mFE_Selector,							"Textures/BookKeeper/DialogueSelector" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mBookKeeper_Neutral,					portrait_texture_folder + "Lisa_Neutral" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mBookKeeper_Happy,						portrait_texture_folder + "Lisa_Happy" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mBookKeeper_Coy,						portrait_texture_folder + "Lisa_Coy" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mSuperGamer_Neutral,					portrait_texture_folder + "SuperGamer_Neutral" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mGameCollector_Neutral,					portrait_texture_folder + "GameCollector_Neutral" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mImportSalesman_Neutral,				portrait_texture_folder + "ImportSalesman" );
			ArcadecraftGame.JustLoadObjectProperly(		ref mChangeBoy_Neutral,						portrait_texture_folder + "ChangeBoy_Neutral" );
			
			// Fonts are chosen after the textures, from the game's high-definition text setting.
			SetVarsBasedOnResolution();
		}

		private		void						SetVarsBasedOnResolution()
		{
			// Chapter text uses the 12 font, or the 17 font when high-definition text is on. The
			// header is one step larger, using 17 or 22.
			mChapterTextFont											= ArcadecraftGame.mcFont_12;
			if(ArcadecraftGame.ShouldUseHiDefAssets_ForText() == true)
			{
				mChapterTextFont											= ArcadecraftGame.mcFont_17;
			}

			mPortraitHeaderFont											= ArcadecraftGame.mcFont_17;
			if(ArcadecraftGame.ShouldUseHiDefAssets_ForText() == true)
			{
				mPortraitHeaderFont										= ArcadecraftGame.mcFont_22;
			}
		}

		/// <summary>
		/// Reloads the textures and fonts after a resolution change. Sizes need no recomputing
		/// here, because DrawMessageDialogInfo scales from the screen size on every draw.
		/// </summary>
		public		void						VideoResolutionChanged( bool is_swapping_hi_low_res_textures )
		{
			LoadTexturesBasedOnResolution();

			SetVarsBasedOnResolution();
		}

		public		void						UnloadContent()
		{
			// Disposes each loaded texture and nulls the field. LoadContent must run again before
			// the dialog is drawn.
			if( mMessageDialogBackground != null )
			{
				mMessageDialogBackground.Dispose();
				mMessageDialogBackground									= null;
			}

			if( mFE_Selector != null )
			{
				mFE_Selector.Dispose();
				mFE_Selector												= null;
			}

			if( mBookKeeper_Neutral != null )
			{
				mBookKeeper_Neutral.Dispose();
				mBookKeeper_Neutral											= null;
			}

			if( mBookKeeper_Happy != null )
			{
				mBookKeeper_Happy.Dispose();
				mBookKeeper_Happy											= null;
			}

			if( mBookKeeper_Coy != null )
			{
				mBookKeeper_Coy.Dispose();
				mBookKeeper_Coy												= null;
			}

			if( mSuperGamer_Neutral != null )
			{
				mSuperGamer_Neutral.Dispose();
				mSuperGamer_Neutral											= null;
			}

			if( mGameCollector_Neutral != null )
			{
				mGameCollector_Neutral.Dispose();
				mGameCollector_Neutral										= null;
			}

			if( mImportSalesman_Neutral != null )
			{
				mImportSalesman_Neutral.Dispose();
				mImportSalesman_Neutral										= null;
			}

			if( mChangeBoy_Neutral != null )
			{
				mChangeBoy_Neutral.Dispose();
				mChangeBoy_Neutral											= null;
			}
		}

		public		void						Update(
													GameTime						game_time )
		{
			// Per-frame work happens only while the dialog is open. Input comes first, so a
			// continue press can replace the page before the reveal timer advances it.
			if( mMessageDialogEnabled == true )
			{
				UpdateDialogBox( game_time );

				UpdateTextDisplayTimer( game_time );

				// The selector pulse only animates while the selector is on screen.
				if(IsLastPageOfConfirmationDialog() == true)
				{
					UpdateFESelectorTransparency( game_time );
				}
			}
		}

		private		void						UpdateDialogBox(
													GameTime						game_time )
		{
			// Input is the only per-frame work of the dialog box itself. The text reveal and the
			// pulse are driven separately from Update.
			ProcessInput( game_time );
		}

		public		bool						Enable(
													ArcadecraftGame.eBookKeeperChapters		chapter_enum,
													GameTime						game_time )
		{
			// Records whether the screen was already dimmed before this dialog, so Disable knows
			// whether to undim.
			mEnableDimScreenWhenExiting										= false;
			if(ArcadecraftGame.IsDimScreenEnabled() == true)
			{
				mEnableDimScreenWhenExiting									= true;
			}
			// The chapters listed here open without dimming the screen. Every other chapter
			// requests the dim.
			if(	chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__START_NEW_GAME ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__BAD_ARCADE_NAME ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__WELCOME_TO_YOUR_ARCADE ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INITIAL_CUSTOMIZE_PURCHASE ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_OFFER ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_HOT_SQUARE_INFO ||
				chapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SEQUENCING_INCREASES_MACHINES_POPULARITY )
			{
			}
			else
			{
				ArcadecraftGame.EnableDimScreen();
			}

#region Make sure the editor isn't enabled
			// With the scene editor attached the dialog refuses to open. This check runs after the
			// dim request, so a dim requested above is not undone here.
			if( ArcadecraftGame.mSceneInterface.Editor != null &&
				ArcadecraftGame.mSceneInterface.Editor.EditorAttached == true )
			{
				return		false;
			}
#endregion

			// The simulation is paused while the dialog is open, and the flag remembers whether
			// Disable must restart it.
			mEnableSIMWhenExiting											= false;
			if( ArcadecraftGame.IsSimEngineEnabled() == true )
			{
				mEnableSIMWhenExiting										= true;
				ArcadecraftGame.DisableSimEngine();
			}

			ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();
			
			// Saves the GUI screen to return to. INVALID is replaced by the in-game HUD so Disable
			// always restores a real screen.
			mPreviousGUIScreen												= ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
			if( mPreviousGUIScreen == GUIManager.eGUIScreens.GUI_SCREEN__INVALID )
			{
				mPreviousGUIScreen											= GUIManager.eGUIScreens.GUI_SCREEN__INGAME_HUD;
			}

			// The dialog counts as enabled from here on, before the chapter is chosen.
			mMessageDialogEnabled											= true;

			// The enum is stored before EnableChapter, because a suppressed chapter calls
			// ChapterComplete, which reads it to decide what cancel means.
			mCurrentChapter_enum											= chapter_enum;
			mFESelectorTransparency											= MAX_FE_SELECTOR_TRANSPARENCY;
			mCurrentSelectorOption											= 0;
			// Stays false when no branch below matches the enum, which makes Enable return false.
			bool		chapter_was_enabled									= false;

			if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__START_NEW_GAME )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_StartNewGame, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME )
			{
				// The arcade name is filled in fresh on each call, and the confirmation flag is
				// set here because Init leaves it false.
				mChapter_GoodArcadeName.mPages[0]							= ReplaceTextCodes( GAME_MESSAGE_7 );
				mChapter_GoodArcadeName.mIsConfirmationDialog				= true;
				chapter_was_enabled											= EnableChapter( ref mChapter_GoodArcadeName, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__BAD_ARCADE_NAME )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_BadArcadeName, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__WELCOME_TO_YOUR_ARCADE )
			{
				// Page 1 is rebuilt so [START BUTTON] matches the current input device.
				mChapter_WelcomeToYourArcade.mPages[1]						= ReplaceTextCodes( GAME_MESSAGE_10 );
				chapter_was_enabled											= EnableChapter( ref mChapter_WelcomeToYourArcade, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__NEW_MACHINE_INCREASES_ARCADE_POPULARITY )
			{
				mChapter_NewMachineIncreasesArcadePopularity.mPages[1]		= ReplaceTextCodes( GAME_MESSAGE_12 );
				chapter_was_enabled											= EnableChapter( ref mChapter_NewMachineIncreasesArcadePopularity, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__NEW_HOT_MACHINE_INCREASES_ARCADE_POPULARITY )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_NewHotMachineIncreasesArcadePopularity, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SEQUENCING_INCREASES_MACHINES_POPULARITY )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_SequencingIncreasesMachinesPopularity, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__NEW_GAMES_AVAILABLE_IN_STORE )
			{
				// The machine name comes from mCurrentMachineName, which the caller sets before
				// Enable.
				mChapter_NewGamesAvailableInStore.mPages[0]					= ReplaceTextCodes( GAME_MESSAGE_15 );
				chapter_was_enabled											= EnableChapter( ref mChapter_NewGamesAvailableInStore, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_6_MONTHS )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_LoanComingDueIn6Months, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_3_MONTHS )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_LoanComingDueIn3Months, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_COMING_DUE_1_MONTH )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_LoanComingDueIn1Month, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__LOAN_PAID_OFF )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_LoanPaidOff, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__USER_HAS_NEGATIVE_FUNDS )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_UserHasNegativeFunds, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__USERS_FUNDS_ARE_POSITIVE_AGAIN )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_UsersFundsArePositiveAgain, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GETTING_LOW_ON_FUNDS_REMINDER_FOR_RENT )
			{
				// GAME_MESSAGE_23 has no tokens, so ReplaceTextCodes returns it unchanged.
				mChapter_GettingLowOnFundsReminderForRent.mPages[0]			= ReplaceTextCodes( GAME_MESSAGE_23 );
				chapter_was_enabled											= EnableChapter( ref mChapter_GettingLowOnFundsReminderForRent, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__TOO_MANY_BROKEN_MACHINES_WARNING )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_TooManyBrokenMachinesWarning, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INCREASING_PRICE_OR_DIFFICULTY_WARNING )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_IncreasingPriceOrDifficultyWarning, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__MACHINE_DAMAGED )
			{
				mChapter_MachineDamaged.mPages[0]							= ReplaceTextCodes( GAME_MESSAGE_26 );

				// For these two items the word "machine" would repeat the name, so the text is
				// patched. The exact string comparison means other spellings are left as they are.
				if( mCurrentMachineName == "Pop Machine" ||
					mCurrentMachineName == "Juke Box" )
				{
					// Removes every lower-case "machine " with its trailing space. For a juke box,
					// "your Juke Box machine has" becomes "your Juke Box has", and a capital-M
					// "Machine" in the name is kept because Replace is case-sensitive.
					string		pop_machine_no_machine_text					= mChapter_MachineDamaged.mPages[0].Replace( "machine ", "");
					mChapter_MachineDamaged.mPages[0]						= pop_machine_no_machine_text;
				}

				chapter_was_enabled											= EnableChapter( ref mChapter_MachineDamaged, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__MACHINE_DAMAGED_COIN_SLOT_JAMMED )
			{
				mChapter_MachineDamaged_CoinSlotJammed.mPages[0]			= ReplaceTextCodes( GAME_MESSAGE_27 );

				if( mCurrentMachineName == "Pop Machine" ||
					mCurrentMachineName == "Juke Box" )
				{
					// In the coin-slot text the match crosses the line break after the name: "Juke
					// Box\nmachine is jammed" becomes "Juke Box\nis jammed".
					string		pop_machine_no_machine_text					= mChapter_MachineDamaged_CoinSlotJammed.mPages[0].Replace( "machine ", "");
					mChapter_MachineDamaged_CoinSlotJammed.mPages[0]		= pop_machine_no_machine_text;
				}

				chapter_was_enabled											= EnableChapter( ref mChapter_MachineDamaged_CoinSlotJammed, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_FAILURE )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_PowerFailure, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_OFFER )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_SuperGamerOffer_1_of_2, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_WON_HIGHEST_SCORE )
			{
				mChapter_SuperGamerWonHighestScore.mPages[0]				= ReplaceTextCodes( GAME_MESSAGE_31 );
				chapter_was_enabled											= EnableChapter( ref mChapter_SuperGamerWonHighestScore, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_LOST_HIGHEST_SCORE )
			{
				mChapter_SuperGamerLostHighestScore.mPages[0]				= ReplaceTextCodes( GAME_MESSAGE_32 );
				chapter_was_enabled											= EnableChapter( ref mChapter_SuperGamerLostHighestScore, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER )
			{
				mChapter_GameCollectorOffer.mPages[1]						= ReplaceTextCodes( GAME_MESSAGE_34 );
				chapter_was_enabled											= EnableChapter( ref mChapter_GameCollectorOffer, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__HOME_VERSION )
			{
				mChapter_HomeVersion.mPages[0]								= ReplaceTextCodes( GAME_MESSAGE_35 );
				chapter_was_enabled											= EnableChapter( ref mChapter_HomeVersion, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__1984_INDUSTRY_TAKING_A_HIT_YEAR )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_IndustryTakingAHit, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__POP_MACHINE_OUT_OF_SODA )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_PopMachineOutOfSoda, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__COIN_BOX_FULL )
			{
				mChapter_CoinBoxFull.mPages[0]								= ReplaceTextCodes( GAME_MESSAGE_39 );
				chapter_was_enabled											= EnableChapter( ref mChapter_CoinBoxFull, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__ANGRY_GAMER_PLAYING )
			{
				mChapter_AngryGamerPlaying.mPages[0]						= ReplaceTextCodes( GAME_MESSAGE_40 );
				chapter_was_enabled											= EnableChapter( ref mChapter_AngryGamerPlaying, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INITIAL_CUSTOMIZE_PURCHASE )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_InitialCustomizePurchase, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__CANT_ADD_MORE_MACHINES )
			{
				// When no further upgrade exists, page 1 is emptied so the chapter stops after
				// page 0. No later Enable restores it; only Initialize does.
				if( ArcadecraftGame.CanWeUpgradeToAnotherPowerBox() == false )
				{
					mChapter_CantAddAnyMoreMachines.mPages[1]				= "";
				}

				chapter_was_enabled											= EnableChapter( ref mChapter_CantAddAnyMoreMachines, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_BOX_UPGRADED )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_PowerBoxUpgraded, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER )
			{
				// Both pages are rebuilt so the salesman name, machine name and price reflect the
				// values set for this offer.
				mChapter_SalesmanOffer.mPages[0]							= ReplaceTextCodes( GAME_MESSAGE_45 );
				mChapter_SalesmanOffer.mPages[1]							= ReplaceTextCodes( GAME_MESSAGE_46 );
				chapter_was_enabled											= EnableChapter( ref mChapter_SalesmanOffer, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER_REFUSED )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_SalesmanOffer_Refused, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__TOO_MANY_EXPIRED_MACHINES_WARNING )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_TooManyExpiredMachinesWarning, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_YEAR_MESSAGE )
			{
				// The year and earnings tokens are read from the game at the moment the chapter
				// opens.
				mChapter_EndOfYearMessage.mPages[0]							= ReplaceTextCodes( GAME_MESSAGE_49 );
				chapter_was_enabled											= EnableChapter( ref mChapter_EndOfYearMessage, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__START_OF_NEW_YEAR_MESSAGE )
			{
				mChapter_StartOfNewYearMessage.mPages[0]					= ReplaceTextCodes( GAME_MESSAGE_50 );
				chapter_was_enabled											= EnableChapter( ref mChapter_StartOfNewYearMessage, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__ENTERING_FALL_SEASON )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_EnteringFallSeason, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__ENTERING_CHRISTMAS_SEASON )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_EnteringChristmasSeason, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__MACHINE_PAID_OFF )
			{
				mChapter_MachinePaidOff.mPages[0]							= ReplaceTextCodes( GAME_MESSAGE_53 );
				chapter_was_enabled											= EnableChapter( ref mChapter_MachinePaidOff, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__POWER_AT_THE_LIMIT )
			{
				mChapter_PowerAtTheLimit.mPages[0]							= ReplaceTextCodes( GAME_MESSAGE_54 );
				chapter_was_enabled											= EnableChapter( ref mChapter_PowerAtTheLimit, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUGGEST_THE_STATS_SCREEN )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_SuggestTheStatsScreen, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_MACHINE_IS_NOW_A_CLASSIC )
			{
				mChapter_MachineIsClassic.mPages[0]							= ReplaceTextCodes( GAME_MESSAGE_56 );
				chapter_was_enabled											= EnableChapter( ref mChapter_MachineIsClassic, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHANGE_BOY_HIRED )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_ChangeBoyHired, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHANGE_BOY_FIRED )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_ChangeBoyFired, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GENRES_ARE_IMPORTANT )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_GenresAreImportant, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_HOT_SQUARE_INFO )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_HotSquareInfo, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_PLACE_MACHINES_AGAINST_WALLS )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_MachinesAgainstWalls, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__1984_INDUSTRY_NO_LONGER_TAKING_A_HIT )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_GameIndustryNoLongerTakingAHit, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GAME_TECHNICALLY_OVER )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_GameTechnicallyOver, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GAME_HOW_PASSAGE_OF_TIME_WORKS )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_HowPassageOfTimeWorks, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GAME_CANT_GET_OUT_OF_THE_HOLE )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_CantGetOutOfTheHole, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CONFIRM_SENDING_TICKERTAPE_TEXT )
			{
				mChapter_ConfirmSendingTickerTapeText.mPages[0]				= ReplaceTextCodes( GAME_MESSAGE_68 );
				chapter_was_enabled											= EnableChapter( ref mChapter_ConfirmSendingTickerTapeText, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_MACHINE_BLOCKING_THE_ENTRANCE )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_MachineBlockingTheEntrance, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ITS_SUMMER_TIME )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_ItsSummerTime, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUGGEST_HIRING_AN_EMPLOYEE )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_SuggestHiringAnEmployee, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_FIVE_STAR_ARCADE_POPULARITY_REACHED )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_FiveStarArcadePopularityReached, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION )
			{
				// After the first time, the chapter is cut to a single question page by nulling
				// pages 1 and 2, so page 0 becomes the last page and shows the selector at once.
				if(mSuperGamerRulesGiven == true)
				{
					mChapter_SuperGamerRulesAndConfirmation.mPages[0]		= GAME_MESSAGE_75;
					mChapter_SuperGamerRulesAndConfirmation.mPages[1]		= null;
					mChapter_SuperGamerRulesAndConfirmation.mPages[2]		= null;
					mChapter_SuperGamerRulesAndConfirmation.mPages[0]		= ReplaceTextCodes( GAME_MESSAGE_75 );
				}
				else
				{
					// First time: three pages with rules, consequences and question. The selector
					// appears only on page 2.
					mChapter_SuperGamerRulesAndConfirmation.mPages[0]		= ReplaceTextCodes( GAME_MESSAGE_73 );
					mChapter_SuperGamerRulesAndConfirmation.mPages[1]		= ReplaceTextCodes( GAME_MESSAGE_74 );
					mChapter_SuperGamerRulesAndConfirmation.mPages[2]		= ReplaceTextCodes( GAME_MESSAGE_75 );
				}

				// Set before EnableChapter, so the rules count as given even if the chapter does
				// not open.
				mSuperGamerRulesGiven										= true;
				chapter_was_enabled											= EnableChapter( ref mChapter_SuperGamerRulesAndConfirmation, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO )
			{
				// Clearing the shown flag at the start of a year lets this once-per-session
				// chapter open again.
				if(ArcadecraftGame.IsTheBeginningOfTheYear_AnyYear() == true)
				{
					mChapter_ArcadePopularityInfo.mChapterHasBeenDisplayed	= false;
				}
				chapter_was_enabled											= EnableChapter( ref mChapter_ArcadePopularityInfo, game_time );
				// The room info is toggled only if the chapter actually opened. ChapterComplete
				// toggles it again on accept.
				if( chapter_was_enabled == true )
				{
					ArcadecraftGame.ToggleArcadeRoomInfo();
				}
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO_REMINDER )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_ArcadePopularityInfo_Reminder, game_time );
				// Unlike the info chapter, the reminder toggles the room info whether or not
				// EnableChapter succeeded.
				ArcadecraftGame.ToggleArcadeRoomInfo();
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_NEW_LOCATION_OPTION_UNLOCKED )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_NewLocationOptionUnlocked, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_WELCOME_TO_YOUR_NEW_ARCADE )
			{
				chapter_was_enabled											= EnableChapter( ref mChapter_WelcomeToYourNewArcade, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_TRIAL_GAME )
			{
				mChapter_EndOfTrialGame.mPages[1]							= ReplaceTextCodes( GAME_MESSAGE_82 );
				chapter_was_enabled											= EnableChapter( ref mChapter_EndOfTrialGame, game_time );
			}
			else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_GAME )
			{
				mChapter_EndOfGame.mPages[0]								= ReplaceTextCodes( GAME_MESSAGE_83 );
				chapter_was_enabled											= EnableChapter( ref mChapter_EndOfGame, game_time );
			}

			// A suppressed chapter has already been completed as cancelled inside EnableChapter.
			if( chapter_was_enabled == false )
			{
				return	false;
			}

			mCurrentPageInChapter											= 0;

			// Starts on page 0. An empty first page is treated as a cancelled chapter and closed
			// at once.
			chapter_was_enabled												= SetupCurrentPageInChapter();
			if( chapter_was_enabled == false )
			{
				ChapterComplete( eUserPrompt.USER_PROMPT__CANCEL, game_time );
				return	false;
			}

			// Blocks input for PROCESS_INPUT_TIME_BLOCKAGE milliseconds, so a press that triggered
			// the dialog does not also dismiss its first page.
			mInputTimer														= TimeSpan.FromMilliseconds( PROCESS_INPUT_TIME_BLOCKAGE );

			return	true;
		}

		private		bool						EnableChapter(
													ref tChapter			chapter,
													GameTime				game_time )
		{
			// Makes chapter current unless it is once-per-session and already shown. Either way
			// the result tells Enable whether to continue.
			bool		chapter_was_enabled							= false;

			if( chapter.mDisplayChapterOnlyOncePerSession == true &&
				chapter.mChapterHasBeenDisplayed == true )
			{
				// A skipped chapter is closed through the normal cancel path, so cancel follow-ups
				// for mCurrentChapter_enum run and the game closes the dialog.
				ChapterComplete( eUserPrompt.USER_PROMPT__CANCEL, game_time );
				chapter_was_enabled										= false;
			}
			else
			{
				// Marks the source chapter through the ref before the struct is copied into
				// mCurrentChapter.
				chapter.mChapterHasBeenDisplayed						= true;

				mCurrentChapter											= chapter;

				chapter_was_enabled										= true;

				// The open cue plays only for chapters that actually open.
				ArcadecraftGame.mcAudioManager.Play3DCue( "BookkeeperMessageDialogEnabled", ArcadecraftGame.GetAudioCameraObject() );
			}

			return	chapter_was_enabled;
		}

		public		void						Disable()
		{
			// Undoes what Enable set up: dimming, simulation pause, mouse mode and GUI screen. It
			// then clears the per-dialog context.
			mMessageDialogEnabled										= false;
			
			if(mEnableDimScreenWhenExiting == false)
			{
				ArcadecraftGame.DisableDimScreen();
			}

			// The cursor is shown only when the simulation is not being restarted.
			if( mEnableSIMWhenExiting == true )
			{
				ArcadecraftGame.EnableSimEngine();
			}
			else
			{
				ArcadecraftGame.mInputManager.ShowCursor();
			}

			ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();
			
			// Returns to the screen saved in Enable, which is never INVALID because of the
			// fallback there.
			ArcadecraftGame.mGUIManager.SetCurrentGUIScreen( mPreviousGUIScreen );
			mCurrentChapter_enum										= ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__INVALID;
			// Machine name and price are cleared, so each new dialog needs them set again before
			// Enable.
			mCurrentMachineName											= "";
			mCurrentMachinePrice										= 0f;
			ArcadecraftGame.FlushKeyboardAndController();
		}

		private		void						SetupGUI(
													GUIManager.eGUIScreens	gui_screen )
		{
			// Switches to the dialog's GUI screen and turns on all its widgets.
			// SetupCurrentPageInChapter calls it for each page, choosing the plain or the select
			// variant.
			ArcadecraftGame.mGUIManager.SetCurrentGUIScreen( gui_screen );
			ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
		}

		public		bool						IsEnabled()
		{
			return	mMessageDialogEnabled;
		}

		public		void						DrawText(
													SpriteBatch				sprite_batch )
		{
			// Drawing is skipped entirely while the dialog is closed.
			if( mMessageDialogEnabled == true )
			{
				DrawMessageDialogInfo( sprite_batch );
			}
		}
		
		public		void						DrawMessageDialogInfo(
													SpriteBatch				sprite_batch )
		{
			float		dialog_box_transparency									= 255f;
			// The box is drawn fully opaque, since 255 passes through the byte cast unchanged.
			Color		dialog_box_texture_color								= new Color(255, 255, 255, (int)(byte)dialog_box_transparency);

			// The box size is scaled from the texture by the game's resolution helpers, and its
			// position is a fraction of the screen. At 1280 by 720 the corner lands at 38.4 and
			// 482.4, truncated to 38 and 482 in the Rectangle.
			mBookKeeperTexture_Width											= (int)ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures( mMessageDialogBackground.Width );
			mBookKeeperTexture_Height											= (int)ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures( mMessageDialogBackground.Height );
			mBookKeeperTexture_X												= ArcadecraftGame.gScreenSize_Width * BOOK_KEEPER_TEXTURE_POSITION_X;
			mBookKeeperTexture_Y												= ArcadecraftGame.gScreenSize_Height * BOOK_KEEPER_TEXTURE_POSITION_Y;

			sprite_batch.Draw( mMessageDialogBackground, new Rectangle( (int)mBookKeeperTexture_X, (int)mBookKeeperTexture_Y, mBookKeeperTexture_Width, mBookKeeperTexture_Height ),
								null, dialog_box_texture_color );


			// The portrait defaults to the neutral bookkeeper with her name in the header. Each
			// other ePortraitImage value swaps in its texture and, for the visitor characters,
			// their name.
			Texture2D				portrait_texture							= mBookKeeper_Neutral;
			string					character_portrait_name_str					= "Lisa";
			if( mCurrentChapter.mPortraitImage == ePortraitImage.PORTRAIT_IMAGE__LISA_HAPPY )
			{
				portrait_texture												= mBookKeeper_Happy;
			}
			else if( mCurrentChapter.mPortraitImage == ePortraitImage.PORTRAIT_IMAGE__LISA_COY )
			{
				portrait_texture												= mBookKeeper_Coy;
			}
			else if( mCurrentChapter.mPortraitImage == ePortraitImage.PORTRAIT_IMAGE__SUPER_GAMER_NEUTRAL )
			{
				portrait_texture												= mSuperGamer_Neutral;
				character_portrait_name_str										= "Bobby Danger";
			}
			else if( mCurrentChapter.mPortraitImage == ePortraitImage.PORTRAIT_IMAGE__GAME_COLLECTOR_NEUTRAL )
			{
				portrait_texture												= mGameCollector_Neutral;
				character_portrait_name_str										= "Alex Hoarder";
			}
			else if( mCurrentChapter.mPortraitImage == ePortraitImage.PORTRAIT_IMAGE__SALESMAN_NEUTRAL )
			{
				portrait_texture												= mImportSalesman_Neutral;
				character_portrait_name_str										= "Kenji Hase";
			}
			else if( mCurrentChapter.mPortraitImage == ePortraitImage.PORTRAIT_IMAGE__CHANGE_BOY_NEUTRAL )
			{
				portrait_texture												= mChangeBoy_Neutral;
				character_portrait_name_str										= "Rick Pennywise";
			}

			// The portrait is drawn at the box's top-left corner, over the background, with its
			// own scaled size.
			int					total_width										= (int)ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures( portrait_texture.Width );
			int					total_height									= (int)ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures( portrait_texture.Height );

			sprite_batch.Draw( portrait_texture, new Rectangle( (int)mBookKeeperTexture_X, (int)mBookKeeperTexture_Y, total_width, total_height ),
								null, dialog_box_texture_color );


			// Header position is the unrounded box corner plus a fraction of the box size. With an
			// 800 by 200 box at 38.4 and 482.4 this gives x = (int)222.4 = 222 and y = (int)494.4
			// = 494.
			int						title_time_menu_x								= (int)(mBookKeeperTexture_X + (mBookKeeperTexture_Width * BOOK_KEEPER_HEADER_POSITION_X));
			int						title_time_menu_y								= (int)(mBookKeeperTexture_Y + (mBookKeeperTexture_Height * BOOK_KEEPER_HEADER_POSITION_Y));

			ArcadecraftGame.DrawStringWithShadow( sprite_batch, mPortraitHeaderFont,
													character_portrait_name_str, new Vector2( title_time_menu_x, title_time_menu_y), Color.White );


			// The selector is drawn before the text so the text appears on top of it.
			if(IsLastPageOfConfirmationDialog() == true)
			{
				DrawConfirmationSelector( sprite_batch );
			}


			// Only the revealed prefix is drawn. The reveal counter is capped at the page length,
			// which keeps Substring within range.
			string					text_to_draw									= mCurrentPageInChapter_str.Substring( 0, mCurrentCharacterInPage );
			title_time_menu_x												= (int)(mBookKeeperTexture_X + (mBookKeeperTexture_Width * BOOK_KEEPER_TEXT_POSITION_X));
			title_time_menu_y												= (int)(mBookKeeperTexture_Y + (mBookKeeperTexture_Height * BOOK_KEEPER_TEXT_POSITION_Y));
            // Any exception from drawing the text is caught and discarded, so the continue button
            // below is still drawn.
            try
            {
			    ArcadecraftGame.DrawStringWithShadow( sprite_batch, mChapterTextFont,
													    text_to_draw, new Vector2( title_time_menu_x, title_time_menu_y), Color.White );
            } catch {}

			// With the same 800 by 200 box, the continue button sits at (int)794.4 = 794 and
			// (int)626.4 = 626.
			if(mDisplayContinueButton == true)
			{
				title_time_menu_x											= (int)(mBookKeeperTexture_X + (mBookKeeperTexture_Width * BOOK_KEEPER__CONTINUE_BUTTON_POSITION_X));
				title_time_menu_y											= (int)(mBookKeeperTexture_Y + (mBookKeeperTexture_Height * BOOK_KEEPER__CONTINUE_BUTTON_POSITION_Y));
			
				ArcadecraftGame.mFeaturesInterface.DrawButton( sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue_NoText, title_time_menu_x, title_time_menu_y, Color.White );
			}
		}

		public		void						DrawConfirmationSelector(
													SpriteBatch				sprite_batch )
		{
			// Both rows share one X. With the 800 by 200 box at 38.4 and 482.4 the selector is at
			// x 214, on y 544 for option 0 or y 584 for option 1.
			float		current_selector_x										= mBookKeeperTexture_X + (mBookKeeperTexture_Width * CONFIRMATION_SELECTOR_X);
			float		current_selector_y										= 0f;
			if(mCurrentSelectorOption == 0)
			{
				current_selector_y												= mBookKeeperTexture_Y + (mBookKeeperTexture_Height * CONFIRMATION_SELECTOR_Y_POS_1);
			}
			else
			{
				current_selector_y												= mBookKeeperTexture_Y + (mBookKeeperTexture_Height * CONFIRMATION_SELECTOR_Y_POS_2);
			}

			Color		fe_selector_transparency								= Color.White;
			// The pulse value becomes the alpha of an otherwise white tint.
			fe_selector_transparency.A											= (byte)mFESelectorTransparency;

			// The selector texture is scaled by the same resolution helpers as the box.
			int			new_fe_selector_height									= (int)ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures( mFE_Selector.Height );
			int			new_fe_selector_width									= (int)ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures( mFE_Selector.Width );

			sprite_batch.Draw( mFE_Selector, new Rectangle( (int)current_selector_x, (int)current_selector_y, new_fe_selector_width, new_fe_selector_height ),
								null, fe_selector_transparency );
		}



		private		void						UpdateTextDisplayTimer(
													GameTime				game_time )
		{
			// Reveals at most one character per call. When more than 10 ms have built up, the
			// timer resets to zero and discards the surplus. At 60 frames per second each 16.7 ms
			// frame reveals one character, so a 120-character page takes 2 seconds.
			mTextDisplayTimer												+= game_time.ElapsedGameTime;
			if(mTextDisplayTimer > TimeSpan.FromMilliseconds( 10 ))
			{
				mTextDisplayTimer												= TimeSpan.Zero;

				++mCurrentCharacterInPage;
				// Passing the end clamps the counter to the page length and shows the continue
				// button. This also happens one tick after a last confirmation page, which starts
				// fully revealed.
				if(mCurrentCharacterInPage > mNumCharactersInPage)
				{
					mCurrentCharacterInPage											= mNumCharactersInPage;
					mDisplayContinueButton											= true;
				}
			}
		}

		private		void						ProcessInput(
													GameTime				game_time )
		{
			// No input is taken during a fade or while the editor is attached.
			if( ArcadecraftGame.IsFadingToBlack() == true )
			{
				return;
			}


#region Make sure the editor isn't enabled
			if( ArcadecraftGame.mSceneInterface.Editor != null &&
				ArcadecraftGame.mSceneInterface.Editor.EditorAttached == true )
			{
				return;
			}
#endregion


#region Process a delay after entering this dialog box
			// Counts down the post-open blockage. Input stays ignored until the timer reaches
			// zero.
			mInputTimer															-= game_time.ElapsedGameTime;
			if( mInputTimer > TimeSpan.Zero )
			{
				return;
			}

			mInputTimer															= TimeSpan.Zero;
#endregion
		
			
			// Continue can come from the continue key, the continue button, or the initial press
			// of a mouse click on any widget.
			if( ArcadecraftGame.KeyWasJustPressed( ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue_NoText.mKey )
				||
				ArcadecraftGame.ButtonWasJustPressed( ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue_NoText.mButton )
				||
				(ArcadecraftGame.GetLastWidgetClicked() != -1 && ArcadecraftGame.IsInitialMouseClick() == true) )
			{

				// The first press on a partly revealed page only reveals the rest. A press on a
				// fully revealed page moves to the next page.
				if(mCurrentCharacterInPage == mCurrentPageInChapter_str.Length)
				{
					ArcadecraftGame.mcAudioManager.Play3DCue( "OptionSelection", ArcadecraftGame.GetAudioCameraObject() );
					mCurrentPageInChapter++;
					// Past page 9 the chapter ends. Otherwise an empty or null next page ends it,
					// with CompleteCurrentChapter turning the selector state into accept or
					// cancel.
					if(mCurrentPageInChapter == MAX_PAGES_IN_CHAPTER)
					{
						CompleteCurrentChapter( game_time );
					}
					else
					{
						bool		page_is_valid								= SetupCurrentPageInChapter();
						if(page_is_valid == false)
						{
							CompleteCurrentChapter( game_time );
						}
					}
				}
				else
				{
					// Jumps the reveal to the end. The continue button then appears on the next
					// timer tick.
					mCurrentCharacterInPage										= mCurrentPageInChapter_str.Length;
				}
			}
			else if(IsLastPageOfConfirmationDialog() == true)
			{
				// Down and up are only read when no continue press came this frame, and only on
				// the last page of a confirmation. The option is clamped to 0 or 1, and the cue
				// plays only when it actually moves.
				if(ArcadecraftGame.IsUsersInputRequest_DOWN() == true)
				{
					if(mCurrentSelectorOption < 1)
					{
						ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
						++mCurrentSelectorOption;
					}
					// The cursor is hidden for any up or down request, even when the option is
					// already at its limit.
					ArcadecraftGame.HideCursorDuringInput();
				}
				else if(ArcadecraftGame.IsUsersInputRequest_UP() == true)
				{
					if(mCurrentSelectorOption > 0)
					{
						ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
						--mCurrentSelectorOption;
					}
					ArcadecraftGame.HideCursorDuringInput();
				}
			}
		}
		
		private		void						CompleteCurrentChapter(
													GameTime				game_time )
		{
			// Only a confirmation chapter with option 1 chosen counts as cancel. Every other
			// finish is accept, including non-confirmation chapters whatever
			// mCurrentSelectorOption holds.
			if(mCurrentChapter.mIsConfirmationDialog == true && mCurrentSelectorOption == 1)
			{
				ChapterComplete( eUserPrompt.USER_PROMPT__CANCEL, game_time );
			}
			else
			{
				ChapterComplete( eUserPrompt.USER_PROMPT__ACCEPT, game_time );
			}
		}

		private		bool						SetupCurrentPageInChapter()
		{
			bool		page_is_valid				= true;

			// Loads the page at mCurrentPageInChapter and restarts its reveal. It returns false on
			// a null or empty page, which is how the end of a chapter is detected.
			mCurrentPageInChapter_str				= mCurrentChapter.mPages[mCurrentPageInChapter];
			mCurrentCharacterInPage					= 0;
			mTextDisplayTimer						= TimeSpan.Zero;
			mDisplayContinueButton					= false;

			if( mCurrentPageInChapter_str == null ||
				mCurrentPageInChapter_str == "")
			{
				page_is_valid						= false;
				mNumCharactersInPage				= 0;
			}
			else
			{
                // Unsupported characters are removed before the length is taken, so the reveal
                // counter and Substring work on the cleaned text.
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref mCurrentPageInChapter_str);

				mNumCharactersInPage				= mCurrentPageInChapter_str.Length;
				
				// On the last page of a confirmation the whole text appears at once and the
				// select-dialog GUI screen is used. Other pages use the plain dialog screen and
				// reveal character by character.
				if(IsLastPageOfConfirmationDialog() == true)
				{
					SetupGUI( GUIManager.eGUIScreens.GUI_SCREEN__BOOKKEEPER_SELECT_DIALOG );
					mCurrentCharacterInPage			= mCurrentPageInChapter_str.Length;
				}
				else
				{
					SetupGUI( GUIManager.eGUIScreens.GUI_SCREEN__BOOKKEEPER_DIALOG );
				}
			}
		
			return	page_is_valid;
		}

		private		bool						IsLastPageOfConfirmationDialog()
		{
			// A page is the last one of a confirmation when the chapter is a confirmation and the
			// next slot is past index 9, null or empty. For the two-page collector offer, page 0
			// gives false and page 1 gives true.
			if(mCurrentChapter.mIsConfirmationDialog == false)
			{
				return	false;
			}

			int							next_page								= mCurrentPageInChapter + 1;

			if(next_page == MAX_PAGES_IN_CHAPTER)
			{
				return	true;
			}

			string						next_page_str							= mCurrentChapter.mPages[next_page];
			if(next_page_str == null || next_page_str == "")
			{
				return	true;
			}
			
			return	false;
		}

		private		string						ReplaceTextCodes(
													string					text )
		{
			// Each token is replaced only if present, so text without tokens comes back unchanged.
			// A replacement that happened to contain a later token would be processed by that
			// later check.
			if(text.Contains("[START BUTTON]") == true)
			{
				if(ArcadecraftGame.mUserIsEnteringGameWithKeyboard == true)
				{
					text							= text.Replace( "[START BUTTON]", "ESCAPE Key" );
				}
				else
				{
					text							= text.Replace( "[START BUTTON]", "START Button" );
				}
			}
			// The lease is formatted with the current culture and no format string, unlike the
			// prices, which use "0,0.00".
			if(text.Contains("[CURRENT LEASE]") == true)
			{
				text							= text.Replace( "[CURRENT LEASE]", ArcadecraftGame.GetCurrentLeaseAmount().ToString( CultureInfo.CurrentCulture ) );
			}
			if(text.Contains("[MACHINE NAME]") == true)
			{
				text							= text.Replace( "[MACHINE NAME]", mCurrentMachineName );
			}
			// Price tokens become a dollar sign plus "0,0.00" in the current culture, so 1500
			// reads $1,500.00 under an English culture.
			if(text.Contains("[ORIGINAL PRICE]") == true)
			{
				string		price_str			= "$" + mCurrentMachinePrice.ToString( "0,0.00", CultureInfo.CurrentCulture );
				text							= text.Replace( "[ORIGINAL PRICE]", price_str );
			}
			if(text.Contains("[SUPER GAMER NAME]") == true)
			{
				text							= text.Replace( "[SUPER GAMER NAME]", "Bobby" );
			}
			if(text.Contains("[GAME COLLECTOR NAME]") == true)
			{
				text							= text.Replace( "[GAME COLLECTOR NAME]", "Alex" );
			}
			if(text.Contains("[SALESMAN NAME]") == true)
			{
				text							= text.Replace( "[SALESMAN NAME]", "Kenji" );
			}
			if(text.Contains("[ARCADE NAME]") == true)
			{
				text							= text.Replace( "[ARCADE NAME]", ArcadecraftGame.GetArcadeName() );
			}
			// Input-dependent tokens pick the keyboard or controller message string of the
			// matching feature from mUserIsEnteringGameWithKeyboard.
			if(text.Contains("[FEATURE INTERFACE FOR EMPTY_COINS]") == true)
			{
				if(ArcadecraftGame.mUserIsEnteringGameWithKeyboard == true)
				{
					text							= text.Replace( "[FEATURE INTERFACE FOR EMPTY_COINS]", ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mKeyboardMessageString );
				}
				else
				{
					text							= text.Replace( "[FEATURE INTERFACE FOR EMPTY_COINS]", ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mControllerMessageString );
				}
			}
			if(text.Contains("[FEATURE INTERFACE FOR MACHINE INFO]") == true)
			{
				if(ArcadecraftGame.mUserIsEnteringGameWithKeyboard == true)
				{
					text							= text.Replace( "[FEATURE INTERFACE FOR MACHINE INFO]", ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EnableMachineInfo.mKeyboardMessageString );
				}
				else
				{
					text							= text.Replace( "[FEATURE INTERFACE FOR MACHINE INFO]", ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EnableMachineInfo.mControllerMessageString );
				}
			}
			// This check does not match the longer earnings-minus-expenses token, because that
			// token has " MINUS" where this one has its closing bracket. The earnings are rounded
			// to the nearest quarter, so 1,234.60 shows as $1,234.50.
			if(text.Contains("[ARCADE EARNINGS]") == true)
			{
				float		total_money_earned_float							= ArcadecraftGame.GetCurrentCurrency();
				float		total_money_earned_rounded							= (ArcadecraftGame.RoundToTheNearestQuarter( total_money_earned_float ));
				text															= text.Replace( "[ARCADE EARNINGS]", "$" + total_money_earned_rounded.ToString( "0,0.00", CultureInfo.CurrentCulture ) );
			}
			// Current currency minus the month-end cost, rounded to a quarter. A negative result
			// keeps its sign in the formatted text.
			if(text.Contains("[ARCADE EARNINGS MINUS EXPENSES]") == true)
			{
				float		total_expenses_minus_earnings_float					= ArcadecraftGame.GetCurrentCurrency() - ArcadecraftGame.CALCULATION_GetTotalCostDueAtTheEndOfThisMonth();
				float		total_expenses_minus_earnings_rounded				= (ArcadecraftGame.RoundToTheNearestQuarter( total_expenses_minus_earnings_float ));
				text															= text.Replace( "[ARCADE EARNINGS MINUS EXPENSES]", "$" + total_expenses_minus_earnings_rounded.ToString( "0,0.00", CultureInfo.CurrentCulture ) );
			}
			if(text.Contains("[CURRENT YEAR]") == true)
			{
				text															= text.Replace( "[CURRENT YEAR]", ArcadecraftGame.GetCurrentYear().ToString( CultureInfo.CurrentCulture ) );
			}
			if(text.Contains("[MACHINES ON THE FLOOR]") == true)
			{
				int			max_machines_allowed								= ArcadecraftGame.GetMaxMachinesAllowedOnFloor();
				text															= text.Replace( "[MACHINES ON THE FLOOR]", max_machines_allowed.ToString( CultureInfo.CurrentCulture ) );
			}
			
			// The input string is never changed in place. Callers store the returned copy into a
			// page slot.
			return	text;
		}

		private		void						ChapterComplete(
													eUserPrompt				user_prompt,
													GameTime				game_time )
		{
			// Runs the follow-up for mCurrentChapter_enum according to the prompt, then closes
			// through the game in every case. Chapters without a branch just close.
			if(user_prompt == eUserPrompt.USER_PROMPT__ACCEPT)
			{
				// Both the new-game chapter and a rejected name lead to name entry. A good name
				// leads into the game.
				if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__START_NEW_GAME)
				{
					ArcadecraftGame.EnableNameEntry();
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME)
				{
					ArcadecraftGame.mGameTransitioners.TransitionFromMainMenuToGame( game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__BAD_ARCADE_NAME)
				{
					ArcadecraftGame.EnableNameEntry();
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_GAME ||
						mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_TRIAL_GAME)
				{
					// Ending the game, trial or full, deletes the save, resets the main menu as
					// fresh and transitions back to it.
					ArcadecraftGame.DeleteGame();
					ArcadecraftGame.MainMenu_SetMainMenuFreshFromASaveGame( game_time );
					ArcadecraftGame.mGameTransitioners.TransitionFromGameToMainMenu( game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION)
				{
					// Accepting lets the super gamer start playing. Cancelling sets his state to
					// INVALID in the branch below.
					ArcadecraftGame.SetSuperGamerState( SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING, game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER)
				{
					ArcadecraftGame.GameCollector_BuyGame( game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER)
				{
					ArcadecraftGame.Salesman_SellGame( game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_YEAR_MESSAGE)
				{
					ArcadecraftGame.mGameTransitioners.TransitionFromGameToNewYear( game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_HOT_SQUARE_INFO)
				{
					// Only acts while the hot square is being highlighted. It resets the field of
					// view to 0.5, stops the highlight and returns the camera to the selected view
					// without rotating around the room.
					if(ArcadecraftGame.IsHighlightingTheHotSquare() == true)
					{
						ArcadecraftGame.SetCameraFOVToReach_IN_GAME( 0.5F );

						ArcadecraftGame.SetIsHighlightingTheHotSquare( false );

						bool						should_rotate_around_arcade_room					= false;
						ArcadecraftGame.SetGameCameraTo_Selected( game_time, should_rotate_around_arcade_room );
					}
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_GAME_CANT_GET_OUT_OF_THE_HOLE)
				{
					ArcadecraftGame.mGameTransitioners.TransitionFromGameToMainMenu( game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CONFIRM_SENDING_TICKERTAPE_TEXT)
				{
					// Sends the stored machine name. This runs before DisableBookKeeperDialog,
					// while the name is still set.
					ArcadecraftGame.SendTickerTapeText(Bookkeeper_GetCurrentMachineName());
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO)
				{
					// Toggles the room info that Enable turned on for the popularity chapters.
					ArcadecraftGame.ToggleArcadeRoomInfo();
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO_REMINDER)
				{
					ArcadecraftGame.ToggleArcadeRoomInfo();
				}
			}
			else
			{
				// Cancel paths undo pending offers. Declining the good-name confirmation goes back
				// to name entry.
				if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION)
				{
					ArcadecraftGame.SetSuperGamerState( SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID, game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER)
				{
					ArcadecraftGame.GameCollector_DontBuyGame( game_time );
				}
				else if( mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME)
				{
					ArcadecraftGame.EnableNameEntry();
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER)
				{
					// The refused-offer chapter is requested only when the salesman has a machine
					// for next year. The salesman is cleared either way.
					if(ArcadecraftGame.Salesman_IsThereAMachineAvailableNextYear() == true)
					{
						ArcadecraftGame.EnableBookKeeperDialog( ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SALESMAN_OFFER_REFUSED, game_time );
					}

					ArcadecraftGame.SetSalesmanState( Salesman.eSalesmanState.SALESMAN_TYPE__INVALID, game_time );
				}
				else if(mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CONFIRM_SENDING_TICKERTAPE_TEXT)
				{
				}
			}

			// Closing goes through the game rather than calling Disable directly.
			ArcadecraftGame.DisableBookKeeperDialog( game_time );
		}

		private		void						Reset_ChapterHasBeenDisplayed_ForAllChapters()
		{
			// Clears every chapter's shown flag so once-per-session chapters can appear again. It
			// runs only from Game_StartNew.
			mChapter_StartNewGame.mChapterHasBeenDisplayed							= false;
			mChapter_GoodArcadeName.mChapterHasBeenDisplayed						= false;
			mChapter_BadArcadeName.mChapterHasBeenDisplayed							= false;
			mChapter_WelcomeToYourArcade.mChapterHasBeenDisplayed					= false;
			mChapter_NewMachineIncreasesArcadePopularity.mChapterHasBeenDisplayed	= false;
			mChapter_NewHotMachineIncreasesArcadePopularity.mChapterHasBeenDisplayed= false;
			mChapter_SequencingIncreasesMachinesPopularity.mChapterHasBeenDisplayed	= false;
			mChapter_NewGamesAvailableInStore.mChapterHasBeenDisplayed				= false;
			mChapter_LoanComingDueIn6Months.mChapterHasBeenDisplayed				= false;
			mChapter_LoanComingDueIn3Months.mChapterHasBeenDisplayed				= false;
			mChapter_LoanComingDueIn1Month.mChapterHasBeenDisplayed					= false;
			mChapter_LoanPaidOff.mChapterHasBeenDisplayed							= false;
			mChapter_LoanPaidOffButUserHasNegativeFunds.mChapterHasBeenDisplayed	= false;
			mChapter_UserHasNegativeFunds.mChapterHasBeenDisplayed					= false;
			mChapter_UsersFundsArePositiveAgain.mChapterHasBeenDisplayed			= false;
			mChapter_GettingLowOnFundsReminderForRent.mChapterHasBeenDisplayed		= false;
			mChapter_TooManyBrokenMachinesWarning.mChapterHasBeenDisplayed			= false;
			mChapter_IncreasingPriceOrDifficultyWarning.mChapterHasBeenDisplayed	= false;
			mChapter_MachineDamaged.mChapterHasBeenDisplayed						= false;
			mChapter_MachineDamaged_CoinSlotJammed.mChapterHasBeenDisplayed			= false;
			mChapter_PowerFailure.mChapterHasBeenDisplayed							= false;
			mChapter_SuperGamerOffer_1_of_2.mChapterHasBeenDisplayed				= false;
			mChapter_SuperGamerWonHighestScore.mChapterHasBeenDisplayed				= false;
			mChapter_SuperGamerLostHighestScore.mChapterHasBeenDisplayed			= false;
			mChapter_GameCollectorOffer.mChapterHasBeenDisplayed					= false;
			mChapter_HomeVersion.mChapterHasBeenDisplayed							= false;
			mChapter_IndustryTakingAHit.mChapterHasBeenDisplayed					= false;
			mChapter_PopMachineOutOfSoda.mChapterHasBeenDisplayed					= false;
			mChapter_CoinBoxFull.mChapterHasBeenDisplayed							= false;
			mChapter_AngryGamerPlaying.mChapterHasBeenDisplayed						= false;
			mChapter_InitialCustomizePurchase.mChapterHasBeenDisplayed				= false;
			mChapter_CantAddAnyMoreMachines.mChapterHasBeenDisplayed				= false;
			mChapter_PowerBoxUpgraded.mChapterHasBeenDisplayed						= false;
			mChapter_SalesmanOffer.mChapterHasBeenDisplayed							= false;
			mChapter_SalesmanOffer_Refused.mChapterHasBeenDisplayed					= false;
			mChapter_TooManyExpiredMachinesWarning.mChapterHasBeenDisplayed			= false;
			mChapter_EndOfYearMessage.mChapterHasBeenDisplayed						= false;
			mChapter_StartOfNewYearMessage.mChapterHasBeenDisplayed					= false;
			mChapter_EnteringFallSeason.mChapterHasBeenDisplayed					= false;
			mChapter_EnteringChristmasSeason.mChapterHasBeenDisplayed				= false;
			mChapter_MachinePaidOff.mChapterHasBeenDisplayed						= false;
			mChapter_PowerAtTheLimit.mChapterHasBeenDisplayed						= false;
			mChapter_SuggestTheStatsScreen.mChapterHasBeenDisplayed					= false;
			mChapter_MachineIsClassic.mChapterHasBeenDisplayed						= false;
			mChapter_ChangeBoyHired.mChapterHasBeenDisplayed						= false;
			mChapter_ChangeBoyFired.mChapterHasBeenDisplayed						= false;
			mChapter_GenresAreImportant.mChapterHasBeenDisplayed					= false;
			mChapter_HotSquareInfo.mChapterHasBeenDisplayed							= false;
			mChapter_MachinesAgainstWalls.mChapterHasBeenDisplayed					= false;
			mChapter_GameIndustryNoLongerTakingAHit.mChapterHasBeenDisplayed		= false;
			mChapter_GameTechnicallyOver.mChapterHasBeenDisplayed					= false;
			mChapter_HowPassageOfTimeWorks.mChapterHasBeenDisplayed					= false;
			mChapter_CantGetOutOfTheHole.mChapterHasBeenDisplayed					= false;
			mChapter_ConfirmSendingTickerTapeText.mChapterHasBeenDisplayed			= false;
            mChapter_MachineBlockingTheEntrance.mChapterHasBeenDisplayed            = false;
            mChapter_ItsSummerTime.mChapterHasBeenDisplayed                         = false;
            mChapter_SuggestHiringAnEmployee.mChapterHasBeenDisplayed               = false;
			mChapter_FiveStarArcadePopularityReached.mChapterHasBeenDisplayed		= false;
			
			mChapter_SuperGamerRulesAndConfirmation.mChapterHasBeenDisplayed		= false;

			mChapter_ArcadePopularityInfo.mChapterHasBeenDisplayed					= false;
			mChapter_ArcadePopularityInfo_Reminder.mChapterHasBeenDisplayed			= false;
			
			mChapter_NewLocationOptionUnlocked.mChapterHasBeenDisplayed				= false;
			mChapter_WelcomeToYourNewArcade.mChapterHasBeenDisplayed				= false;

			mChapter_EndOfTrialGame.mChapterHasBeenDisplayed						= false;
			mChapter_EndOfGame.mChapterHasBeenDisplayed								= false;
		}

		public		ArcadecraftGame.eBookKeeperChapters		GetCurrentChapter()
		{
			// Returns INVALID while no dialog is open, because Disable resets the enum.
			return	mCurrentChapter_enum;
		}
		
		public		void						Bookkeeper_SetCurrentMachineName(
													string					machine_name )
		{
			// Must be called before Enable for chapters with the [MACHINE NAME] token, since
			// Disable clears the name after each dialog.
			mCurrentMachineName													= machine_name;
		}

		public		string						Bookkeeper_GetCurrentMachineName()
		{
			return	mCurrentMachineName;
		}

		public		void						Bookkeeper_SetCurrentMachinePrice(
													float					price )
		{
			// Read by the [ORIGINAL PRICE] token. It is reset to 0 by Disable.
			mCurrentMachinePrice												= price;
		}

		public		float						Bookkeeper_GetCurrentMachinePrice()
		{
			return	mCurrentMachinePrice;
		}
		
		public		ArcadecraftGame.eBookKeeperChapters		GetCurrentBookKeeperEnum()
		{
			// Same value as GetCurrentChapter.
			return	mCurrentChapter_enum;
		}
		
		public		void						UpdateFESelectorTransparency(
													GameTime				game_time )
		{
			// While the game reports a message dialog enabled, the selector alpha is held at the
			// minimum. Otherwise it moves by the frame-scaled step and reverses at each bound:
			// from 180 it falls to below 60, is clamped to 60, and then rises.
			if(ArcadecraftGame.IsMessageDialogEnabled() == true)
			{
				mFESelectorTransparency											= MIN_FE_SELECTOR_TRANSPARENCY;
			}
			else
			{
				mFESelectorTransparency											+= ArcadecraftGame.GetFrameBasedTimer( game_time, mFE_SELECTOR_TRANSPARENCY_SPEED );
				if(mFESelectorTransparency > MAX_FE_SELECTOR_TRANSPARENCY)
				{
					mFESelectorTransparency											= MAX_FE_SELECTOR_TRANSPARENCY;
					mFE_SELECTOR_TRANSPARENCY_SPEED									= -mFE_SELECTOR_TRANSPARENCY_SPEED;
				}
				else if(mFESelectorTransparency < MIN_FE_SELECTOR_TRANSPARENCY)
				{
					mFESelectorTransparency											= MIN_FE_SELECTOR_TRANSPARENCY;
					mFE_SELECTOR_TRANSPARENCY_SPEED									= -mFE_SELECTOR_TRANSPARENCY_SPEED;
				}
			}
		}

		public		bool						IsMessageBeingDisplayed_BOOKKEEPER_ARCADE_POPULARITY_INFO_OR_REMINDER()
		{
			// True while either popularity-info chapter is the current one.
			return	mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO ||
					mCurrentChapter_enum == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_ARCADE_POPULARITY_INFO_REMINDER;
		}
		
		
		public		void						Game_StartNew( GameTime game_time )
		{
			// A new game resets the selector state, clears every shown flag and forgets that the
			// super gamer rules were given.
			Game_StartNewOrResume( game_time );

			Reset_ChapterHasBeenDisplayed_ForAllChapters();

			mSuperGamerRulesGiven									= false;
		}

		public		void						Game_Resume( GameTime game_time )
		{
			// A resumed game only resets the selector state and keeps the flags, which come from
			// Serialize on load.
			Game_StartNewOrResume( game_time );
		}

		public		void						Game_StartNewOrResume( GameTime game_time )
		{
			// The selector starts at full alpha on the accept option.
			mFESelectorTransparency									= MAX_FE_SELECTOR_TRANSPARENCY;
			mCurrentSelectorOption									= 0;
		}
		
		/// <summary>
		/// Nothing is reset on game end, so flags stay as they are until a new game or a load.
		/// </summary>
		public		void						Game_End( GameTime game_time )
		{
		}

		public		bool						Serialize(
														BinaryReader			reader,
														BinaryWriter			writer,
														string					version_number )
		{
			// Saves when writer is non-null, otherwise loads from reader. Both directions must
			// list the same fields in the same order, because the flags are stored as a bare
			// sequence of booleans.
			bool			loaded_properly								= false;

			// A marker string written first. On load it is compared before anything else is read.
			string			header										= "BOOKKEEPER";
			try
			{
				if(writer != null)
				{
					writer.Write( header );

					// Field order: the rules flag, then each chapter's shown flag, then the
					// current machine name. Adding a field means adding it at the same position on
					// both sides.
					writer.Write(mSuperGamerRulesGiven);
					writer.Write( mChapter_StartNewGame.mChapterHasBeenDisplayed );
					writer.Write( mChapter_GoodArcadeName.mChapterHasBeenDisplayed );
					writer.Write( mChapter_BadArcadeName.mChapterHasBeenDisplayed );
					writer.Write( mChapter_WelcomeToYourArcade.mChapterHasBeenDisplayed );
					writer.Write( mChapter_NewMachineIncreasesArcadePopularity.mChapterHasBeenDisplayed );
					writer.Write( mChapter_NewHotMachineIncreasesArcadePopularity.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SequencingIncreasesMachinesPopularity.mChapterHasBeenDisplayed );
					writer.Write( mChapter_NewGamesAvailableInStore.mChapterHasBeenDisplayed );
					writer.Write( mChapter_LoanComingDueIn6Months.mChapterHasBeenDisplayed );
					writer.Write( mChapter_LoanComingDueIn3Months.mChapterHasBeenDisplayed );
					writer.Write( mChapter_LoanComingDueIn1Month.mChapterHasBeenDisplayed );
					writer.Write( mChapter_LoanPaidOff.mChapterHasBeenDisplayed );
					writer.Write( mChapter_LoanPaidOffButUserHasNegativeFunds.mChapterHasBeenDisplayed );
					writer.Write( mChapter_UserHasNegativeFunds.mChapterHasBeenDisplayed );
					writer.Write( mChapter_UsersFundsArePositiveAgain.mChapterHasBeenDisplayed );
					writer.Write( mChapter_GettingLowOnFundsReminderForRent.mChapterHasBeenDisplayed );
					writer.Write( mChapter_TooManyBrokenMachinesWarning.mChapterHasBeenDisplayed );
					writer.Write( mChapter_IncreasingPriceOrDifficultyWarning.mChapterHasBeenDisplayed );
					writer.Write( mChapter_MachineDamaged.mChapterHasBeenDisplayed );
					writer.Write( mChapter_MachineDamaged_CoinSlotJammed.mChapterHasBeenDisplayed );
					writer.Write( mChapter_PowerFailure.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SuperGamerOffer_1_of_2.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SuperGamerWonHighestScore.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SuperGamerLostHighestScore.mChapterHasBeenDisplayed );
					writer.Write( mChapter_GameCollectorOffer.mChapterHasBeenDisplayed );
					writer.Write( mChapter_HomeVersion.mChapterHasBeenDisplayed );
					writer.Write( mChapter_IndustryTakingAHit.mChapterHasBeenDisplayed );
					writer.Write( mChapter_PopMachineOutOfSoda.mChapterHasBeenDisplayed );
					writer.Write( mChapter_CoinBoxFull.mChapterHasBeenDisplayed );
					writer.Write( mChapter_AngryGamerPlaying.mChapterHasBeenDisplayed );
					writer.Write( mChapter_InitialCustomizePurchase.mChapterHasBeenDisplayed );
					writer.Write( mChapter_CantAddAnyMoreMachines.mChapterHasBeenDisplayed );
					writer.Write( mChapter_PowerBoxUpgraded.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SalesmanOffer.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SalesmanOffer_Refused.mChapterHasBeenDisplayed );
					writer.Write( mChapter_TooManyExpiredMachinesWarning.mChapterHasBeenDisplayed );
					writer.Write( mChapter_EndOfYearMessage.mChapterHasBeenDisplayed );
					writer.Write( mChapter_StartOfNewYearMessage.mChapterHasBeenDisplayed );
					writer.Write( mChapter_EnteringFallSeason.mChapterHasBeenDisplayed );
					writer.Write( mChapter_EnteringChristmasSeason.mChapterHasBeenDisplayed );
					writer.Write( mChapter_MachinePaidOff.mChapterHasBeenDisplayed );
					writer.Write( mChapter_PowerAtTheLimit.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SuggestTheStatsScreen.mChapterHasBeenDisplayed );
					writer.Write( mChapter_MachineIsClassic.mChapterHasBeenDisplayed );
					writer.Write( mChapter_ChangeBoyHired.mChapterHasBeenDisplayed );
					writer.Write( mChapter_ChangeBoyFired.mChapterHasBeenDisplayed );
					writer.Write( mChapter_GenresAreImportant.mChapterHasBeenDisplayed );
					writer.Write( mChapter_HotSquareInfo.mChapterHasBeenDisplayed );
					writer.Write( mChapter_MachinesAgainstWalls.mChapterHasBeenDisplayed );
					writer.Write( mChapter_GameIndustryNoLongerTakingAHit.mChapterHasBeenDisplayed );
					writer.Write( mChapter_GameTechnicallyOver.mChapterHasBeenDisplayed );
					writer.Write( mChapter_HowPassageOfTimeWorks.mChapterHasBeenDisplayed );
					writer.Write( mChapter_CantGetOutOfTheHole.mChapterHasBeenDisplayed );
					writer.Write( mChapter_ConfirmSendingTickerTapeText.mChapterHasBeenDisplayed );
                    writer.Write( mChapter_MachineBlockingTheEntrance.mChapterHasBeenDisplayed );
                    writer.Write( mChapter_ItsSummerTime.mChapterHasBeenDisplayed );
                    writer.Write( mChapter_SuggestHiringAnEmployee.mChapterHasBeenDisplayed );
					writer.Write( mChapter_FiveStarArcadePopularityReached.mChapterHasBeenDisplayed );
					writer.Write( mChapter_SuperGamerRulesAndConfirmation.mChapterHasBeenDisplayed );
					writer.Write( mChapter_ArcadePopularityInfo.mChapterHasBeenDisplayed );
					writer.Write( mChapter_ArcadePopularityInfo_Reminder.mChapterHasBeenDisplayed );
					writer.Write( mChapter_NewLocationOptionUnlocked.mChapterHasBeenDisplayed );
					writer.Write( mChapter_WelcomeToYourNewArcade.mChapterHasBeenDisplayed );
					writer.Write( mChapter_EndOfTrialGame.mChapterHasBeenDisplayed );
					writer.Write( mChapter_EndOfGame.mChapterHasBeenDisplayed );

					writer.Write( mCurrentMachineName );

					// Returns true only after every field has been written or read without an
					// exception.
					loaded_properly											= true;
				}
				else
				{
					string		read_header									= reader.ReadString();
					// A header mismatch reads nothing further and returns false, leaving the
					// current flags untouched.
					if(read_header == header)
					{
						mSuperGamerRulesGiven								= reader.ReadBoolean();
						mChapter_StartNewGame.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_GoodArcadeName.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_BadArcadeName.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_WelcomeToYourArcade.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_NewMachineIncreasesArcadePopularity.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_NewHotMachineIncreasesArcadePopularity.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_SequencingIncreasesMachinesPopularity.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_NewGamesAvailableInStore.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_LoanComingDueIn6Months.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_LoanComingDueIn3Months.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_LoanComingDueIn1Month.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_LoanPaidOff.mChapterHasBeenDisplayed						= reader.ReadBoolean();
						mChapter_LoanPaidOffButUserHasNegativeFunds.mChapterHasBeenDisplayed= reader.ReadBoolean();
						mChapter_UserHasNegativeFunds.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_UsersFundsArePositiveAgain.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_GettingLowOnFundsReminderForRent.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_TooManyBrokenMachinesWarning.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_IncreasingPriceOrDifficultyWarning.mChapterHasBeenDisplayed= reader.ReadBoolean();
						mChapter_MachineDamaged.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_MachineDamaged_CoinSlotJammed.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_PowerFailure.mChapterHasBeenDisplayed						= reader.ReadBoolean();
						mChapter_SuperGamerOffer_1_of_2.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_SuperGamerWonHighestScore.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_SuperGamerLostHighestScore.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_GameCollectorOffer.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_HomeVersion.mChapterHasBeenDisplayed						= reader.ReadBoolean();
						mChapter_IndustryTakingAHit.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_PopMachineOutOfSoda.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_CoinBoxFull.mChapterHasBeenDisplayed						= reader.ReadBoolean();
						mChapter_AngryGamerPlaying.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_InitialCustomizePurchase.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_CantAddAnyMoreMachines.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_PowerBoxUpgraded.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_SalesmanOffer.mChapterHasBeenDisplayed						= reader.ReadBoolean();
						mChapter_SalesmanOffer_Refused.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_TooManyExpiredMachinesWarning.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_EndOfYearMessage.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_StartOfNewYearMessage.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_EnteringFallSeason.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_EnteringChristmasSeason.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_MachinePaidOff.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_PowerAtTheLimit.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_SuggestTheStatsScreen.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_MachineIsClassic.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_ChangeBoyHired.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_ChangeBoyFired.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_GenresAreImportant.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_HotSquareInfo.mChapterHasBeenDisplayed						= reader.ReadBoolean();
						mChapter_MachinesAgainstWalls.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_GameIndustryNoLongerTakingAHit.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_GameTechnicallyOver.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_HowPassageOfTimeWorks.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_CantGetOutOfTheHole.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_ConfirmSendingTickerTapeText.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_MachineBlockingTheEntrance.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_ItsSummerTime.mChapterHasBeenDisplayed		                = reader.ReadBoolean();
						mChapter_SuggestHiringAnEmployee.mChapterHasBeenDisplayed		    = reader.ReadBoolean();
						mChapter_FiveStarArcadePopularityReached.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_SuperGamerRulesAndConfirmation.mChapterHasBeenDisplayed	= reader.ReadBoolean();
						mChapter_ArcadePopularityInfo.mChapterHasBeenDisplayed				= reader.ReadBoolean();
						mChapter_ArcadePopularityInfo_Reminder.mChapterHasBeenDisplayed		= reader.ReadBoolean();
						mChapter_NewLocationOptionUnlocked.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_WelcomeToYourNewArcade.mChapterHasBeenDisplayed			= reader.ReadBoolean();
						mChapter_EndOfTrialGame.mChapterHasBeenDisplayed					= reader.ReadBoolean();
						mChapter_EndOfGame.mChapterHasBeenDisplayed							= reader.ReadBoolean();

						// The machine name is restored too, so a dialog can use it after loading.
						mCurrentMachineName													= reader.ReadString();

						loaded_properly														= true;
					}
				}
			}
			catch
			{
				// Any exception in either direction returns false. Flags already read before the
				// failure keep their new values.
				loaded_properly								= false;
			}

			return	loaded_properly;
		}
	}
}
