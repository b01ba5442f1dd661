using System;
using System.IO;
using System.Linq;

namespace Arcadecraft
{
	/// <summary>
	/// This class is responsible for "grouping" machines together based on "sequels".  In this manner, for example, 
	/// one could have a game, say "Pac-man" be flagged as "Code #1" in one of the text files, and have another game that
	/// is made by the same manfacturer named "Pac-Mania", sequel tagged as "Code #1" to signify that the two games are relevant.
	/// </summary>
	public class SequelGrouping
	{

		// Text files the SequelGrouping class uses to determine how two games may be sequels to each other, and thus
		// grouped together (say for example an Arcade that has several instances of the same franchise or games that are
		// otherwise related thematically (to give the director and overall paid game more of a "feel" of being organized).
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_1_1 = "Grid_1_1.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_1_2 = "Grid_1_2.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_1_3 = "Grid_1_3.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_2_1 = "Grid_2_1.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_2_2 = "Grid_2_2.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_2_3 = "Grid_2_3.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_3_1 = "Grid_3_1.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_3_2 = "Grid_3_2.txt";
		private const string SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_3_3 = "Grid_3_3.txt";

		// Each of those text files have "checks" that are outlined to determine if two games in the Arcade
		// should be grouped together.  Each "check" is split into a 6x6 matrix that describes the types of games
		// that need to located in certain positions for the grouping to occur. For each of those text files, there
		// are several, specific "checks" that need to occur, since 4 walls in any machine can face any direction.
		private const int PARSED_GRID_SEGMENT_SIZE_HEIGHT = 6;
		private const int PARSED_GRID_SEGMENT_SIZE_WIDTH = 6;

		/// <summary>
		/// Holds one 6x6 check. The cells start as null and stay that way until Init runs on an
		/// allocated array. Parsing and matching then read an empty string as "no requirement
		/// here".
		/// </summary>
		public struct tGridSegmentArray				// I foolishly defined a multi-dimension array of GridSegments and C# does not allow that, or know how to handle that.
		{											// There may be a better way of doing this, but this is the best I've come up with so far in my C# investigations.
			public string[,] mParsedGridSegment;

			/// <summary>
			/// Needs mParsedGridSegment to be allocated first, or the writes below throw.
			/// </summary>
			public void Init()
			{
				for (int h = 0; h < PARSED_GRID_SEGMENT_SIZE_HEIGHT; h++)
				{
					for (int w = 0; w < PARSED_GRID_SEGMENT_SIZE_WIDTH; w++)
					{
						mParsedGridSegment[h, w] = "";
					}
				}
			}
		}

		/// <summary>
		/// Holds the checks for each facing of the source machine. A rotation of 90 uses the
		/// right-wall set, 0 the front, 270 the left and 180 the rear.
		/// </summary>
		public struct tPositionalChecks
		{
			public tGridSegmentArray[] mCheckWithSourceMachineFacingRightWall;
			public tGridSegmentArray[] mCheckWithSourceMachineFacingFrontWall;
			public tGridSegmentArray[] mCheckWithSourceMachineFacingLeftWall;
			public tGridSegmentArray[] mCheckWithSourceMachineFacingRearWall;
		}

		// the text files may have multiple "checks" to be done, and most do have multiple checks, so we only want to read in a set amount of possibilities per file and not read in 
		// more than we need.
		private const int MAX_SEGMENT_CHECKS = 79;

		// We need a way of identifying our source and destination machines somehow, so there are codons that are used as to describe where the source
		// machine and destination machine should be and how all the walls should be set up around those machines.
		private const string SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_0 = "SV";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing UP
		private const string SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_90 = "S>";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing RIGHT
		private const string SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_180 = "SA";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing DOWN
		private const string SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_270 = "S<";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing LEFT
		private const string SEGMENT_IDENTIFIER__SOURCE_MACHINE_ANY_ROTATION = "S";		// Identifies the type of machine that needs to be in that position and can be facing any direction
		private const string SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_0 = "DV";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing UP
		private const string SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_90 = "D>";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing RIGHT
		private const string SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_180 = "DA";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing DOWN
		private const string SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_270 = "D<";		// Identifies the type of machine that needs to be located in that position and have it's front wall pointing LEFT
		private const string SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ANY_ROTATION = "D";		// Identifies the type of machine that needs to be in that position and can be facing any direction
		private const string SEGMENT_IDENTIFIER__GRID_POSITION_MUST_NOT_CONTAIN_A_WALL = "E";		// Identifies that a wall must not exist in that position for a sequel check to be valid

		// Pointer to our running instance so we can do asset queries and such
		private ArcadecraftGame arcadecraft_game = null;
		public ArcadecraftGame ArcadecraftGame
		{
			get { return arcadecraft_game; }
			set { arcadecraft_game = value; }
		}

		// Pointer to the Arcade Room we are tied to so we can get pointers to the ArcadeMachines
		private ArcadeRoom mArcadeRoom = null;

		// below is the file path for each of the text files that contain the "check" sequences for each of the 9 different positions a given machine can be in in our virtual grid.
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_1;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_2;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_3;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_1;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_2;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_3;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_1;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_2;
		private string SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_3;

		// RAM references to the data found in the text files that outline the checks to pursue in the Arcade Room
		tPositionalChecks mGrid_1_1;
		tPositionalChecks mGrid_1_2;
		tPositionalChecks mGrid_1_3;
		tPositionalChecks mGrid_2_1;
		tPositionalChecks mGrid_2_2;
		tPositionalChecks mGrid_2_3;
		tPositionalChecks mGrid_3_1;
		tPositionalChecks mGrid_3_2;
		tPositionalChecks mGrid_3_3;
		
		// Folder (under Content) that holds the sequel grouping text files.
		private string SEQUEL_GROUPING_CHECKS_FOLDER_NAME = "SequelGroupingChecks";

		/// <summary>
		/// interface to initialize the SequelGrouping class and give it references to the game and the ArcadeRoom
		/// </summary>
		/// <param name="arcadecraft_game">The running game instance</param>
		/// <param name="arcade_room">ArcadeRoom instance that shall be always associated and referenced when attempting to perform certain tasks.</param>
		public void Initialize( ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room )
		{
			this.ArcadecraftGame = arcadecraft_game;
			mArcadeRoom = arcade_room;

			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_1 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_1_1;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_2 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_1_2;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_3 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_1_3;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_1 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_2_1;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_2 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_2_2;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_3 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_2_3;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_1 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_3_1;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_2 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_3_2;
			SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_3 = "Content\\" + SEQUEL_GROUPING_CHECKS_FOLDER_NAME + "\\" + SEQUEL_GROUPING_CHECKS_FILE_NAME__GRID_3_3;

			InitializeSequelGroupingArrays();
		}

		/// <summary>
		/// Any checks parsed earlier are dropped here. Call this before ParseSequelGroupingChecks,
		/// because parsing writes into these arrays.
		/// </summary>
		public void InitializeSequelGroupingArrays()
		{
			mGrid_1_1 = new tPositionalChecks();
			// The struct is passed by ref so the allocated arrays land in the field itself.
			// Without ref, a struct copy would be filled and then lost.
			InitializePositionalCheck( ref mGrid_1_1 );
			mGrid_1_2 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_1_2 );
			mGrid_1_3 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_1_3 );
			mGrid_2_1 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_2_1 );
			mGrid_2_2 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_2_2 );
			mGrid_2_3 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_2_3 );
			mGrid_3_1 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_3_1 );
			mGrid_3_2 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_3_2 );
			mGrid_3_3 = new tPositionalChecks();
			InitializePositionalCheck( ref mGrid_3_3 );
		}

		/// <summary>
		/// Allocates four arrays of MAX_SEGMENT_CHECKS checks each, and every check gets its own
		/// 6x6 grid of empty strings. Parsing writes only the cells that are present, so unwritten
		/// cells keep the empty string.
		/// </summary>
		private void InitializePositionalCheck( ref tPositionalChecks positional_check )
		{
			positional_check.mCheckWithSourceMachineFacingRightWall = new tGridSegmentArray[MAX_SEGMENT_CHECKS];
			positional_check.mCheckWithSourceMachineFacingFrontWall = new tGridSegmentArray[MAX_SEGMENT_CHECKS];
			positional_check.mCheckWithSourceMachineFacingLeftWall  = new tGridSegmentArray[MAX_SEGMENT_CHECKS];
			positional_check.mCheckWithSourceMachineFacingRearWall  = new tGridSegmentArray[MAX_SEGMENT_CHECKS];

			for( int e = 0; e < MAX_SEGMENT_CHECKS; e++ )
			{
				// tGridSegmentArray is a struct, so this assigns through the array element in
				// place. Copying the element to a local first would leave the array untouched.
				positional_check.mCheckWithSourceMachineFacingRightWall[e].mParsedGridSegment = new string[PARSED_GRID_SEGMENT_SIZE_HEIGHT,PARSED_GRID_SEGMENT_SIZE_WIDTH];
				positional_check.mCheckWithSourceMachineFacingRightWall[e].Init();

				positional_check.mCheckWithSourceMachineFacingFrontWall[e].mParsedGridSegment = new string[PARSED_GRID_SEGMENT_SIZE_HEIGHT,PARSED_GRID_SEGMENT_SIZE_WIDTH];
				positional_check.mCheckWithSourceMachineFacingFrontWall[e].Init();

				positional_check.mCheckWithSourceMachineFacingLeftWall[e].mParsedGridSegment  = new string[PARSED_GRID_SEGMENT_SIZE_HEIGHT,PARSED_GRID_SEGMENT_SIZE_WIDTH];
				positional_check.mCheckWithSourceMachineFacingLeftWall[e].Init();

				positional_check.mCheckWithSourceMachineFacingRearWall[e].mParsedGridSegment  = new string[PARSED_GRID_SEGMENT_SIZE_HEIGHT,PARSED_GRID_SEGMENT_SIZE_WIDTH];
				positional_check.mCheckWithSourceMachineFacingRearWall[e].Init();
			}
		}

		// call this method to read in and parse the entirety of the checks outlined in the Grid_#_#.txt files for sequel grouping
		public bool ParseSequelGroupingChecks()
		{
			bool successful = false;
			// The files are read in a fixed order, 1:1 through 3:3. The header passed in must
			// appear on each file's first line.
			successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_1, ref mGrid_1_1, "GRID 1:1" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_2, ref mGrid_1_2, "GRID 1:2" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_1_3, ref mGrid_1_3, "GRID 1:3" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_1, ref mGrid_2_1, "GRID 2:1" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_2, ref mGrid_2_2, "GRID 2:2" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_2_3, ref mGrid_2_3, "GRID 2:3" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_1, ref mGrid_3_1, "GRID 3:1" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_2, ref mGrid_3_2, "GRID 3:2" );
			if( successful == true )
				successful = ParsePositionalChecks( SEQUEL_GROUPING_CHECKS_FULL_PATH__GRID_3_3, ref mGrid_3_3, "GRID 3:3" );

			return successful;
		}

		/// <summary>
		/// parses a particular SequelGrouping text file that outlines all of the checks that need to be performed for a given machine placement in our virtual Grid
		/// </summary>
		public bool ParsePositionalChecks( string full_pathname, ref tPositionalChecks positional_check, string header )
		{
			bool successful = false;

			// check to see if the file exists.  if the file does not exist, then return back a failed result
			if ( !File.Exists( full_pathname ) )
			{
				Console.WriteLine( "{0} does not exist.", full_pathname );
				return successful;
			}

			//declare the streamreader and use a using statement so it will dispose correctly
			using ( StreamReader sr = File.OpenText( full_pathname ) )
			{
				string line, line_unparsed;

				bool successfully_read_in = true;

				// Check to see if the first line matches our header.  If it does not, then the file is not valid so return a failed result.
				successfully_read_in = true;
				line = sr.ReadLine();
				// ReadLine returns null on an empty file, so Contains would then throw.
				if ( !line.Contains(header) )
					return successful;

				// skip this line with nothing in it.
				line = sr.ReadLine();

				// read in all the checks for this positional check, and store the successful flag here.
				successfully_read_in = _ReadInAllPositionalChecks( sr, ref positional_check );
				if ( !successfully_read_in )
					return successful;

				// finish reading in the file and close it
				sr.Close();
			}

			successful = true;
			return successful;
		}

		/// <summary>
		/// The four facings are read back to back from one stream. Their order must match the order
		/// of the blocks in the file, or the checks land on the wrong facing.
		/// </summary>
		private bool _ReadInAllPositionalChecks( StreamReader sr, ref tPositionalChecks positional_check )
		{
			bool successfully_read = false;
			successfully_read = _ReadInPositionalCheck( sr, positional_check.mCheckWithSourceMachineFacingRightWall );
			if( successfully_read == true )
				successfully_read = _ReadInPositionalCheck( sr, positional_check.mCheckWithSourceMachineFacingFrontWall );
			if( successfully_read == true )
				successfully_read = _ReadInPositionalCheck( sr, positional_check.mCheckWithSourceMachineFacingLeftWall );
			if( successfully_read == true )
				successfully_read = _ReadInPositionalCheck( sr, positional_check.mCheckWithSourceMachineFacingRearWall );
			return successfully_read;
		}

		// Reads in all of the checks for one particular set of checks, such as the checks with the source machien facing the right wall.
		private bool _ReadInPositionalCheck( StreamReader sr, tGridSegmentArray[] positional_check )
		{
			bool successfully_read = true;

			string line = "";
			int height_counter = 0;
			string[] stringSeparators = new string[] { "\t" };

			for( height_counter = 0; height_counter < PARSED_GRID_SEGMENT_SIZE_HEIGHT; height_counter++ )
			{
				// read the next line in the file.  if there is no line, then we are ending the file
				line = sr.ReadLine();
				// If the file ends early, this returns straight away. The count validation below
				// and the division-line read are then skipped.
				if( line == null )
				{
					// file has ended, none in this case
					return successfully_read;
				}

				// tokenize the data on "tabs" so we know what each entry is referencing
				string[] words_in_line = line.Split( stringSeparators, StringSplitOptions.None );

				// start counter at 1, since we don't want to count the first entry which is the "slot number" for the array.
				int word_index_counter = 1;

				// expect one of a certain set of 6 numbers, but these numbers may wrap around normally, just skip over those
				for( int check_counter = 0; check_counter < MAX_SEGMENT_CHECKS; check_counter++ )
				{
					for( int segment_entry_in_line = 0; segment_entry_in_line < PARSED_GRID_SEGMENT_SIZE_WIDTH; segment_entry_in_line++ )
					{
						// make sure we are not out of bounds
						if( word_index_counter >= words_in_line.Length )
							break;

						// check to see that the entry is not of length zero
						if( words_in_line[word_index_counter] != "" )
						{
							// check to see that the identifier is of one of the accepted types
							if
							(
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_0 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_90 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_180 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_270 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__SOURCE_MACHINE_ANY_ROTATION ) 						&&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_0 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_90 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_180 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_270 ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ANY_ROTATION ) &&
								( words_in_line[word_index_counter] != SEGMENT_IDENTIFIER__GRID_POSITION_MUST_NOT_CONTAIN_A_WALL ) )
							{
								// An unknown token marks the block as failed, and its cell is left
								// unwritten. Parsing of the rest of the line carries on.
								successfully_read = false;
							}
							else
							{
								// since we successfully got the data, let's assign it to the parsed grid segment info.
								positional_check[check_counter].mParsedGridSegment[height_counter, segment_entry_in_line] = words_in_line[word_index_counter];
							}
						}

						// update our counter to read the next entry
						word_index_counter++;
					}

					// since we read in an entire segment group, let's also ignore the "division character" so we can move on and read the next segment.
					word_index_counter++;
				}
			}

			// now go through all the checks to ensure that only one source machine and one destination machine are in said check groups.  If they are not, the entry is invalid
			for( int check_counter = 0; check_counter < MAX_SEGMENT_CHECKS; check_counter++ )
			{
				int num_source_machines_in_grid = 0;
				int num_dest_machines_in_grid = 0;
				int num_total_machines_in_grid = 0;
				for( height_counter = 0; height_counter < PARSED_GRID_SEGMENT_SIZE_HEIGHT; height_counter++ )
				{
					for( int segment_entry_in_line = 0; segment_entry_in_line < PARSED_GRID_SEGMENT_SIZE_WIDTH; segment_entry_in_line++ )
					{
						if( positional_check[check_counter].mParsedGridSegment[height_counter,segment_entry_in_line] != null )
						{
							if( positional_check[check_counter].mParsedGridSegment[height_counter,segment_entry_in_line] != "" )
							{
								// check if this is a source machine
								if( positional_check[check_counter].mParsedGridSegment[height_counter,segment_entry_in_line].Contains( "S" )	)
								{
									num_source_machines_in_grid++;
									if( num_source_machines_in_grid > 1 )
									{
										successfully_read = false;
									}
								}
								// check if this is a destination machine
								else if( positional_check[check_counter].mParsedGridSegment[height_counter,segment_entry_in_line].Contains( "D" )	)
								{
									num_dest_machines_in_grid++;
									if( num_dest_machines_in_grid > 1 )
									{
										successfully_read = false;
									}
								}
								num_total_machines_in_grid++;
								if( num_total_machines_in_grid > 4 )
								{
									successfully_read = false;
								}
							}
						}
					}
				}
			}

			// read in the /DIVISION ADDRESS line for these positional checks, so we can move on to read the next set of checks for a different map rotation.
			line = sr.ReadLine();

			return successfully_read;
		}

		public void UpdateAllMachinesSequelCount_OLD()
		{
		}

		/// <summary>
		///  Interface to initialize our sequel grouping tags to all machines in the virtual arcade room
		/// </summary>
		public void UpdateAllMachinesSequelCount( int machine_index, int machine_index_to_ignore )
		{
			if ( mArcadeRoom.mArcadeMachines.Count == 1 )
			{
				// ignore.
				return;
			}

			// reset the single source of the recursive method (very important!)
			mRecursiveLevel = 0;
			mRecursiveLevel_String = "";

			// do the sequel grouping check for this machine so we see how many other sequel machines are beside us.
			if ( mArcadeRoom.mArcadeMachines[ machine_index ] != null && mArcadeRoom.mArcadeMachines[ machine_index ].GetNumSequelMachinesBesideUs() == 0 )
			{
				// make sure all machines are initialized as not part of a sequel check.
				for ( int machine_counter = 0; machine_counter < mArcadeRoom.mArcadeMachines.Count; machine_counter++ )
				{
					if ( mArcadeRoom.mArcadeMachines[ machine_counter ] != null )
					{
						mArcadeRoom.mArcadeMachines[ machine_counter ].SetMachineIsPartOfSequelCheck( false );
					}
				}

				int num_machines_sequel_to_us = HowManySequelMachinesAreBesideUs( machine_index, machine_index_to_ignore );

				{
					// This stays -1 when nothing is found. Only the source machine is flagged in
					// that case, and it receives -1 and a count of 0.
					int next_unique_sequel_group_code = -1;

					// if we do find a valid cluster of sequel related games, then we need to add this entire cluster to the same "sequel unique code" for us to remember
					if ( num_machines_sequel_to_us > 0 )
					{
						next_unique_sequel_group_code = mArcadeRoom.GetNextUniqueSequelGroupCode();
					}

					// tag every machine one at a time with the code, so we'll know they're unique in the grid
					for ( int machine_counter2 = 0; machine_counter2 < mArcadeRoom.mArcadeMachines.Count; machine_counter2++ )
					{
						if ( mArcadeRoom.mArcadeMachines[ machine_counter2 ] != null )
						{
							if ( mArcadeRoom.mArcadeMachines[ machine_counter2 ].IsMachineIsPartOfSequelCheck() )
							{
								mArcadeRoom.mArcadeMachines[ machine_counter2 ].SetMachinesUniqueGroupCode( next_unique_sequel_group_code );
								mArcadeRoom.mArcadeMachines[ machine_counter2 ].SetNumSequelMachinesBesideUs( num_machines_sequel_to_us );
								// Clearing the flag afterwards lets the next
								// UpdateAllMachinesSequelCount call consider these machines again.
								mArcadeRoom.mArcadeMachines[ machine_counter2 ].SetMachineIsPartOfSequelCheck( false );
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Interface to clear the affiliation of a given machine in our virtual arcade room when we want to "rebalance" the entire arcade room.
		/// </summary>
		public void ClearMachinesSequelingInfo( int machine_index, int machine_index_to_ignore )
		{
			int mu_gc = mArcadeRoom.mArcadeMachines[ machine_index ].GetMachinesUniqueGroupCode();
			if ( mu_gc == -1 )
				return;

			// this machine may be part of a larger cluster, so just reset the other machine's sequel code and not this machine's necessarily
			for ( int machine_counter = 0; machine_counter < mArcadeRoom.mArcadeMachines.Count; machine_counter++ )
			{
				if ( mArcadeRoom.mArcadeMachines[ machine_counter ] == null )
					continue;

				if ( machine_counter == machine_index )
					continue;

				// is this machine part of the same group as us but not us?
				if ( mArcadeRoom.mArcadeMachines[ machine_counter ].GetMachinesUniqueGroupCode() == mu_gc )
				{
					// if it has sequels beside it as well, then we need to let it know we are no longer sequel
					if ( mArcadeRoom.mArcadeMachines[ machine_counter ].GetNumSequelMachinesBesideUs() > 0 )
					{
						mArcadeRoom.mArcadeMachines[ machine_counter ].ClearMachinesSequelingInfo();
						// This call can re-tag the remaining members with a new code. Later
						// iterations of this loop still compare against the old mu_gc.
						UpdateAllMachinesSequelCount( machine_counter, machine_index_to_ignore );
					}
				}
			}
		}

		// this is used so we know if we are performing a recursive check, and then how deep into that recursive check we are.
		private int mRecursiveLevel = 0;
		private string mRecursiveLevel_String = "";

		//  Contains debug output information for the current check we are doing
		private string DEBUG_InfoText = "";
		
		// Returns the number of machines that would contribute to a potential "sequel related" sequence
		private int HowManySequelMachinesAreBesideUs( int machine_index, int machine_index_to_ignore )
		{
			//  Contains debug output information for the current check we are doing
			DEBUG_InfoText = "";

			// Set this machine as part of the Sequel Check so it knows to ignore it in all future sequels that are being determined.
			mArcadeRoom.mArcadeMachines[machine_index].SetMachineIsPartOfSequelCheck( true );

			// Get Important Information on this Source Machine
			int my_sequel_code = mArcadeRoom.mArcadeMachines[ machine_index ].GetSequelCode_FIXED();
			// A code of -1 means the machine takes part in no grouping. It stays flagged, so it
			// still gets the group code if it sits inside a cluster.
			if ( my_sequel_code == -1 )
			{
				// my sequal codecis -1, so skip this check
				return 0;
			}

			// Get the rotation the machine is facing.  If we are currently editing this particular machine, we need to get the grid selector's 
			// rotation instead or it will display i old/incorrect information in any ui summaries we have.
			float machine_rotation = mArcadeRoom.mArcadeMachines[machine_index].GetRotation();
			// While the machine is being edited, the selector holds its live rotation and
			// position. Using the stored values would report the layout from before the edit.
			if ( mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE  &&
				 mArcadeRoom.mCurrentMachineIndexAboveGridSelector == machine_index )
			{
				machine_rotation = mArcadeRoom.mGridSelector.GetRotation();
			}

			// Get the type of the arcade machine
			ArcadeMachineDefinition.Types machine_type = mArcadeRoom.mArcadeMachines[ machine_index ].Get_mType();

			// Get the number of grid spaces the machine occupies
			int machine_num_grid_spaces = mArcadeRoom.mArcadeMachines[ machine_index ].GetNumGridSpacesWeOccupy();

			// Get the grid position of the machine
			int machine_height = mArcadeRoom.mArcadeMachines[ machine_index ].GetCurrentGridHeightPosition();
			int machine_width = mArcadeRoom.mArcadeMachines[ machine_index ].GetCurrentGridWidthPosition();
			if ( mArcadeRoom.mState == ArcadeRoom.Actions.ARCADE_ROOM_STATE_EDITING_ARCADE_MACHINE  &&
				 mArcadeRoom.mCurrentMachineIndexAboveGridSelector == machine_index )
			{
				// we are currently editing this machine, so get the position from the grid selector rather than the arcade machine instance.
				machine_height = mArcadeRoom.mGridSelector.GetCurrentGridHeightPosition();
				machine_width = mArcadeRoom.mGridSelector.GetCurrentGridWidthPosition();
			}

			// get our game title
			string source_machine_string = mArcadeRoom.mArcadeMachines[ machine_index ].GetFakeGameTitle_FIXED();

			// Set up Recursive Level Debugging to make things easier to read
			int num_sequel_machines_found = 0;
			mRecursiveLevel_String = "";
			for ( int recursive_level_counter = 0; recursive_level_counter < mRecursiveLevel; recursive_level_counter++ )
			{
				mRecursiveLevel_String += "        ";
			}

			string debug_source_machine_string = "\n" + mRecursiveLevel_String +
			                                      "Source Machine (index " + machine_index.ToString( System.Globalization.CultureInfo.InvariantCulture ) + "): " + 
		                                          source_machine_string +
												  " (grid [" + machine_height + ", " + machine_width + "])";

			// do all the checks one at a time, based on the rotation in which the source machine is facing
			int which_grid = -1;

			// Sequel Grid Check for Sit-down 2-Player cocktails
			if ( machine_type == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL )
			{
				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 3:1";
				which_grid = 1;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_3_1, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );

				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 3:2";
				which_grid = 2;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_3_2, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );

				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 3:3";
				which_grid = 3;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_3_3, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );
			}
			// Sequel Grid Check for 2-grid regular machines
			else if ( machine_num_grid_spaces == 2 )
			{
				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 2:1";
				which_grid = 1;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_2_1, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );

				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 2:2";
				which_grid = 2;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_2_2, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );

				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 2:3";
				which_grid = 3;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_2_3, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );
			}
			// Sequel Grid Check for 1-grid regular machines
			else
			{
				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 1:1";
				which_grid = 1;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_1_1, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );

				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 1:2";
				which_grid = 2;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_1_2, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );

				DEBUG_InfoText = mRecursiveLevel_String + "   GRID 1:3";
				which_grid = 3;
				num_sequel_machines_found += DoPositionalCheck( ref mGrid_1_3, my_sequel_code, source_machine_string, machine_rotation, machine_height, machine_width, which_grid, debug_source_machine_string, machine_index_to_ignore );
			}

			return num_sequel_machines_found;
		}

		/// <summary>
		/// pass this method a positional check, and the arcade machine entity to start the check at
		/// </summary>
		/// <param name="dest_machine_must_have_this_sequel_code">parameter to check to ensure other machines conform to our criteria</param>
		/// <param name="dest_machine_must_not_be_the_same_as_this_source">the destination machine must not have the same title as this machine, even if they happen to have the same sequel code somehow</param>
		/// <param name="machine_rotation">Rotation this source machine has</param>
		/// <param name="machine_height">Grid position in vertical space of the source machine</param>
		/// <param name="machine_width">Grid position in vertical space of the source machine</param>
		/// <param name="dest_machine_must_occupy_this_grid_spaces">The number of grid spaces the machine must occupy (3 --> cocktail machine)</param>
		/// <param name="machine_index_to_ignore">If this value is greater than -1, it means we are doing a recursive call in which we want to exclude a certain machine index from being considered a "sequel" within this check to prevent self-referencing loops that can get quite messy to deal with.</param>
		/// <returns>number of sequel/valid machine(s) sequelling this found for this check</returns>
		private int DoPositionalCheck( ref tPositionalChecks positional_check, int dest_machine_must_have_this_sequel_code, string dest_machine_must_not_be_the_same_as_this_source, float machine_rotation, int machine_height, int machine_width, int dest_machine_must_occupy_this_grid_spaces, string debug_source_machine_string, int machine_index_to_ignore )
		{
			int num_sequel_machines_found = 0;

			ArcadeMachineEntity machine_found = null;

			string this_grid_search_result = DEBUG_InfoText;

			// rotate and perform all 4 checks in all directions
			int current_check_to_pursue = 0;
			if( machine_rotation == 90 )					// check with source machine facing right wall
			{
				machine_found = null;
				current_check_to_pursue = 0;
				do
				{
					machine_found = DoPositionalCheck( positional_check.mCheckWithSourceMachineFacingRightWall, dest_machine_must_have_this_sequel_code, dest_machine_must_not_be_the_same_as_this_source, machine_rotation, machine_height, machine_width, dest_machine_must_occupy_this_grid_spaces, machine_index_to_ignore );


					DEBUG_InfoText = this_grid_search_result + ", Check facing Right Wall ";
					if ( machine_found != null )
					{
						DEBUG_InfoText += "Found Match: " + machine_found.GetFakeGameTitle_FIXED();
						num_sequel_machines_found++;
						mRecursiveLevel++;
						// A match counts as 1 plus everything found from it. For example, a match
						// that itself has two further matches adds 3.
						num_sequel_machines_found += HowManySequelMachinesAreBesideUs( machine_found.GetMachineIndex(), machine_index_to_ignore );
						mRecursiveLevel--;
						debug_source_machine_string += " (continuing...)";
					}
				} while ( 	machine_found != null && ( ++current_check_to_pursue < MAX_SEGMENT_CHECKS ) );
			}
			else if( machine_rotation == 0 )				// check with source machine facing front wall
			{
				machine_found = null;
				current_check_to_pursue = 0;
				do
				{
					machine_found = DoPositionalCheck( positional_check.mCheckWithSourceMachineFacingFrontWall, dest_machine_must_have_this_sequel_code, dest_machine_must_not_be_the_same_as_this_source, machine_rotation, machine_height, machine_width, dest_machine_must_occupy_this_grid_spaces, machine_index_to_ignore );

					DEBUG_InfoText = this_grid_search_result + ", Check facing Front Wall ";
					if ( machine_found != null )
					{
						DEBUG_InfoText += "Found Match: " + machine_found.GetFakeGameTitle_FIXED();
						num_sequel_machines_found++;
						mRecursiveLevel++;
						num_sequel_machines_found += HowManySequelMachinesAreBesideUs( machine_found.GetMachineIndex(), machine_index_to_ignore );
						mRecursiveLevel--;
						debug_source_machine_string += " (continuing...)";
					}
				} while ( 	machine_found != null && ( ++current_check_to_pursue < MAX_SEGMENT_CHECKS ) );
			}
			else if( machine_rotation == 270 )				// check with source machine facing left wall
			{
				machine_found = null;
				current_check_to_pursue = 0;
				do
				{
					machine_found = DoPositionalCheck( positional_check.mCheckWithSourceMachineFacingLeftWall, dest_machine_must_have_this_sequel_code, dest_machine_must_not_be_the_same_as_this_source, machine_rotation, machine_height, machine_width, dest_machine_must_occupy_this_grid_spaces, machine_index_to_ignore );

					DEBUG_InfoText = this_grid_search_result + ", Check facing Left Wall ";
					if ( machine_found != null )
					{
						DEBUG_InfoText += "Found Match: " + machine_found.GetFakeGameTitle_FIXED();
						num_sequel_machines_found++;
						mRecursiveLevel++;
						num_sequel_machines_found += HowManySequelMachinesAreBesideUs( machine_found.GetMachineIndex(), machine_index_to_ignore );
						mRecursiveLevel--;
						debug_source_machine_string += " (continuing...)";
					}
				} while ( 	machine_found != null && ( ++current_check_to_pursue < MAX_SEGMENT_CHECKS ) );
			}
			else if( machine_rotation == 180 )				// check with source machine facing rear wall
			{
				machine_found = null;
				current_check_to_pursue = 0;
				do
				{
					machine_found = DoPositionalCheck( positional_check.mCheckWithSourceMachineFacingRearWall, dest_machine_must_have_this_sequel_code, dest_machine_must_not_be_the_same_as_this_source, machine_rotation, machine_height, machine_width, dest_machine_must_occupy_this_grid_spaces, machine_index_to_ignore );

					DEBUG_InfoText = this_grid_search_result + ", Check facing Rear Wall ";
					if ( machine_found != null )
					{
						DEBUG_InfoText += "Found Match: " + machine_found.GetFakeGameTitle_FIXED();

						num_sequel_machines_found++;
						mRecursiveLevel++;
						num_sequel_machines_found += HowManySequelMachinesAreBesideUs( machine_found.GetMachineIndex(), machine_index_to_ignore );
						mRecursiveLevel--;
						debug_source_machine_string += " (continuing...)";
					}
				} while ( 	machine_found != null && ( ++current_check_to_pursue < MAX_SEGMENT_CHECKS ) );
			}
			else
			{
				// undefined rotation, oopsless.
			}

			return num_sequel_machines_found;
		}


		/// <summary>
		/// pass this method a positional check, and the arcade machine entity to start the check at
		/// </summary>
		/// <param name="dest_machine_must_have_this_sequel_code">parameter to check to ensure other machines conform to our criteria</param>
		/// <param name="dest_machine_must_not_be_the_same_as_this_source">the destination machine must not have the same title as this machine, even if they happen to have the same sequel code somehow</param>
		/// <param name="machine_rotation">Rotation this source machine has</param>
		/// <param name="machine_height">Grid position in vertical space of the source machine</param>
		/// <param name="machine_width">Grid position in vertical space of the source machine</param>
		/// <param name="dest_machine_must_occupy_this_grid_spaces">The number of grid spaces the machine must occupy (3 --> cocktail machine)</param>
		/// <param name="machine_index_to_ignore">If this value is greater than -1, it means we are doing a recursive call in which we want to exclude a certain machine index from being considered a "sequel" within this check to prevent self-referencing loops that can get quite messy to deal with.</param>
		/// <returns>the sequel machine found for this check, or null if none was found</returns>
		private ArcadeMachineEntity DoPositionalCheck( tGridSegmentArray[] positional_check, int dest_machine_must_have_this_sequel_code, string dest_machine_must_not_be_the_same_as_this_source, float machine_rotation, int machine_height, int machine_width, int dest_machine_must_occupy_this_grid_spaces, int machine_index_to_ignore )
		{
			ArcadeMachineEntity sequel_machine_found = null;

			// Try to find the source machine within the segments of the grid
			for( int segment = 0; segment < MAX_SEGMENT_CHECKS && sequel_machine_found == null; segment++ )
			{
				int height_in_segment_for_source_machine = -1;
				int width_in_segment_for_source_machine = -1;
				string data_in_segment = "";

				// attempt to locate our source machine in this segment
				bool found_source_machine = GetSourceMachineIdentifierInSegment( positional_check, segment, ref height_in_segment_for_source_machine, ref width_in_segment_for_source_machine, ref data_in_segment );
				float neccessary_source_machine_rotation = 0;
				if( found_source_machine == true )
				{
					// now, find the rotation this check that this source machine would display
					if			( data_in_segment == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_0   ) { neccessary_source_machine_rotation = 0; }
					else if	( data_in_segment == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_90  ) { neccessary_source_machine_rotation = 90; }
					else if	( data_in_segment == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_180 ) { neccessary_source_machine_rotation = 180; }
					else if	( data_in_segment == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_270 ) { neccessary_source_machine_rotation = 270; }
					else if	( data_in_segment == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ANY_ROTATION ) { neccessary_source_machine_rotation = -1; }


					// A value of -1 means the check accepts any rotation of the source.
					if( neccessary_source_machine_rotation != -1 && machine_rotation != neccessary_source_machine_rotation )
					{
						// we have found a match, but the current machine is not rotated in the way the check demands it to be rotated (i.e. the
						// wall has to be facing downward, but our machine's wall is not), so this particular check does not qualified.  move on.
						continue;
					}
				}
				else
				{
					// source machine not found in this segment.  ignore this segment and just don't bother with it.
					continue;
				}

				// Try to find the destination machine within the segments of the grid
				int height_in_segment_for_dest_machine = -1;
				int width_in_segment_for_dest_machine = -1;
				data_in_segment = "";
				found_source_machine = GetDestinationMachineIdentifierInSegment( positional_check, segment, ref height_in_segment_for_dest_machine, ref width_in_segment_for_dest_machine, ref data_in_segment );
				if( found_source_machine == true )
				{
					// make sure the grid positions flagged as wall-free around the source machine really have no wall
					bool is_source_machine_grid_modifier_valid = EnsureThereIsNoWall_IfIdentifierIsPresent( positional_check, segment, height_in_segment_for_source_machine, width_in_segment_for_source_machine, machine_height, machine_width );
					if( is_source_machine_grid_modifier_valid == true )
					{
						// the destination machine's rotation (if it is required)
						float neccessary_dest_machine_rotation = 0;
						if			( data_in_segment == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_0   ) { neccessary_dest_machine_rotation = 0; }
						else if	( data_in_segment == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_90  ) { neccessary_dest_machine_rotation = 90; }
						else if	( data_in_segment == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_180 ) { neccessary_dest_machine_rotation = 180; }
						else if	( data_in_segment == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_270 ) { neccessary_dest_machine_rotation = 270; }
						else if	( data_in_segment == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ANY_ROTATION ) { neccessary_dest_machine_rotation = -1; }

						// have to adjust the grid to take into account how some sequel tags are up in the top left corner, but are actually in the middle
						// of the arcade machine's grid when it is occupying more than 1 space, so we must offset the height and width positions found in
						// the text file by the delta between them.  this offset is exactly the same for the source machine.
                        //
                        // EXAMPLE:  Attack From Space, for example is in the grid above center, so the section in the sequel identifier is of "0,1", but the
                        //           offset will make both the source machine, Attack From Space, be valid with the (0,1) position but would display as (0,0) in the
                        //           text file which would be "wrong".  by our offset we fix that problem.
						int delta_height_in_segment_for_source_machine = 0 - ( height_in_segment_for_source_machine - height_in_segment_for_dest_machine );
						int delta_width_in_segment_for_source_machine = 0 - ( width_in_segment_for_source_machine - width_in_segment_for_dest_machine );
						int vertical_start = machine_height + delta_height_in_segment_for_source_machine;
						int horizontal_start = machine_width + delta_width_in_segment_for_source_machine;

						sequel_machine_found = GetMachineInThisPositionIfItsASequel( dest_machine_must_have_this_sequel_code, dest_machine_must_not_be_the_same_as_this_source, vertical_start, horizontal_start, neccessary_source_machine_rotation, neccessary_dest_machine_rotation, dest_machine_must_occupy_this_grid_spaces, machine_index_to_ignore );
					}
				}
			}

			return sequel_machine_found;
		}

		// Ensure that a grid position flagged as wall-free really contains no wall
		private bool EnsureThereIsNoWall_IfIdentifierIsPresent( tGridSegmentArray[] positional_check, int segment, int height_in_segment_for_source_machine, int width_in_segment_for_source_machine, int machine_height, int machine_width )
		{
			for( int height = 0; height < PARSED_GRID_SEGMENT_SIZE_HEIGHT; height++ )
			{
				for( int width = 0; width < PARSED_GRID_SEGMENT_SIZE_WIDTH; width++ )
				{
					if( positional_check[segment].mParsedGridSegment[height,width] != null )
					{
						if( positional_check[segment].mParsedGridSegment[height,width] == SEGMENT_IDENTIFIER__GRID_POSITION_MUST_NOT_CONTAIN_A_WALL )
						{
							int delta_height_in_segment_for_source_machine = 0 - ( height_in_segment_for_source_machine - height );
							int delta_width_in_segment_for_source_machine = 0 - ( width_in_segment_for_source_machine - width );
							int vertical_target = machine_height + delta_height_in_segment_for_source_machine;
							int horizontal_target = machine_width + delta_width_in_segment_for_source_machine;

							// make sure we are in valid game space otherwise we are invalid
							if( vertical_target < 0 || vertical_target > ( mArcadeRoom.GetMaxNumGridUnits_HEIGHT() - 1 ) ||
							    horizontal_target < 0 || horizontal_target > ( mArcadeRoom.GetMaxNumGridUnits_WIDTH() - 1 ) )
							{
								// invalid.
								return false;
							}
							else
							{
								if( mArcadeRoom.DoesGridSpaceTypeContainWall( vertical_target, horizontal_target ) == true )
									return false;
							}
						}
					}
				}
			}

			return true;
		}

		// locates the identifying contents of a location in the parsed data from one of the texts files in a form of encoded tags that describe our identifier lingo
		private bool GetSourceMachineIdentifierInSegment( tGridSegmentArray[] positional_check, int segment, ref int height_in_segment, ref int width_in_segment, ref string data_in_segment )
		{
			for( int height = 0; height < PARSED_GRID_SEGMENT_SIZE_HEIGHT; height++ )
			{
				for( int width = 0; width < PARSED_GRID_SEGMENT_SIZE_WIDTH; width++ )
				{
					string entry = positional_check[segment].mParsedGridSegment[height,width];
					if( entry != null )
					{
						if ( 
							entry == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_0 ||
							entry == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_90 ||
							entry == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_180 ||
							entry == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ROTATE_270 ||
							entry == SEGMENT_IDENTIFIER__SOURCE_MACHINE_ANY_ROTATION 
						   )
						{
							// this is our source machine
							height_in_segment = height;
							width_in_segment = width;
							data_in_segment = entry;
							return true;
						}
					}
				}
			}

			return false;
		}

		// locates the identifying contents of a location in the parsed data from one of the texts files in a form of encoded tags that describe our identifier lingo
		private bool GetDestinationMachineIdentifierInSegment( tGridSegmentArray[] positional_check, int segment, ref int height_in_segment, ref int width_in_segment, ref string data_in_segment )
		{
			for( int height = 0; height < PARSED_GRID_SEGMENT_SIZE_HEIGHT; height++ )
			{
				for( int width = 0; width < PARSED_GRID_SEGMENT_SIZE_WIDTH; width++ )
				{
					string entry = positional_check[segment].mParsedGridSegment[height,width];
					if( entry != null )
					{
						if( entry == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_0 ||
							entry == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_90 ||
							entry == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_180 ||
							entry == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ROTATE_270 ||
							entry == SEGMENT_IDENTIFIER__DESTINATION_MACHINE_ANY_ROTATION )
						{
							// this is our destination machine
							height_in_segment = height;
							width_in_segment = width;
							data_in_segment = entry;
							return true;
						}
					}
				}
			}

			return false;
		}

		// Pursue the arcade machine at the specified vertical and horizontal starting point (since our grid can potentially be several squares worth relative to the source machine).
		private ArcadeMachineEntity GetMachineInThisPositionIfItsASequel( int dest_machine_must_have_this_sequel_code, string dest_machine_must_not_be_the_same_as_this_source, int height, int width, float source_machine_rotation, float destination_machine_rotation, int dest_machine_must_occupy_this_grid_spaces, int machine_index_to_ignore )
		{
			ArcadeMachineEntity ame = GetMachineInVirtualGridPosition( height, width ); 
			if( ame != null	&&
				ame.GetSequelCode_FIXED() == dest_machine_must_have_this_sequel_code &&
				ame.GetFakeGameTitle_FIXED() != dest_machine_must_not_be_the_same_as_this_source &&
				ame.IsMachineIsPartOfSequelCheck() == false &&
				ame.GetMachineIndex() != machine_index_to_ignore  )
			{
				// check to see if we must enforce a rotation on the destination machine, and if so is this machine rotated correctly?
				if ( destination_machine_rotation != -1 )
				{
					if( ame.GetRotation() != destination_machine_rotation )
					{
						// destination machine is not rotated correctly, so the check failed
						ame = null;
					}
				}

					// check to see if this machine occupies the correct number of spaces.
					// if it's not the requested number of spaces, null it out
					if( ame != null )
					{
						int machine_num_grid_spaces = mArcadeRoom.mArcadeMachines[ame.GetMachineIndex()].GetNumGridSpacesWeOccupy();
						bool is_cocktail_machine = ame.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL;

						// The destination machine must be a Cocktail Machine
						if( dest_machine_must_occupy_this_grid_spaces == 3 )
						{
							if( is_cocktail_machine == false )
							{
								ame = null;
							}
						}
						else if( machine_num_grid_spaces != dest_machine_must_occupy_this_grid_spaces )
						{
							ame = null;
						}
					}
			}
			else
			{
				ame = null;
			}

			return ame;
		}

		// Pursue the arcade machine at the specified vertical and horizontal starting point (since our grid can potentially be several squares worth relative to the source machine).
		public ArcadeMachineEntity GetMachineInVirtualGridPosition( int height, int width )
		{
			for( int machine_counter = 0; machine_counter < mArcadeRoom.mArcadeMachines.Count; machine_counter++ )
			{
				if( mArcadeRoom.mArcadeMachines[machine_counter] != null )
				{
					if( mArcadeRoom.mArcadeMachines[machine_counter].GetCurrentGridHeightPosition() == height &&
						mArcadeRoom.mArcadeMachines[machine_counter].GetCurrentGridWidthPosition() == width )
					{
						// found it, return it to caller.
						return mArcadeRoom.mArcadeMachines[machine_counter];
					}
				}
			}

			return null;
		}


	} // END SequelGrouping class
} // END Arcadecraft namespace
