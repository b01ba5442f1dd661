/*
 * Picks one seasonal weather effect from the current game month and forwards enable, disable and
 * update calls to it. Initialize creates the leaves, rain and snow helpers, LoadContent loads all
 * three, and Enable records the chosen state in mWeatherState; Disable and Update then act only on
 * the helper matching that state. Calls must come in that order, because the helpers are null
 * before Initialize and Snow needs its content loaded before Enable.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Arcadecraft
{
    public class WeatherManager
    {
        //-------------------------
        // Members
        //-------------------------
        private enum eWeatherState
        {
            /// <summary>
            /// WEATHER_NONE is the state before any Enable; Disable and Update do nothing in it.
            /// </summary>
            WEATHER_NONE = 0,
            WEATHER_LEAVES,
            WEATHER_RAIN,
            WEATHER_SNOW,
            //
            Count
        };

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// One helper per effect, all created and loaded up front even though only one is driven at
        /// a time.
        /// </summary>
        Leaves mLeaves = null;
        Rain mRain = null;
        Snow mSnow = null;

        /// <summary>
        /// Set only by Enable, so Disable acts on whatever Enable last chose, even if the month has
        /// changed since.
        /// </summary>
        eWeatherState mWeatherState = eWeatherState.WEATHER_NONE;

        //
        // Methods
        //
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            //
            // Instance and Init
            //
            mLeaves = new Leaves();
            mLeaves.Initialize(arcadecraft_game);
            //
            mRain = new Rain();
            mRain.Initialize(arcadecraft_game);
            //
            mSnow = new Snow();
            mSnow.Initialize(arcadecraft_game);
        }

        public void LoadContent()
        {
            //
            // Load...
            //
            mLeaves.LoadContent();
            mRain.LoadContent();
            mSnow.LoadContent();
        }

        public void UnloadContent()
        {
        }

        /// <summary>
        /// December to February give snow, September to November give leaves, and every other month
        /// falls to rain; for example a current month that casts to MONTH_OCTOBER selects leaves.
        /// </summary>
        public void Enable()
        {
            //
            // Which state???
            //
            SimEngine.eMonths sim_engine_current_month = (SimEngine.eMonths)this.ArcadecraftGame.GetCurrentMonth();

            //
            // Snow
            //
            if ((sim_engine_current_month == SimEngine.eMonths.MONTH_DECEMBER) ||
                (sim_engine_current_month == SimEngine.eMonths.MONTH_JANUARY) ||
                (sim_engine_current_month == SimEngine.eMonths.MONTH_FEBRUARY))
            {
                mWeatherState = eWeatherState.WEATHER_SNOW;
            }

            //
            // Leaves
            //
            else if ((sim_engine_current_month == SimEngine.eMonths.MONTH_SEPTEMBER) ||
                     (sim_engine_current_month == SimEngine.eMonths.MONTH_OCTOBER) ||
                     (sim_engine_current_month == SimEngine.eMonths.MONTH_NOVEMBER))
            {
                mWeatherState = eWeatherState.WEATHER_LEAVES;
            }
            //
            // Rain
            //
            else
            {
                mWeatherState = eWeatherState.WEATHER_RAIN;
            }

            // Rain turns nothing on here and returns early, yet Disable and Update still call the
            // Rain helper while rain is the state.
            if (mWeatherState == eWeatherState.WEATHER_LEAVES)
            {
                //
                // Enable
                //
                mLeaves.Enable();
            }
            else if (mWeatherState == eWeatherState.WEATHER_RAIN)
            {
                //
                // NONE...  Soundtrack takes care of Rain...
                //
                return;
            }
            else if (mWeatherState == eWeatherState.WEATHER_SNOW)
            {
                //
                // Enable
                //
                mSnow.Enable();
            }
        }

        /// <summary>
        /// Undoes whichever effect Enable chose; for rain it calls Rain.Disable although Enable
        /// turned nothing on for rain.
        /// </summary>
        public void Disable()
        {
            //
            // Which state???
            //
            if (mWeatherState == eWeatherState.WEATHER_LEAVES)
            {
                //
                // Disable
                //
                mLeaves.Disable();
            }
            else if (mWeatherState == eWeatherState.WEATHER_RAIN)
            {
                //
                // Disable
                //
                mRain.Disable();
            }
            else if (mWeatherState == eWeatherState.WEATHER_SNOW)
            {
                //
                // Disable
                //
                mSnow.Disable();
            }
        }

        /// <summary>
        /// Only the helper for the current state is updated each frame, and rain is updated even
        /// though its Enable path does nothing.
        /// </summary>
        public void Update(GameTime game_time)
        {
            //
            // Which state???
            //
            if (mWeatherState == eWeatherState.WEATHER_LEAVES)
            {
                //
                // Update
                //
                mLeaves.Update(game_time);
            }
            else if (mWeatherState == eWeatherState.WEATHER_RAIN)
            {
                mRain.Update(game_time);
            }
            else if (mWeatherState == eWeatherState.WEATHER_SNOW)
            {
                //
                // Update
                //
                mSnow.Update(game_time);
            }
        }
    }
}
