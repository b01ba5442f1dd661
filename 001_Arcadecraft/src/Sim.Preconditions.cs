/*
 * Defines data for an event's preconditions: a type tag selecting which payload struct applies,
 * plus Init methods that reset the tag to INVALID and every number to zero.
 */
namespace Arcadecraft
{
    public class SimPreconditions
    {
        /// <summary>
        /// Upper count of preconditions per event.
        /// </summary>
        public const int MAX_PRECONDITIONS_PER_EVENT = 5;

        public SimPreconditions()
        {
        }

        public enum ePreconditionTypes
        {
        	PRECONDITION_TYPE__INVALID,

        	PRECONDITION_TYPE__DATE,
        	PRECONDITION_TYPE__WEEK,

        	/// <summary>
        	/// Follows the real types, so its value, 3, counts every entry including INVALID.
        	/// </summary>
        	Count
        };

        public struct tPreconditionInfo
        {
        	public ePreconditionTypes mType;

        	public tPreconditionInfo_DATE mPreconditionInfo_DATE;
        	public tPreconditionInfo_WEEK mPreconditionInfo_WEEK;

			/// <summary>
			/// Resets both payloads, not only the one mType selects.
			/// </summary>
			public void Init()
			{
				mType = ePreconditionTypes.PRECONDITION_TYPE__INVALID;

				mPreconditionInfo_DATE.Init();
				mPreconditionInfo_WEEK.Init();
			}
        };

        public struct tPreconditionInfo_DATE
        {
			public int mYear;
			public int mMonth;
			public int mWeek;

			public void Init()
			{
				mYear = 0;
				mMonth = 0;
				mWeek = 0;
			}
        };

        public struct tPreconditionInfo_WEEK
        {
			public int mWeek;

			public void Init()
			{
				mWeek = 0;
			}
        };
	}
}
